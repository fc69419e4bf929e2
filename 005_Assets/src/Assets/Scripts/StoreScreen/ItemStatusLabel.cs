/*
 * A flags byte where SaleAndRecommended equals Recommended | Sale, which combines both bits into
 * 3.
 */
using System;

namespace Common.Helpers
{
    [Flags]
    public enum ItemStatusLabel : byte
    {
        None = 0,
        Recommended = 1,
        Sale = 2,
        SaleAndRecommended = 3
    }
}
