/*
 * Network enemy that targets a random enemy within attackRange, picks attack 1 or 2, and deals the
 * damage itself on the ApplyDamage event, adding a ground crack for attack 1.
 */
using UnityEngine;
using Obravel.Extentions;
using Obravel.Common;

public class NetworkOgreEnemy : MovingNetworkBoss
{
	public GameObject crackedPrefab;

	protected override Special ChooseSpecial(ref int param) {
		var nearEnemies = UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange);
		if (nearEnemies.Count > 0) {
			ChangeTargetOn(nearEnemies.RandomElement());
			// Attack 1 is chosen when the CustomRandom value is below 0.5, otherwise attack 2. The
			// stored number also picks the animation and the damaging special later.
			attack = 0.5 > CustomRandom.RandomRange() ? 1 : 2;
			return attack == 1 ? GetSpecialById(SpecialID.Attack1) : GetSpecialById(SpecialID.Attack2);
		}
		return null;
	}

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RotateToTargetAction().Perform();
        PlayAnimation(animationRunner.attackAnimationName + attack);
    }
    
    protected override void OnAnimationEvent(string eventName) {
        // ApplyDamage is handled here without the base handler, using the special that matches the
        // stored attack.
        if (eventName == "ApplyDamage") {
            if (attack == 1) {
                AnimateCrack();
            }
			AttackEnemies(GetSpecialById(attack == 1 ? SpecialID.Attack1 : SpecialID.Attack2));
        } else {
            base.OnAnimationEvent(eventName);
        }
    }

    protected void AnimateCrack()
    {
        var crackInstance = (GameObject)Instantiate(crackedPrefab) as GameObject;
        var tmpVector = transform.position;
        // The crack appears 1.5 units in front of the ogre.
        crackInstance.transform.position = tmpVector + transform.forward * 1.5f;
        var crackEffect = crackInstance.GetComponent<GroundCrackEffect>();
        crackEffect.PlayEffect();
    }
}
