/*
 * On Awake it gathers every child particle system, inactive ones included. ChangeEffect then
 * activates them all and sets each emission rate to increaseRatio times lvl, for example 1.5 × 4 =
 * 6.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftItemEffect : MonoBehaviour
{
    public float increaseRatio = 1f;
    private List<ParticleSystem> effects = new List<ParticleSystem>();
    void Awake()
    {
        effects.AddRange(GetComponentsInChildren<ParticleSystem>(true));
    }

    public void ChangeEffect(int lvl)
    {
        if(effects.Count > 0)
            foreach (ParticleSystem effect in effects)
            {
                effect.gameObject.SetActive(true);
                effect.emissionRate = increaseRatio * lvl;
            }
    }
}
