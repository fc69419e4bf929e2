/*
 * Exposes a heal particle effect, a settable heal target unit and a network flag.
 */
using UnityEngine;

public interface IAcultistPriestEnemy
{
    ParticleSystem HealEffect { get; }

    BaseUnit HealTarget { get; set; }

    bool IsNetwork { get; }
}
