/// <summary>
/// Raid lose reasons enum
/// </summary>
public enum RaidLoseReason
{
    None,
    TimeOut,
    Disconnect,
    Dead,
    ExitRaid
}
