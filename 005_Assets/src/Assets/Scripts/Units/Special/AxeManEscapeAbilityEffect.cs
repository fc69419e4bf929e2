/*
 * Spins the object one full turn over 6.1 seconds and destroys it at the end. Every particle
 * system under axeEffect stops emitting after 3 seconds, which leaves about 3.1 seconds for the
 * last particles to fade.
 */
using UnityEngine;
using System.Collections;

public class AxeManEscapeAbilityEffect : MonoBehaviour, IEffect
{

    public ParticleSystem axeEffect;
    public AxeManEscapeAbilityEffect()
    {
        
    }

    public void PlayEffect()
    {
        float effectDuration = 3;
        ParticleSystem[] axePartSyses = axeEffect.GetComponentsInChildren<ParticleSystem>();
        foreach(var partSys in axePartSyses)
        {
            StartCoroutine(StopEmmition(partSys, effectDuration));
        }

        iTween.RotateBy(gameObject, new Vector3(0f, 360f, 0f), 2f * effectDuration + 0.1f);
        Destroy(gameObject, 2f * effectDuration + 0.1f);
    }

    private IEnumerator StopEmmition(ParticleSystem part, float duration)
    {
        yield return new WaitForSeconds(duration);
        part.enableEmission = false;
    }
}
