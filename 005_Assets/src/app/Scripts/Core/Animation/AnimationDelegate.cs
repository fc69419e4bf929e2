/*
 * Sits on a unit's model. It relays the model's animation events to the unit's animation runner,
 * exposes attachment points and the root bone, and tunes attack clip speeds for each hero type.
 */
using Common.Types;
using Common.Utils;
using UnityEngine;

public class AnimationDelegate: MonoBehaviour 
{
    public BaseUnitAnimationRunner animationRunner;
    public GameObject weaponAtachmentPoint;
    public GameObject bulletAtachmentPoint;
    public GameObject rootBone;

    /// <summary>
    /// Sets fixed playback speeds on the attack clips of three hero types, and other types keep
    /// their current speeds. Every named clip must exist on the Animation, because the indexer
    /// returns null for a missing state and setting speed then throws.
    /// </summary>
    public void ChangeAnimationSpeed(HeroType heroType)
    {
        switch (heroType)
        {
            case HeroType.AxeMan:
                animationRunner.animation["superattack"].speed = 1.5f;
                animationRunner.animation["fastspecialattack"].speed = 2f;
                animationRunner.animation["attack1"].speed = 1f;
                animationRunner.animation["attack2"].speed = 0.8f;
                animationRunner.animation["attack3"].speed = 1.2f;
                break;
            case HeroType.Archer:
                animationRunner.animation["attack1"].speed = 1.6f;
                animationRunner.animation["attack2"].speed = 2.5f;
                animationRunner.animation["attack3"].speed = 2f;
                animationRunner.animation["arrowsattack"].speed = 1.8f;
                break;
            case HeroType.SwordsMan:
                animationRunner.animation["attack1"].speed = 0.9f;
                animationRunner.animation["attack2"].speed = 0.9f;
                animationRunner.animation["attack3"].speed = 0.8f;
                break;
        }
    }

    /// <summary>
    /// Receives events fired by clips on this object and forwards them to the runner.
    /// </summary>
    public void OnAnimationEvent(string eventName)
    {
        animationRunner.OnAnimationEvent(eventName);
    }


}
