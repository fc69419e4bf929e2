/// <summary>
/// Parameterless callback signature for the camera reaching its target.
/// </summary>
public delegate void OnCameraTargetAchieved();
