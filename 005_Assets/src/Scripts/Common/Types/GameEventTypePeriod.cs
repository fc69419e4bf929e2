/*
 * Keys a game event type together with a period number; the string form is "eventType, period",
 * split on commas and spaces.
 */
using System;

namespace Common.Types
{
    public struct GameEventTypePeriod
    {
        public GameEventTypePeriod(GameEventType eventType, byte period)
            : this()
        {
            EventType = eventType;
            Period    = period;
        }

        public GameEventTypePeriod(string key)
            : this()
        {
            // The event type may be a name or a numeric string. The period must fit in a byte, or
            // byte.Parse throws.
            string[] items = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            EventType      = (GameEventType)Enum.Parse(typeof(GameEventType), items[0]);
            Period         = byte.Parse(items[1]);
        }

        public GameEventType EventType { get; private set; }

        public byte Period { get; private set; }

        public override string ToString()
        {
            return $"[{(byte)EventType}] {EventType}, {Period}";
        }
    }
}
