using UnityEngine;

public interface IRhinoBoss
{
    /// <summary>
    /// Gets or sets last stomp
    /// </summary>
    Transform BossStompTransform { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether boss is stomping
    /// </summary>
    bool IsStartStomp { get; set; }

    /// <summary>
    /// Gets or sets last stomp time
    /// </summary>
    float LastStompSpecial { get; set; }

    /// <summary>
    /// Gets prefab for stomp effect
    /// </summary>
    ParticleSystem StompAttackEffect { get; }

    bool IsNetwork { get; }
}
