[System.Serializable]
public enum RoadState : int
{
    /// <summary>
    /// Value for empty tiles
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Road currently is open
    /// </summary>
    Open,

    /// <summary>
    /// Road currently is closed but will be opened on level UP
    /// </summary>
    Closed,

    Virgin = Undefined,

    Normal = Undefined
}
