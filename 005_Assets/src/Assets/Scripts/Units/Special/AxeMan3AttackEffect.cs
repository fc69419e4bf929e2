/*
 * Plays one particle system and destroys its object after emission duration plus particle
 * lifetime.
 */
using UnityEngine;

public class AxeMan3AttackEffect : MonoBehaviour, IEffect
{
    public ParticleSystem axeEffect;

    private float _effectDuration;

    public void PlayEffect()
    {
        axeEffect.Play();
        Destroy(gameObject, axeEffect.duration + axeEffect.startLifetime);
    }
}
