/*
 * Network boss that plays attack1 or attack2 for the matching special and, for Attack2, spawns a
 * ground crack when damage lands.
 */
using UnityEngine;

public class NetworkBearEnemy : NetworkBaseAttackBoss
{
    public GameObject crackedPrefab;

	protected override void OnPhotonInstantiate(PhotonMessageInfo info) {
		base.OnPhotonInstantiate(info);
		// Runs after base initialisation and sets both attack animations to normal speed.
		animationRunner.animation["attack1"].speed = 1.0f;
        animationRunner.animation["attack2"].speed = 1.0f;
	}

	protected override void StartSpecial() {
		base.StartSpecial();
		if (IsCurrentSpecial(SpecialID.Attack1)) {
			PlayAnimation("attack1");
		} else if (IsCurrentSpecial(SpecialID.Attack2)) {
			PlayAnimation("attack2");
		}
	}

	protected override void OnAnimationEvent(string eventName) {
		base.OnAnimationEvent(eventName);
		
		switch (eventName) {
		case "ApplyDamage": {
			// Only the Attack2 special produces a crack on the ApplyDamage event.
			if (IsCurrentSpecial(SpecialID.Attack2)) {
				AnimateCrack();
			}
			break;
		}
		}
	}
    
    protected void AnimateCrack()
    {
        var crackInstance = (GameObject)Instantiate(crackedPrefab) as GameObject;
        var tmpVector = transform.position;
        // The crack appears 1.5 units in front of the bear.
        crackInstance.transform.position = tmpVector + transform.forward * 1.5f;
        var crackEffect = crackInstance.GetComponent<GroundCrackEffect>();
        crackEffect.PlayEffect();
    }
}
