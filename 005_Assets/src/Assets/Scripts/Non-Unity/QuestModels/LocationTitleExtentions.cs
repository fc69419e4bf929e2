/// <summary>
///     The shown title of a location (a LevelProgressType or location name written as text), for quest texts.
/// </summary>
public static class LocationTitleExtentions
{
    public static string GetTitle(this string stringId)
    {
        return MissionDetails.GetTitle(stringId);
    }
}
