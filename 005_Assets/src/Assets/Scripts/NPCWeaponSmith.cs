/*
 * Weapon smith NPC. Its craft object is shown only when the runner's current animation after the
 * base Awake is idle2, and its Started animation event plays every listed effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCWeaponSmith : NPC
{
    public GameObject craftObject;
    public GameObject anvil;
    public List<ParticleSystem> effects;

    public ParticleSystem sparkEffect;
    public ParticleSystem shinekEffect;
    public ParticleSystem succesFX1, succesFX2, succesFX3;
    public ParticleSystem failFX1, failFX2;

    protected override void Awake()
    {
        base.Awake();

        if(animationRunner != null)
            ActivateCraftObject(animationRunner.currentAnimationName.Equals("idle2"));
    }

    public override void OnAnimationEvent(string animName)
    {
        // Other event names are ignored, and the base handler is empty, so it is not called.
        if (animName.Equals("Started"))
        {
            foreach (ParticleSystem effect in effects)
            {
                effect.Play();
            }
        }
    }

    public void ActivateCraftObject(bool active)
    {
        craftObject.SetActive(active);
    }
}
