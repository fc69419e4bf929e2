/*
 * Plays the mana potion visual: shows the ground decal, starts its animation and the particles,
 * lets iTween fade the tint from 1.5 s to 1.85 s, and at 1.9 s stops and destroys it all.
 */
using UnityEngine;

public class ManaPotionEffect : MonoBehaviour, IEffect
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
            iTween.FadeTo(groundEffect, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 0.0f, "delay", 1.5f, "time", 0.35f));
        }
        Invoke("CleanUp", 1.9f);
    }

    private void CleanUp()
    {
        _groundAnimation.Stop();
        groundEffect.SetActive(false);
        Destroy(gameObject);
    }

	void Update () 
	{
	}
}
