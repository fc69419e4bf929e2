/// <summary>
/// Spawn modes, where Random is an alias that shares Standard's value.
/// </summary>
public enum SpawnType
{
    Standard,
    WithoutJump,
    Random = Standard
}
