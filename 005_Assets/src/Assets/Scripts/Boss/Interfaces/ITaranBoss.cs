using UnityEngine;

/// <summary>
/// Taran boss interface, but doesn't have ITaranMonster because we can't make two interface level
/// </summary>
public interface ITaranBoss
{
    /// <summary>
    /// Gets or sets a value indicating whether mace special was attacked hero
    /// </summary>
    bool KnockbackedHero { get; set; }

    /// <summary>
    /// Gets mace replace dust prefab
    /// </summary>
    ParticleSystem MaceSpecialDust { get; }

    /// <summary>
    /// Gets prefab for Crack effect
    /// </summary>
    GameObject GetCrackEffect { get; }

    /// <summary>
    /// Gets or sets a time, when start run
    /// </summary>
    float StartRunTime { get; set; }

    /// <summary>
    /// Gets or sets time to Taran special
    /// </summary>
    float TimeToStartTaran { get; set; }

    bool IsNetwork { get; }
}
