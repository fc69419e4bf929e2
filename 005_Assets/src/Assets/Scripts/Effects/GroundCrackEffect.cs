/*
 * Fades the alpha of axeEffect's _Color to zero from 1.5 to 1.85 s after PlayEffect when the
 * material has that property, and destroys this object at 1.9 s.
 */
using UnityEngine;

public class GroundCrackEffect : MonoBehaviour, IEffect {

    public GameObject axeEffect;

    public void PlayEffect() {
        if (axeEffect.renderer.material.HasProperty("_Color"))
            iTween.FadeTo(axeEffect, iTween.Hash(
                "NamedColorValue", "_Color",
                "alpha", 0f,
                "delay", 1.5f,
                "time", 0.35f,
                "includechildren", false));
        Destroy(gameObject, 1.9f);
    }
}
