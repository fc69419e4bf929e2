/*
 * Restarts the dust animation on a child and resets the child renderer's tint to full alpha so
 * iTween can fade it to zero over one second. The object is destroyed when that second ends.
 */
using UnityEngine;

public class KnockForwardDustEffect : MonoBehaviour, IEffect
{
    public void PlayEffect()
    {
        Animation animation = gameObject.GetComponentInChildren<Animation>();
        animation.Stop();
        animation.Play("Take 001");

        Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
        if (renderer.material.HasProperty("_TintColor"))
        {
            Color color = renderer.material.GetColor("_TintColor");
            color.a = 1.0f;
            renderer.material.SetColor("_TintColor", color);
            iTween.FadeTo(this.gameObject, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 0.0f, "time", 1.0f));
        }

        Destroy(gameObject, 1.0f);
    }
}
