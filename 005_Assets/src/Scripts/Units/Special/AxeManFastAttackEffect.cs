/*
 * A short-lived trigger effect that reports units it touches to a callback. PlayEffect sets the
 * total life to duration plus start delay plus lifetime. It stops emission after the duration and
 * delay so existing particles fade, turns the collider on for a window, and destroys the object at
 * the end.
 */
using UnityEngine;
using System.Collections;

public class AxeManFastAttackEffect : MonoBehaviour, IEffect
{
    public delegate void OnFastAttackHit(BaseUnit target);

    public ParticleSystem axeEffect;

    private float _effectDuration;

    [HideInInspector]
    public BaseUnit heroUnit;

    public OnFastAttackHit onFastAttackHit;

    public void PlayEffect()
    {
        _effectDuration = axeEffect.duration + axeEffect.startDelay + axeEffect.startLifetime;
        StartCoroutine(StopParticleEmisiion());
        // The collider is on from 0.3 seconds until _effectDuration - 0.6; a total of 2 seconds
        // gives 0.3 to 1.4.
        StartCoroutine(ActivateDamage(0.3f, _effectDuration - 0.9f));
        Destroy(gameObject, _effectDuration);
    }

    private IEnumerator StopParticleEmisiion()
    {
        yield return new WaitForSeconds(axeEffect.duration + axeEffect.startDelay);
        axeEffect.emissionRate = 0;
    }

    private IEnumerator ActivateDamage(float startDelay, float endDelay)
    {
        yield return new WaitForSeconds(startDelay);
        collider.enabled = true;
        yield return new WaitForSeconds(endDelay);
        collider.enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        BaseUnit unit = other.GetComponent<BaseUnit>();
        if(unit != null && heroUnit != null && heroUnit.AcceptsUnit(unit) && onFastAttackHit != null)
        {
            onFastAttackHit(unit);
        }
    }
}
