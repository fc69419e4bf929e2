/*
 * Short flags type whose only member, None, equals zero with no bits set.
 */
using System;

namespace Common.Types
{
    [Flags]
    public enum ItemShopType : short
    {
        None = 0x0
    }
}
