public enum SpawnType
{
    Standard,
    WithoutJump
}
