/// <summary>
/// The available OnSerialize options.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Reads/Writes the velocity.
    /// </summary>
    OnlyVelocity,

    /// <summary>
    /// Reads/Writes the angular velocity.
    /// </summary>
    OnlyAngularVelocity,

    /// <summary>
    /// Reads/Writes velocity and angular velocity.
    /// </summary>
    All,
}
