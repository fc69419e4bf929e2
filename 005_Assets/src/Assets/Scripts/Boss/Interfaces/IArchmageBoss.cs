using System.Collections.Generic;
using UnityEngine;

public interface IArchmageBoss
{
    /// <summary>
    /// Gets or sets quantity of alive priests
    /// </summary>
    int AlivePriests { get; set; }

    /// <summary>
    /// Gets or sets last Heal time
    /// </summary>
    float LastHealTime { get; set; }

    /// <summary>
    /// Gets or sets last target shoot time
    /// </summary>
    float LastTargetShootTime { get; set; }

    /// <summary>
    /// Gets or sets last teleport time
    /// </summary>
    float LastTeleportTime { get; set; }

    /// <summary>
    /// Gets or sets transform for healing
    /// </summary>
    Transform HealingTransform { get; set; }

    /// <summary>
    /// Gets  transforms for teleport
    /// </summary>
    List<Transform> TeleportPositions { get; }

    /// <summary>
    /// Gets or sets prefab for healing effect
    /// </summary>
    ParticleSystem HealingEffect { get; set; }

    /// <summary>
    /// Gets transform for spawning minions
    /// </summary>
    List<Transform> MinionPosition { get; }

    /// <summary>
    /// Gets audio source for healing sound
    /// </summary>
    AudioSource HealingAudioSource { get; }

    /// <summary>
    /// Gets arrow attach point transform
    /// </summary>
    Transform ArrowAttachPoint { get; }

    /// <summary>
    /// Instantiates create bullet
    /// <remarks>Used ONLY with Network agent</remarks>
    /// </summary>
    /// <returns>Object created bullet</returns>
    Object InstantiateCreateBullet();

    /// <summary>
    /// Instantiates start effect
    /// <remarks>Used ONLY with Network agent</remarks>
    /// </summary>
    /// <returns>Object start effect</returns>
    Object InstantiateStartEffect();

    /// <summary>
    /// Instantiates create arrow
    /// <remarks>Used ONLY with Network agent</remarks>
    /// </summary>
    /// <returns>Object arrow</returns>
    Object InstantiateCreateArrow();

    /// <summary>
    /// Instantiates healing effect
    /// <remarks>Used ONLY with Network agent</remarks>
    /// </summary>
    /// <returns>Object healing effect</returns>
    Object InstantiateHealingEffect();

    /// <summary>
    /// Instantiates minions
    /// <remarks>Used ONLY with Network agent</remarks>
    /// </summary>
    /// <param name="position">Position for instantiate minion</param>
    /// <param name="rotation">Quaternion for starting rotation</param>
    /// <returns>Returns prefab</returns>
    Object InstantiateMinionObject(Vector3 position, Quaternion rotation);

    bool IsNetwork { get; }
}
