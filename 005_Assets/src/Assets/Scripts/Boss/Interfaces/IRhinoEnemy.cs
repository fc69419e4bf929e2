using UnityEngine;

public interface IRhinoEnemy
{
    /// <summary>
    /// Gets or sets last hero in attack rhino time
    /// </summary>
    float LastTimeHeroInAR { get; set; }

    /// <summary>
    /// Gets or sets time for charging start
    /// </summary>
    float TimeToStartCharge { get; set; }

    /// <summary>
    /// Gets or sets last usage special
    /// </summary>
    float LastSpecialCooldown { get; set; }

    bool IsNetwork { get; }

    /// <summary>
    /// Selects the rhino special.
    /// </summary>
    /// <param name="par">Parameter</param>
    /// <returns>Special enum</returns>
    Special ChooseSomeSpecial(ref int par);
}
