/// <summary>
/// Message categories; None is -1, so Personal is 0, the default value.
/// </summary>
public enum GameMessageType
{
    None = -1,
    Personal,
    News,
    Events,
    Chat
}
