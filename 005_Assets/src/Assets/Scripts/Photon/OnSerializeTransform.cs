/// <summary>
/// Flags used by PhotonTransformView to define what should be synchronized (in OnPhotonSerializeView).
/// The available options are: nothing, only position, only rotation or position and rotation.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>Synchronize only the position of the GameObject.</summary>
    OnlyPosition,

    /// <summary>Synchronize only the rotation of the GameObject.</summary>
    OnlyRotation,

    /// <summary>Synchronize only the scale of the GameObject.</summary>
    OnlyScale,

    /// <summary>Synchronize position and rotation of the GameObject.</summary>
    PositionAndRotation,

    /// <summary>Synchronize position, rotation and scale of the GameObject.</summary>
    All,
}
