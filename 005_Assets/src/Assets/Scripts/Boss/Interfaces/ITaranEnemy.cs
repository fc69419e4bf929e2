using System.Collections.Generic;

/// <summary>
/// Taran monster interface. Monster can use taran special
/// </summary>
public interface ITaranEnemy
{
    /// <summary>
    /// Gets or sets list of attacked units
    /// </summary>
    HashSet<BaseUnit> AttackedUnits { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether attack started
    /// </summary>
    bool IsAttackStarted { get; set; }

    /// <summary>
    /// Gets or sets last special use time
    /// </summary>
    float LastSpecialTime { get; set; }

    /// <summary>
    /// Gets or sets last run special use time
    /// </summary>
    float LastRunSpecialTime { get; set; }

    bool IsNetwork { get; }
}
