using System.Collections.Generic;
using UnityEngine;

public interface IDemonBoss
{
    /// <summary>
    /// Gets list of weapon prefabs for network instantiate
    /// </summary>
    IList<DemonBossWeapon> Weapons { get; }

    bool IsNetwork { get; }

    GameObject CrackEffectPrefab { get; }

    GameObject CrackJumpEffectPrefab { get; }

    GameObject TrapSpawnerPrefab { get; }
}
