/*
 * Joins strings into one message with a fixed separator and splits such a message back into its
 * parts.
 */
using System;

namespace Common.Helpers
{
    public abstract class AbstractSerializeHelper
    {
        public const string Separator = "_@_";

        protected AbstractSerializeHelper()
        {
        }

        protected static string SerializeMessageFromArray(params string[] objects)
        {
            return string.Join(Separator, objects);
        }

        public static string[] DeSerializeMessage(string message)
        {
            // StringSplitOptions.None keeps empty entries, so "a_@__@_b" yields three parts: "a",
            // "", "b".
            var split = message.Split(new[] {Separator}, StringSplitOptions.None);
            return split;
        }
    }
}
