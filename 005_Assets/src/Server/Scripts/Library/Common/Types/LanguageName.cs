/*
 * Byte language ids with gaps; no member is zero, so a default value prints as 0.
 */
namespace Common.Types
{
    public enum LanguageName : byte
    {
        German = 22,
        English = 25,
        Spanish = 27,
        French = 34,
        Japanese = 56,
        Korean = 64,
        Portuguese = 93,
        Russian = 98,
        Ukrainian = 131,
        Chinese = 143,
        Traditional_Chinese = 144
    }
}
