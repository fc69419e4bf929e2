/*
 * Plays the healing visual: shows a ground decal, starts its animation and a particle burst, then
 * fades the decal's tint or simply waits, and finally destroys the effect object. The Invoke calls
 * name methods by string, so renaming either private method breaks the chain without a compile
 * error.
 */
using UnityEngine;

public class HealthPotionEffect : MonoBehaviour, IEffect
{
    public GameObject groundEffect;
    public ParticleSystem potionEffect;

    private Animation _groundAnimation;

    public void PlayEffect()
    {
        groundEffect.SetActive(true);
        _groundAnimation = groundEffect.GetComponent<Animation>();

        potionEffect.Play();
        _groundAnimation.Play("Take 001");

        if (groundEffect.renderer.material.HasProperty("_TintColor"))
        {
            Invoke("FadeOutEffect", 1.5f);
        }
        else
        {
            Invoke("EndFadeOutEffect", 1.7f);
        }
    }

    private void EndFadeOutEffect()
    {
        _groundAnimation.Stop();
        groundEffect.SetActive(false);
        Destroy(gameObject);
    }

    private void FadeOutEffect()
    {
        Color color = groundEffect.renderer.material.GetColor("_TintColor");
        if (color.a < 0f)
        {
            EndFadeOutEffect();
            return;
        }

        // Each call lowers alpha by 0.1 and schedules the next one a frame later, so a full tint
        // fades in about ten frames after the 1.5 s wait.
        color.a -= 0.1f;
        groundEffect.renderer.material.SetColor("_TintColor", color);

        Invoke("FadeOutEffect", Time.deltaTime);
    }
}
