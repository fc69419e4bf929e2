namespace ExitGames.Client.GUI
{
    /// <summary> Utility types for debug display. </summary>
    public enum GizmoType
    {
        /// <summary> wireframe sphere </summary>
        WireSphere = 0,

        /// <summary> sphere </summary>
        Sphere = 1,

        /// <summary> wireframe cube </summary>
        WireCube = 2,

        /// <summary> cube </summary>
        Cube = 3
    }
}
