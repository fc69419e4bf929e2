/*
 * Turns a news item into a message string by formatting the id and posted value with the invariant
 * culture and handing the four fields to the shared array serializer.
 */
using System;
using System.Globalization;

namespace Common.Helpers
{
    public class GameNewHelper : AbstractSerializeHelper
    {
        public static string SerializeMessage(Int64 id, String title, String description, Int32 posted)
        {
            return SerializeMessageFromArray(new[]
                                                 {
                                                     id.ToString(CultureInfo.InvariantCulture), title, description,
                                                     posted.ToString(CultureInfo.InvariantCulture)
                                                 });
        }
    }
}
