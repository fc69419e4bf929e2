/*
 * Drives the axe man hero's three specials and the extra hit of its third normal attack.
 * StartSpecial sets up the current special and PerformSpecial steers it on each call.
 * OnAnimationEvent reacts to named animation events to spawn effects, deal damage and end the
 * special through StopSpecial. The super attack deals damage on a repeating timer that StopSpecial
 * cancels. The fast attack deals damage through a trigger effect that calls back into
 * OnFastAttackHit. The damage increase special applies its buff on an animation event.
 */
using UnityEngine;
using Common.Types;

public class AxeMan : BaseUnitCharacter 
{
    //Attack effects
    public GameObject crackEffectPrefab;
    public GameObject thirdAttackPrefab;
    public GameObject escapeAbilityPrefab;
    public GameObject dustEffectPrefab;
    public GameObject fastAttackEffectPrefab;

    public GameObject thirdAbilityPrefab;
    public GameObject thirdAbilityGroundEffectPrefab;
    
    /// <summary>
    /// Time scale used while the fast attack is aimed, only for the hero unit; 0.5 is half speed.
    /// </summary>
    public float slowMotionRatio = 0.5f;
    
    public AxeMan()
    {
        
    }
    
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

		// Skips the speed change when there is no legacy Animation component; otherwise
		// specialattack3 plays at double speed.
		if(animationRunner.animation != null){
			animationRunner.animation["specialattack3"].speed = 2;
		}
    }
    
    protected override void StartSpecial()
    {
        base.StartSpecial();

        if(IsCurrentSpecial(SpecialID.superattack))
        {
            PlayAnimation("superattack");
            SuperAttackStartEffect();
            // Damage ticks start after 0.1 seconds and repeat every applyDamageSec seconds until
            // StopSpecial cancels them.
            InvokeRepeating("SuperAttackDamage", 0.1f, CurrentSpecial[SpecialParameterType.applyDamageSec]);
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("superattack")));
        }
        else if (IsCurrentSpecial(SpecialID.fastattack))
        {
            // Fast attack: slow motion while the hero aims at the click position, then a jump on
            // the StartJump event.
            allowChangeAbilityDirection = true;
            navMeshAgent.Stop();

            PlayAnimation("fastspecialattack");
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("fastspecialattack")));

            if(Hero.Is(this))
            {
                TimeScaleManager.SetScale(slowMotionRatio);
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
            }
        }
        else if(IsCurrentSpecial(SpecialID.increasedamage))
        {
            // The aura, area attack and damage buff follow on animation events.
            PlayAnimation("specialattack3");
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack3")));
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
        }
    }

    public override HeroType GetHeroType()
    {
        return HeroType.AxeMan;
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        if(IsCurrentSpecial(SpecialID.superattack))
        {
            // The super attack moves toward the last click position on each call.
            MoveToAction(FiniteStateMachineList.StateDataID.ClickPosition).Perform();
        }
        else if (IsCurrentSpecial(SpecialID.fastattack))
        {
            if(stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] != null && allowChangeAbilityDirection && Hero.Is(this))
            {
                LookAtPosition(FiniteStateMachineList.StateDataID.ClickPosition);
            }
        }
        else if(IsCurrentSpecial(SpecialID.increasedamage))
        {

        }
    }

    public override void StopSpecial()
    {
        if(IsCurrentSpecial(SpecialID.superattack))
        {
            CancelInvoke("SuperAttackDamage");
            // Halts the movement that PerformSpecial drove during the super attack.
            navMeshAgent.Stop();
        }
        
        base.StopSpecial();
    }

    private void SuperAttackDamage()
    {
        // Skips a tick that arrives after the current special has changed.
        if(IsCurrentSpecial(SpecialID.superattack))
        {
            var listEnemies = UnitCollection.FindEnemiesInRange(this, attackRange);
            foreach(var unit in listEnemies)
            {
                // Each tick deals damagePerSecond times the tick interval to every enemy in
                // attackRange, so the overall rate equals damagePerSecond. For example, 40 per
                // second with ticks every 0.5 seconds gives 20 per tick, twice a second.
                ApplyDamageOnUnit(unit,
                    CurrentSpecial[SpecialParameterType.damagePerSecond] * CurrentSpecial[SpecialParameterType.applyDamageSec],
                    CurrentSpecial[SpecialParameterType.knockback],
                    1f);
            }
        }
    }
    
    protected override void OnAnimationEvent(string eventName)
    {
        if(IsCurrentSpecial(SpecialID.superattack) && eventName == "AttackFinished")
        {
            StopSpecial();
        }
        else if (IsCurrentSpecial(SpecialID.fastattack))
        {
            if(eventName == "StartEffect")
            {
                FastAttackEffect();
            }
            else if(eventName == "StartJump")
            {
                // Slow motion and the camera zoom end when the jump starts, not in StopSpecial.
                TimeScaleManager.SetScale(1f);
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);

                // The target and the stored click position are cleared before the jump of
                // jumpDistance over 0.6 seconds.
                ChangeTargetOn(null);
                stateMachine[FiniteStateMachineList.StateDataID.ClickPosition] = null;

                JumpToTarget(CurrentSpecial[SpecialParameterType.jumpDistance], 0.6f);
            }
            else if(eventName == "StopUpdateDirection")
            {
                allowChangeAbilityDirection = false;
            }
            else if(eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
        else if(IsCurrentSpecial(SpecialID.increasedamage))
        {
            if(eventName == "StartSpecial")
            {
                GameObject aura = (GameObject)Instantiate(thirdAbilityPrefab, transform.position, Quaternion.identity) as GameObject;

                ParticleSystem[] child = aura.GetComponentsInChildren<ParticleSystem>();
                ParticleSystem auraSystem = child[child.Length - 1];

                float auraDuration = auraSystem.startDelay + auraSystem.startLifetime + auraSystem.duration;
                Destroy(aura, auraDuration);
            }
            if(eventName == "StartRoar")
            {
                RangeAttack(CurrentSpecial[SpecialParameterType.range], 1f);
            }
            if(eventName == "CreateEffect")
            {
                // The damage buff starts on CreateEffect, before SpecialFinished ends the special.
                StartThirdAbility(CurrentSpecial[SpecialParameterType.percentincrease], CurrentSpecial[SpecialParameterType.duration]);
            }
            if(eventName == "SpecialFinished")
            {
                StopSpecial();
            }
        }
        else
        {
            // The third normal attack adds a ground crack at the ApplyDamage event and hits the
            // current target if there is one; all other events go to the base handler.
            if(eventName == "ApplyDamage" && attack == 3)
            {
                PlayCrackEffect();
                if(HasTarget())
                {
                    ApplyDamageOnUnit(TargetEnemy, knockBackPower, 1.25f);
                }
            }
            else
            {
                base.OnAnimationEvent(eventName);
            }
        }
    }
    
    private void PlayCrackEffect()
    {
        GameObject crack3Attack = (GameObject)Instantiate(thirdAttackPrefab);
        // Both effects sit 1.5 units in front of the unit and are parented to the shared dynamic
        // object, so they stay put as the unit moves.
        Vector3 pos = transform.position + transform.forward * 1.5f;
        crack3Attack.transform.position = pos;
        crack3Attack.transform.parent = DynamicObjectController.DynamicObject;
        AxeMan3AttackEffect att3Effect = crack3Attack.GetComponent<AxeMan3AttackEffect>();
        att3Effect.PlayEffect();
        
        GameObject groundCrackEffect = (GameObject)Instantiate(crackEffectPrefab);
        groundCrackEffect.transform.position = pos;
        groundCrackEffect.transform.parent = DynamicObjectController.DynamicObject;
        GroundCrackEffect grCrackEffect = groundCrackEffect.GetComponent<GroundCrackEffect>();
        grCrackEffect.PlayEffect();
    }

    private void SuperAttackStartEffect()
    {
        GameObject escapeAbility = (GameObject)Instantiate(escapeAbilityPrefab);
        escapeAbility.transform.position = transform.position;
        // Parented to the unit so the spinning effect moves with it.
        escapeAbility.transform.parent = transform;
        AxeManEscapeAbilityEffect escEffect = escapeAbility.GetComponent<AxeManEscapeAbilityEffect>();
        escEffect.PlayEffect();
    }

    private void FastAttackEffect()
    {
        GameObject fastAttackEffect = (GameObject)Instantiate(fastAttackEffectPrefab, transform.position, transform.rotation);
        fastAttackEffect.transform.parent = transform;
        AxeManFastAttackEffect fatEffect = fastAttackEffect.GetComponent<AxeManFastAttackEffect>();
        fatEffect.PlayEffect();
        // The unit and callback are set right after PlayEffect. The effect turns its collider on
        // only after 0.3 seconds, so both are in place before any hit.
        fatEffect.heroUnit = this;
        fatEffect.onFastAttackHit = OnFastAttackHit;
    }

    private void OnFastAttackHit(BaseUnit target)
    {
        // The effect can outlive the special, so hits that land after the special ends deal no
        // damage.
        if(IsCurrentSpecial(SpecialID.fastattack))
        {
            ApplyDamageOnUnit(target, CurrentSpecial[SpecialParameterType.damage], CurrentSpecial[SpecialParameterType.knockback], 1f);
        }
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        bool damageApplied = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
        // The scream plays only when the base call reports that damage was applied.
        if (damageApplied)
        {
            soundEffects.PlaySFX("ScreamDamageSFX");
        }

        return damageApplied;
    }
}
