/*
 * Drives the archer hero's three special abilities and its arrow attacks. StartSpecial sets up the
 * current special and PerformSpecial steers it on each call. OnAnimationEvent reacts to named
 * animation events: it spawns and fires arrows, starts area effects and ends a special through
 * StopSpecial. An arrow held in _bulletObject is fired on the ShootArrow event and then cleared.
 * Hits come back through the callback passed to Shoot, and that callback sets the damage: area
 * damage around the arrow for the fly attack and the third normal attack, or reduced repeat damage
 * for the mass arrow attack, tracked in enemiesHit.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;

public class Archer : BaseUnitCharacter
{
	public GameObject specialArrowPrefab;
    //------------------------------Ability effects----------//
    public GameObject dustSplashEffectPrefab;
    public GameObject shootEffectPrefab;
    public GameObject shootMassEffectPrefab;
    public GameObject archerMesh;
    public GameObject archreFlyAbilityPrefab;
    public GameObject thirdAbilityPrefab;
    public ParticleSystem thirdAbilityAura;
    public GameObject thirdAbilityGroundEffectPrefab;
    private GameObject archerMeshObject;
    private GameObject flyAbilityEffect;
    /// <summary>
    /// True while a fly-attack shot is under way. PerformSpecial looks for a new target only while
    /// it is false, and the AttackFinished event clears it.
    /// </summary>
    private bool attacking = false;
    /// <summary>
    /// Radius around the arrow's position in which DamageFlyAttack and DamageThirdAttack find
    /// enemies.
    /// </summary>
    public float novaAttackRange = 1.5f;
    /// <summary>
    /// Time scale set while the mass arrow attack is aimed, only when this unit is the hero; 0.2
    /// runs the game at a fifth of normal speed.
    /// </summary>
    public float slowMotionRatio = 0.2f;
    /// <summary>
    /// Height the mesh rises when the fly attack starts and drops when it stops. Both moves use
    /// this one value, so the mesh ends at its starting height.
    /// </summary>
    private float flyOffset = 0.7f;

    /// <summary>
    /// Enemies already struck during the current mass arrow attack. It is cleared when that special
    /// starts, so each enemy takes full damage only from its first arrow.
    /// </summary>
    private HashSet<BaseUnit> enemiesHit = new HashSet<BaseUnit>();
    public Archer()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        // Looked up by the child name MeshRoot; if no such child exists, FindChild returns null
        // and this line throws.
        archerMeshObject = transform.FindChild("MeshRoot").gameObject;
    }

    protected override void Start()
    {
        base.Start();
		base.Start();
		// The guard skips the speed change when there is no legacy Animation component; otherwise
		// specialattack3 plays at double speed.
		if(animationRunner.animation != null){
			animationRunner.animation["specialattack3"].speed = 2;
		}
    }

    public override HeroType GetHeroType()
    {
        return HeroType.Archer;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        // Fly attack: for the special's duration the unit hovers, is invulnerable and shoots at
        // nearby enemies from PerformSpecial.
        if(IsCurrentSpecial(SpecialID.flyattack))
        {
            attacking = false;

            SoundEffects sfx = this.GetComponentInChildren<SoundEffects>();
            sfx.OnSoundEvent("WindSFX");

            PlayAnimation("idle_fly");
            // A higher avoidance priority value makes the nav agent give way to other agents while
            // flying; StopSpecial sets it back to 50.
            navMeshAgent.avoidancePriority = 95;
            iTween.MoveBy(archerMesh, new Vector3(0, flyOffset, 0), 0.5f);
            // Clearing the target lets PerformSpecial pick the nearest enemy itself.
            ChangeTargetOn(null);
            //start fly effect
            flyAbilityEffect = Instantiate(archreFlyAbilityPrefab, transform.position, Quaternion.identity) as GameObject;
            // Parented so the effect follows the unit until StopSpecial destroys it.
            flyAbilityEffect.transform.parent = transform;

            Buff.AddBuff(this, new GodModeBuff(this, CurrentSpecial[SpecialParameterType.duration]));
            
            // Ends the fly attack once the duration has passed; StopSpecial cancels this call if
            // it runs earlier.
            Invoke("StopSpecial", CurrentSpecial[SpecialParameterType.duration]);
        }
        else if (IsCurrentSpecial(SpecialID.massarrowattack))
        {
            // Mass arrow attack: the unit stands still and turns toward the click position while
            // aiming is allowed, which lasts until the StopUpdateDirection event.
            allowChangeAbilityDirection = true;
            navMeshAgent.Stop();

            PlayAnimation("arrowsattack");
            // Resets the per-attack hit record that OnArrowHit uses to reduce repeat damage.
            enemiesHit.Clear();
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("arrowsattack")));

            if(Hero.Is(this))
            {
                // Slow motion lasts until the StopUpdateDirection event sets the scale back to 1;
                // StopSpecial only restores the camera.
                TimeScaleManager.SetScale(slowMotionRatio);
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
            }
        }
		else if(IsCurrentSpecial(SpecialID.increasehpreg))
		{
			// The rest of this special (aura, area attack and buff) happens on animation events in
			// OnAnimationEvent.
			PlayAnimation("specialattack3");
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack3")));
		}
        else
        {
            // Any other special is logged as an error and nothing else is set up.
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
        }
    }
	
	protected override void PerformSpecial()
	{
		base.PerformSpecial();
        if(IsCurrentSpecial(SpecialID.flyattack))
        {
            // While flying, the unit keeps moving toward the last click position on each call.
            MoveToAction(FiniteStateMachineList.StateDataID.ClickPosition).Perform();
            if(!attacking)
            {
                float lenght;
                // Finds the nearest enemy and its distance; only an enemy closer than attackRange
                // is targeted and shot at.
                BaseUnit target = UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Enemy, out lenght);
                if(lenght < attackRange)
                {
                    ChangeTargetOn(target);
                    PlayAnimation("attack_fly");
                    attacking = true;
                }
            }

            // Keeps turning toward the target until the AttackFinished event resets attacking.
            if(HasTarget() && attacking)
            {
                RotateToTargetAction().Perform();
            }
        }
        else if (IsCurrentSpecial(SpecialID.massarrowattack))
        {
            // Aim follows the click only while a click position is stored, aiming is still allowed
            // and this unit is the hero.
            if(stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] != null && allowChangeAbilityDirection && Hero.Is(this))
            {
                LookAtPosition(FiniteStateMachineList.StateDataID.ClickPosition);
            }
        }
		else if(IsCurrentSpecial(SpecialID.increasehpreg))
		{

		}
	}

    public override void StopSpecial()
    {
        if(IsCurrentSpecial(SpecialID.flyattack))
        {
            // Cancels the pending timed call in case the special ends before its duration runs
            // out.
            CancelInvoke("StopSpecial");
            // Lowers the mesh by flyOffset over the same 0.5 seconds used to raise it.
            iTween.MoveBy(archerMeshObject, new Vector3(0, -flyOffset, 0), 0.5f);
            navMeshAgent.avoidancePriority = 50;

            // The 0.5 second delay matches the time taken to lower the mesh.
            Destroy(flyAbilityEffect, 0.5f);
        }
        else if (IsCurrentSpecial(SpecialID.massarrowattack))
        {
            if(Hero.Is(this))
            {
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);
            }
        }

        // The base call runs last, after the cleanup above that still checks which special is
        // current.
        base.StopSpecial();
    }

    /// <summary>
    /// Hit callback for the third normal attack: a nova effect plus area damage around the arrow.
    /// </summary>
    private void Attack3Effect(BaseUnit target, Bullet bullet)
    {
        NovaEffect(target, bullet);
        DamageThirdAttack(target, bullet);
    }

    /// <summary>
    /// Hit callback for arrows fired during the fly attack, chosen in the ShootArrow handler.
    /// </summary>
    private void FlyAttackEffect(BaseUnit target, Bullet bullet)
    {
        NovaEffect(target, bullet);
        DamageFlyAttack(target, bullet);
    }

    private void NovaEffect(BaseUnit target, Bullet bullet)
    {
        Vector3 bulletPos = bullet.transform.position;
    
        // Spawned half a unit above the arrow and parented to the shared dynamic object, so it
        // stays where the arrow hit.
        GameObject shootNovaEffect = (Instantiate(shootMassEffectPrefab, bulletPos + new Vector3(0, 0.5f, 0), Quaternion.identity)) as GameObject;
        shootNovaEffect.transform.parent = DynamicObjectController.DynamicObject;
        
        ParticleSystem shootPuf = shootNovaEffect.GetComponent<ParticleSystem>();
        // Destroyed once the particle system's start delay, lifetime and duration have all passed;
        // for example 0.1 + 0.5 + 1 gives 1.6 seconds.
        Destroy(shootNovaEffect, shootPuf.startDelay + shootPuf.startLifetime + shootPuf.duration);
    }
    
    private void DamageFlyAttack(BaseUnit target, Bullet bullet)
    {
        Vector3 bulletPos = bullet.transform.position;

        // Every enemy within novaAttackRange of the arrow takes the fly attack's damage, not only
        // the unit the arrow struck.
        List<BaseUnit> enemies = UnitCollection.FindEnemiesInRangeFromPosition(this, bulletPos, novaAttackRange);
        foreach(var enemy in enemies)
        {
            OnNovaDamageEffect(enemy.gameObject);
            ApplyDamageOnUnit(enemy, GetSpecialById(SpecialID.flyattack)[SpecialParameterType.damage], knockBackPower, 1f);   
        }
    }

    private void DamageThirdAttack(BaseUnit target, Bullet bullet)
    {
        Vector3 bulletPos = bullet.transform.position;

        // Same area search as DamageFlyAttack, but it calls the ApplyDamageOnUnit overload that
        // takes no explicit damage value.
        List<BaseUnit> enemies = UnitCollection.FindEnemiesInRangeFromPosition(this, bulletPos, novaAttackRange);
        foreach(var enemy in enemies)
        {
            OnNovaDamageEffect(enemy.gameObject);
            ApplyDamageOnUnit(enemy, knockBackPower, 2.5f);   
        }
    }

    private void OnNovaDamageEffect(GameObject enemy)
    {
        GameObject shootPufArea = (Instantiate(shootEffectPrefab, enemy.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity)) as GameObject;
        // Parented to the enemy so the puff moves with it.
        shootPufArea.transform.parent = enemy.transform;
        
        ParticleSystem shootPuf = shootPufArea.GetComponent<ParticleSystem>();
        Destroy(shootPufArea, shootPuf.startDelay + shootPuf.startLifetime + shootPuf.duration);
    }

    private void ThirdAttackDustEffect()
    {
        // Placed at the unit with its rotation and left unparented, so the dust stays behind if
        // the unit moves.
        GameObject knockDustEffectObj = (Instantiate(dustSplashEffectPrefab, transform.position, transform.rotation)) as GameObject;
        knockDustEffectObj.GetComponent<KnockForwardDustEffect>().PlayEffect();
    }

    /// <summary>
    /// Refuses to jump when the target is already close. With no target, the nearest enemy becomes
    /// the target and its distance is used. With visibleRange 5, an enemy 5.3 away (under 5.5)
    /// returns false and there is no jump; an enemy 6 away passes on to the base jump.
    /// </summary>
    public override bool JumpToTarget(float distance, float jumpTime, float maxDistance = 0)
    {
        float dist;
        
        if(!HasTarget())
        {
            ChangeTargetOn(UnitCollection.GetShortDistanceToUnit(transform.position, UnitType.Enemy, out dist));
        }
        else
        {
            dist = Vector3.Distance(transform.position, TargetEnemy.transform.position);
        }

        if(dist < visibleRange + 0.5f)
        {
            return false;
        }

        return base.JumpToTarget(distance, jumpTime, maxDistance);
    }
    
    protected override void OnAnimationEvent( string eventName )
    {
        // During the fly attack only AttackFinished is handled here. Its ShootArrow event falls
        // through to the last branch, which picks FlyAttackEffect.
        if(IsCurrentSpecial(SpecialID.flyattack) && eventName == "AttackFinished")
        {
            attacking = false;
            PlayAnimation("idle_fly");
        }
        else if(IsCurrentSpecial(SpecialID.massarrowattack))
        {
            if(eventName == "CreateArrow")
            {
                // Mass arrow: the first arrow is created at the spawn point on CreateArrow and
                // fired on ShootArrow.
                _bulletObject = (GameObject)Instantiate(specialArrowPrefab);
                _bulletObject.transform.parent = arrowSpawnPosition.transform;
                _bulletObject.transform.localPosition = Vector3.zero;
                _bulletObject.transform.localRotation = Quaternion.Euler(23.5f, -73f, 5f);
            }
            // The null check keeps a second ShootArrow from firing without a new CreateArrow.
            if(eventName == "ShootArrow" && _bulletObject != null)
            {
                ArcherBullet arrowBullet = _bulletObject.GetComponent<ArcherBullet>();
                arrowBullet.Shoot(this, false, TargetEnemy, this.OnArrowHit);
                _bulletObject = null;

                // Adds arrowCount - 1 more arrows, fanned out on alternating sides at i * 3.5
                // degrees from the first: i = 1 gives +3.5, i = 2 gives -7 and i = 3 gives +10.5,
                // so an arrowCount of 4 fires four arrows in all.
                for(int i = 1; i < CurrentSpecial[SpecialParameterType.arrowCount]; i++)
                {
                    GameObject magicBullet = (GameObject)Instantiate(specialArrowPrefab);
                    magicBullet.transform.parent = arrowSpawnPosition.transform;
                    int rotateDir = (i%2 == 0) ? -1 : 1;
                    magicBullet.transform.localPosition = Vector3.zero;
                    magicBullet.transform.localRotation = Quaternion.Euler(23.5f, -73f, 5f);
                    magicBullet.transform.RotateAround(magicBullet.transform.position, Vector3.up, i * 3.5f * rotateDir);
                    arrowBullet = magicBullet.GetComponent<ArcherBullet>();
                    // Each extra arrow has the same target and reports hits through OnArrowHit.
                    arrowBullet.Shoot(this, false, TargetEnemy, this.OnArrowHit);
                }
            }
            else if(eventName == "StopUpdateDirection")
            {
                allowChangeAbilityDirection = false;
                // Ends the slow motion started in StartSpecial.
                TimeScaleManager.SetScale(1f);
            }
            else if(eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
		else if(IsCurrentSpecial(SpecialID.increasehpreg))
		{
            if(eventName == "StartSpecial")
            {
                GameObject aura = (GameObject)Instantiate(thirdAbilityPrefab, transform.position, Quaternion.identity) as GameObject;

                ParticleSystem[] child = aura.GetComponentsInChildren<ParticleSystem>();
                // The aura's lifetime is read from the last particle system found under it.
                ParticleSystem auraSystem = child[child.Length - 1];

                float auraDuration = auraSystem.startDelay + auraSystem.startLifetime + auraSystem.duration;
                Destroy(aura, auraDuration);
            }
            if(eventName == "StartStandUp")
            {
                RangeAttack(CurrentSpecial[SpecialParameterType.range], 1f);
            }
            if (eventName == "SpecialFinished")
            {
                // The regen buff starts only when the animation finishes, and then the special
                // ends.
                StartThirdAbility(CurrentSpecial[SpecialParameterType.percentincrease], CurrentSpecial[SpecialParameterType.duration]);
                StopSpecial();
            }
		}
        else
        {
            if (eventName == "ShootArrow")
            {
                // Nothing is fired if no arrow is held or it was already shot.
                if (_bulletObject == null)
                    return;

                // In the Take state the arrow is aimed at the destructable object stored in the
                // state machine instead of at an enemy.
                if (InState(FiniteStateMachineList.StateId.Take))
                {
                    GameObject takableObj = stateMachine[FiniteStateMachineList.StateDataID.DestructableObj] as GameObject;
                    DestructableObject destructableObject = takableObj.GetComponent<DestructableObject>();
                    _bulletObject.GetComponent<Bullet>().Shoot(this, destructableObject);
                    _bulletObject = null;
                }
                else
                {
                    // The hit callback sets the damage: area damage for the fly attack, the nova
                    // for the third attack, or the plain hit.
                    Bullet.OnArrowHit arrowHit = null;
                    if (IsCurrentSpecial(SpecialID.flyattack))
                    {
                        arrowHit = this.FlyAttackEffect;
                    }
                    else if (attack == 3)
                    {
                        arrowHit = this.Attack3Effect;
                    }
                    else
                    {
                        arrowHit = this.OnArrowHit;
                    }

                    Bullet arrowBullet = _bulletObject.GetComponent<Bullet>();
                    arrowBullet.Shoot(this, rangeAutoAim, TargetEnemy, arrowHit);
                    _bulletObject = null;
                }

            }
            else
            {
                base.OnAnimationEvent(eventName);
            }
        }
    }

    /// <summary>
    /// Mass arrow hits (ArcherBullet) use the mass arrow special's damage and knockback. The first
    /// hit on an enemy deals full damage and later hits on it during the same attack deal 20
    /// percent, so a damage of 50 gives 50 and then 10. Other bullets go to the base handler.
    /// </summary>
    public override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        if(bullet is ArcherBullet)
        {
            float damageRation = 1;
            if(enemiesHit.Contains(target))
            {
                damageRation = 0.2f;
            }
            else
            {
                enemiesHit.Add(target);
            }

            ApplyDamageOnUnit(target, damageRation * GetSpecialById(SpecialID.massarrowattack)[SpecialParameterType.damage], GetSpecialById(SpecialID.massarrowattack)[SpecialParameterType.knockback], 1f);
        }
        else
        {
            base.OnArrowHit(target, bullet);
        }
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        bool damageApplied = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
        // The damage sound plays only when the base call reports the damage was applied.
        if (damageApplied)
        {
            soundEffects.PlaySFX("ScreamDamageSFX");
        }

        return damageApplied;
    }


}
