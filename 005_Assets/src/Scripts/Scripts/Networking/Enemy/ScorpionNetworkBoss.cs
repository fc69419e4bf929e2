using System.Collections.Generic;
using Common.BundleOperator;
using UnityEngine;
using Obravel.Extentions;
using Common;

/// <summary>
/// Drives a scorpion boss with two melee specials and a poison shot. ChooseSpecial picks a random
/// enemy in range and rolls for a special. The ToxicShoot animation events first create a bullet at
/// arrowSpawnPosition, then fire it at TargetEnemy. Melee specials deal damage on ApplyDamage;
/// other events go to the base handler.
/// </summary>
public class ScorpionNetworkBoss : MovingNetworkBoss
{
    /// <summary>
    /// Set to the spawn time in OnPhotonInstantiate.
    /// </summary>
    protected float lastTimeInSpecial;
    public ParticleSystem startBulletEffectPrefab;

    /// <summary>
    /// Empty override with no base call, so the base Awake does not run.
    /// </summary>
    protected override void Awake()
    {
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        RotateToTargetAction().Perform();

        if (IsCurrentSpecial(SpecialID.ToxicShoot))
        {
            RotateToTargetAction().Perform();
            PlayAnimation("attackPoison");
        }

        if (IsCurrentSpecial(SpecialID.Attack1))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial(SpecialID.Attack2))
        {
            PlayAnimation("attack2");
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial(SpecialID.ToxicShoot))
        {
            // The bullet is parented to the spawn point with zero local offset, so it follows the
            // tail until ShootArrow fires it. A start particle effect is created at the same
            // point.
            if (eventName == "CreateArrow")
            {
                _bulletObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
                _bulletObject.transform.parent = arrowSpawnPosition.transform;
                _bulletObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                _bulletObject.transform.localRotation = Quaternion.identity;

                //Particle
                ParticleSystem startBulletEffects = Instantiate(startBulletEffectPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as ParticleSystem;
                startBulletEffects.transform.parent = arrowSpawnPosition.transform;
                startBulletEffects.transform.localPosition = Vector3.zero;
                startBulletEffects.Play();
                // Destroy is given a 4 second delay.
                Destroy(startBulletEffects, 4f);
            }

            // Relies on CreateArrow having run earlier in the same special, since it reads
            // _bulletObject. The field is cleared once the bullet is fired.
            if (eventName == "ShootArrow")
            {
                ScorpionBullet arrowScript = _bulletObject.GetComponent<ScorpionBullet>();
                arrowScript.Shoot(this, false, TargetEnemy, this.OnArrowHit);
                _bulletObject = null;
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
        else
        {
            if (eventName == "ApplyDamage")
            {
                // For melee specials the method returns after dealing damage, so the base handler
                // never sees this ApplyDamage event.
                if (IsCurrentSpecial(SpecialID.Attack1) || IsCurrentSpecial(SpecialID.Attack2) || IsCurrentSpecial(SpecialID.ToxicShoot))
                {
                    AttackEnemies(CurrentSpecial);
                    return;
                }
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
            else
            {
                base.OnAnimationEvent(eventName);
            }
        }
    }

    public override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        // Uses Unity's object-to-bool conversion: the effect is emitted with 60 only when the
        // bullet is a ScorpionBullet.
        if (bullet as ScorpionBullet) bullet.EmitEffect(60);
    }

    protected override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
        lastTimeInSpecial = Time.time;
        animationRunner.animation["attack1"].speed = 1f;
        nickNamePanel.nickNameLabel.text = Language.Get("General:Mob.ScorpionBoss");
    }

    protected override Special ChooseSpecial (ref int param)
    {
        IList<BaseUnit> enemiesInRange = FindEnemiesInRangeFromPosition();
        if (enemiesInRange.Count > 0)
        {
            ChangeTargetOn(enemiesInRange.RandomElement());

            RotateToTargetAction().Perform();

            // Overall odds: Attack2 0.7 × 0.5 = 0.35, ToxicShoot 0.35, Attack1 0.3.
            if (UnityEngine.Random.value < 0.7f)
            {

                if (UnityEngine.Random.value < 0.5f)
                    return GetSpecialById(SpecialID.Attack2);
                else
                    return GetSpecialById(SpecialID.ToxicShoot);
            }
            else
                return GetSpecialById(SpecialID.Attack1);
        }
        return null;
    }
}
