/*
 * Networked enemy whose behaviour is decided on the master client and mirrored on every other
 * client through Photon RPCs. OnPhotonInstantiate finishes initialisation and rewires the
 * inherited state machine. Its condition transitions only pass on the master, which broadcasts
 * run, idle, attack, special and death changes. Other clients follow through event transitions
 * that the matching RPC handlers push. Target changes, damage and heals are applied locally, then
 * replayed on others by handlers that call the base methods, so nothing is sent back again.
 * Position and yaw travel through OnPhotonSerializeView, and raid bosses differ from mobs in level
 * source, death handling and destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Obravel.Extentions;
using ExitGames.Client.Photon;
using Obravel.MessengerCenter;
using Obravel.Common;
using Obravel.Logger;
using Common;


/// <summary>
/// This unit can Attack target and spawn.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class MovingNetworkBoss : BaseEnemy
{
    /// <summary>
    /// Shared by all instances on this client: raised for each non-raid unit in OnPhotonInstantiate
    /// and lowered for the same units in Destroy, so the two must stay paired.
    /// </summary>
    public static int CountCreate = 0;

    /// <summary>
    /// Looked up through PhotonView.Get on every access rather than cached.
    /// </summary>
    public PhotonView photonView {
        get {
            return PhotonView.Get(this);
        }
    }

    public ParticleSystem attackEffect;
    public ParticleSystem fogEffect;
    public GameObject nickNamePrefab;
    protected NickNamePanel nickNamePanel;

    /// <summary>
    /// Get property value
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    public float GetProperty(string name) {
        // The room property must exist and hold a boxed float; unboxing a missing entry or a value
        // of another type throws.
        return (float)PhotonNetwork.room.customProperties[name];
    }

    /// <summary>
    /// Set PropertyValue
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='value'>
    /// Value.
    /// </param>
    public void SetProperty(String name, float value) {
        // Takes the room's property table, changes one key and sends the whole table back through
        // SetCustomProperties.
        ExitGames.Client.Photon.Hashtable tmp = PhotonNetwork.room.customProperties;
        tmp[name] = value;
        PhotonNetwork.room.SetCustomProperties(tmp);
    }

    /// <summary>
    /// AddValue to property
    /// </summary>
    /// <param name='name'>
    /// Name.
    /// </param>
    /// <param name='value'>
    /// Value.
    /// </param>
    public void AddValueToProperty(String name, float value) {
        ExitGames.Client.Photon.Hashtable tmp = PhotonNetwork.room.customProperties;
        // Read-modify-write: a stored 10 plus a value of 2.5 is sent as 12.5. The key must already
        // hold a boxed float.
        tmp[name] = (float)tmp[name] + value;
        PhotonNetwork.room.SetCustomProperties(tmp);
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake() {
    }

    /// <summary>
    /// On the photon instantiate.
    /// </summary>
    /// <param name='info'>
    /// Info.
    /// </param>
    protected virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Base initialisation runs here instead of in Awake, which is left empty, so it happens
        // only once Photon has instantiated the object.
        base.Awake();

        // A raid boss gets a NetworkBossLootGenerator added when its prefab lacks one.
        if (IsRaidBoss && GetComponent<NetworkBossLootGenerator>() == null)
        {
            gameObject.AddComponent<NetworkBossLootGenerator>();
        }

        enabled = true;
        // The first instantiation-data element, when present, is the level as a byte; otherwise
        // the level comes from NetworkGameManager, using the raid or mob value by type.
        if (photonView.instantiationData != null) {
            SetLevel((byte)photonView.instantiationData[0]);
        }
        else {
            SetLevel(IsRaidBoss ? NetworkGameManager.Level : NetworkGameManager.MobLevel);
        }

        // Only mobs play the birth effect and count toward CountCreate.
        if (!IsRaidBoss) {
            BirthEffect.PlayEffect(transform.position);
            CountCreate++;
        }

        FiniteStateMachineList.State idle = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
        FiniteStateMachineList.State special = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special);
        FiniteStateMachineList.State run = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Run);
        FiniteStateMachineList.State attack = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack);

        // The inherited idle/run transitions are removed and replaced below with versions whose
        // conditions only pass on the master client.
        idle.RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun);
        run.RemoveTransition(FiniteStateMachineList.TransitionID.runToIdle);

        // On entering Run, the master tells the other clients to start running from its exact
        // position and rotation; the state's actions are replaced with moving toward the target.
        run.AddEntryActions(new FiniteStateMachineList.DelegateAction(() => {
            if (PhotonNetwork.isMasterClient) {
                photonView.RPC("NetworkStartRun", PhotonTargets.Others, transform.position, transform.rotation);
            }
        })).ResetCurrentActions(MoveToTargetAction());

        // Non-master clients never satisfy this condition; they enter Run only through the
        // OnStartRun event pushed by NetworkStartRun.
        FiniteStateMachineList.Transition idleToRun =
            FiniteStateMachineList.Transition.ToState(run, FiniteStateMachineList.TransitionID.idleToRun).WithCondition
                (new FiniteStateMachineList.DelegateCondition(
                    () => PhotonNetwork.isMasterClient ? FindEnemyInRange(visibleRange) : false));
        idle.AddTransitionsAfter(idleToRun);

        FiniteStateMachineList.Transition runToIdle = //No Target
                FiniteStateMachineList.Transition.ToState(idle, FiniteStateMachineList.TransitionID.runToIdle).WithCondition
                    (new FiniteStateMachineList.DelegateCondition(
                        () => {
                     // When the master has no target, it sends OnIdle to the others before leaving
                     // Run, so they follow through eventToIdle.
                     if (PhotonNetwork.isMasterClient && !HasTarget()) {
                         photonView.RPC("NetworkPushEvent", PhotonTargets.Others, (byte)FiniteStateMachineList.EventID.OnIdle, new object[0]);
                         return true;
                     }
                     return false;
                     }));    
        run.AddTransitionsAfter(runToIdle);

        // Each event transition is triggered by an event that an RPC handler pushes, which lets
        // non-master clients follow the master.
        FiniteStateMachineList.Transition eventToRun = FiniteStateMachineList.TransitionEvent.ToState(run,
                                     FiniteStateMachineList.TransitionID.toRun).OnEvents(FiniteStateMachineList.EventID.OnStartRun);

        FiniteStateMachineList.Transition eventToIdle = FiniteStateMachineList.TransitionEvent.ToState(idle,
                                     FiniteStateMachineList.TransitionID.toIdleAfterRun).OnEvents(FiniteStateMachineList.EventID.OnIdle);

        FiniteStateMachineList.Transition eventToAttackTransition = FiniteStateMachineList.TransitionEvent.ToState(attack,
                                     FiniteStateMachineList.TransitionID.toAttack).OnEvents(FiniteStateMachineList.EventID.OnAttack);

        // The inherited attack transitions are swapped for master-only ones that also make the
        // nearest enemy inside attackRange the target.
        idle.RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack);
        run.RemoveTransition(FiniteStateMachineList.TransitionID.runToAttack);

        //idle to attack
        FiniteStateMachineList.Transition idleToAttack = FiniteStateMachineList.Transition.ToState(attack, 
            FiniteStateMachineList.TransitionID.idleToAttack).WithCondition(new FiniteStateMachineList.DelegateCondition(
                                                                     () => {
           if (PhotonNetwork.isMasterClient) {
              return FindEnemyInRange(attackRange);
           }
           return false;
        }));
        idle.AddTransitionsBefore(idleToAttack);

        //run to attack
        FiniteStateMachineList.Transition runToAttack = FiniteStateMachineList.Transition.ToState(attack, 
                    FiniteStateMachineList.TransitionID.runToAttack).WithCondition(new FiniteStateMachineList.DelegateCondition(
        () => {
            if (PhotonNetwork.isMasterClient) {
                return FindEnemyInRange(attackRange);
            }
            return false;
        }));

        run.AddTransitionsAfter(runToAttack);

        attack.AddEntryActions(new FiniteStateMachineList.DelegateAction(() => {
            if (PhotonNetwork.isMasterClient) {
                 // Integer Random.Range excludes its upper bound, so with attacksCount 3 this
                 // picks 1, 2 or 3; the choice is sent so the other clients play the same attack.
                 this.attack = UnityEngine.Random.Range(0, attacksCount) + 1;
                 photonView.RPC("NetworkStartAttack", PhotonTargets.Others, transform.position, transform.rotation, this.attack);
            }
            // This runs on every client that enters Attack, so the raid-boss attack effect shows
            // everywhere.
            if (IsRaidBoss && attackEffect != null) {
                attackEffect.Play();
            }
        })); 

        //special
        FiniteStateMachineList.Transition IdleToSpecialTransition = FiniteStateMachineList.Transition.ToState(special,  
                  FiniteStateMachineList.TransitionID.idleToSpecial).WithCondition(
                                    new FiniteStateMachineList.DelegateCondition(
                                    () => {
               // Only the master chooses a special; the base ChooseSpecial returns null, so this
               // transition never fires unless a subclass overrides it.
               if (PhotonNetwork.isMasterClient) {
                   int param = 0;
                   var sp = ChooseSpecial(ref param);
                   if (sp != null)
                   {
                       // The chosen special and its parameter are stored in the state machine's
                       // data slots before the RPC sends the special's id and the parameter to
                       // others.
                       stateMachine[FiniteStateMachineList.StateDataID.Special] = sp;
                       stateMachine[FiniteStateMachineList.StateDataID.ParameterForSpecial] = param;
                       photonView.RPC("NetworkStartSpecial", PhotonTargets.Others, 
                                      transform.position, transform.rotation, CurrentSpecial.Id, param);
                       return true;
                   }
               }
               return false;
            }));

        idle.AddTransitionsBefore(IdleToSpecialTransition);

        //events
        FiniteStateMachineList.StateAction[] deathAction;
        // Both death paths first send OnDeath to the other clients; raid bosses post the
        // enemy-death notification here, while mobs post it inside OnMobDeath.
        if (IsRaidBoss) {
            deathAction = new FiniteStateMachineList.StateAction[] {
                NetworkPushEventAction(FiniteStateMachineList.EventID.OnDeath),
                PostNotificationAction(DelegateNotificationCenter.NotificationID.OnEnemyDeath),
                new FiniteStateMachineList.DelegateAction(OnBossDeath),
            };
        } else {
            deathAction = new FiniteStateMachineList.DelegateAction[] {
                NetworkPushEventAction(FiniteStateMachineList.EventID.OnDeath),
                new FiniteStateMachineList.DelegateAction(OnMobDeath),
            };
        }

        stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death).ResetEntryActions(deathAction);

        // The toFullIdle event transition is dropped, and the three event transitions built above
        // are registered for the RPC-driven events.
        stateMachine.RemoveTransitionEvent(FiniteStateMachineList.TransitionID.toFullIdle);
        stateMachine.AddEventTransitions(eventToAttackTransition, eventToRun, eventToIdle);

        // Only raid bosses get a nickname panel.
        if (IsRaidBoss) {
            InitNickName();
        }
    }

	/// <summary>
	/// Call this when dead boss 
	/// </summary>
	protected virtual void OnBossDeath() {
        CancelInvoke("OnKnockbackFinished"); //Avoid miss death animation
        // The death animation name gets a suffix from 1 to deathCount, chosen at random.
        PlayAnimation(animationRunner.deathAnimationName + (UnityEngine.Random.Range(0, deathCount) + 1));
        _bloodEffect.Play();
        _decayEffect.Play();
	    // Emission is switched off rather than the system being cleared.
	    if (fogEffect != null)
	        fogEffect.enableEmission = false;
        // The health bar is removed by destroying its parent object.
        Destroy(hudHealthBar.transform.parent.gameObject);
	}

	/// <summary>
	/// Call this when dead mob
	/// </summary>
	void OnMobDeath() {
        // All coroutines and pending invokes are stopped before the death animation, so nothing
        // queued earlier runs during it.
        StopAllCoroutines();
        CancelInvoke();
        CancelInvoke("OnKnockbackFinished"); //Avoid miss death animation
        PlayAnimation(animationRunner.deathAnimationName + (UnityEngine.Random.Range(0, deathCount) + 1));
        _bloodEffect.Play();
        _decayEffect.Play();
        if (hudHealthBar != null)
        {
            Destroy(hudHealthBar.transform.parent.gameObject);
        }

        // The decay coroutine starts only when a decay effect exists, with TIME_DELAY_AFTER_DEATH
        // passed as its argument.
        if (_decayEffect)
            StartCoroutine("DecayEffect", TIME_DELAY_AFTER_DEATH);

        // The mob leaves UnitCollection so range searches stop returning it, and then the death
        // notification is posted.
        UnitCollection.Remove(type, this);

        DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
	}

	/// <summary>
	/// Create nickname above Boss unit
	/// </summary>
	protected virtual void InitNickName() {
	    // The panel spawns at hudPivot when it is set, else at the unit, and is parented to the
	    // same object.
	    var panelGo = (GameObject)Instantiate(nickNamePrefab, hudPivot != null ? hudPivot.position : transform.position, Quaternion.identity);
	    nickNamePanel = panelGo.GetComponent<NickNamePanel>();
	    // The level label is filled from the localised format key with the current level.
	    nickNamePanel.levelLabel.text = Language.GetFormatted("Hero:NicknamePanel.Level", level);
        panelGo.transform.parent = hudPivot ?? transform;
	}

    /// <summary>
    /// Determine spec to use every update 
    /// </summary>
    /// <returns>Chosen spec</returns>
    /// <param name="param">Parameter.</param>
    protected virtual Special ChooseSpecial(ref int param)
	{
        // The base class chooses no special; subclasses override this to return one and may set
        // param.
        return null;
	}

    protected override void OnAnimationEvent (string eventName)
    {
        base.OnAnimationEvent (eventName);
		// When an attack animation finishes, the current special ends.
		if (eventName == "AttackFinished") {
			StopSpecial();
		}
    }

    protected override void Destroy() {
        // Raid bosses use the base destruction. For mobs, only the master destroys the object
        // through PhotonNetwork, while every client lowers its own CountCreate.
        if (IsRaidBoss) {
            base.Destroy();
        }
        else {
            if (PhotonNetwork.isMasterClient) {
                PhotonNetwork.Destroy(gameObject);
            }
            CountCreate--;
        }
    }

	/// <summary>
	/// Finds the enemy in range.
	/// </summary>
	/// <returns><c>true</c>, if enemy in range was found, <c>false</c> otherwise.</returns>
	/// <param name="range">Range.</param>
	protected bool FindEnemyInRange(float range) {
        // Picks the nearest enemy within range and makes it the target: enemies at 6 and 2.5 units
        // give the one at 2.5. Returns false when none is found.
        var tmpList = UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, range);

        if (tmpList.Count == 0) {
            return false;
        }

        float minDist = Single.MaxValue;
        BaseUnit chooseTarget = null;

        foreach (var en in tmpList) {
            float tmpDist = Vector3.Distance(en.transform.position, transform.position);
            if (tmpDist < minDist) {
                minDist = tmpDist;
                chooseTarget = en;
            }
        }

        if (chooseTarget == null) {
            return false;
        }

        ChangeTargetOn(chooseTarget);
        return true;
	}

    public override void ChangeTargetOn(BaseUnit enemy) {
        base.ChangeTargetOn(enemy);
        // Only the owning client broadcasts. The target travels as its PhotonView id, with 0
        // meaning no target, so any target must carry a PhotonView.
        if (photonView.isMine) {
            photonView.RPC("NetworkChangeTarget", PhotonTargets.Others,
                           enemy == null ? (Int32)0 : enemy.GetComponent<PhotonView>().viewID);
        }
    }

	/// <summary>
	/// Gets enemies in range from actual position
	/// </summary>
	/// <value>The enemies.</value>
	protected IList<BaseUnit> FindEnemiesInRangeFromPosition() {
		//Get all targetable enemies path
		return UnitCollection.FindEnemiesInRangeFromPosition(this, transform.position, attackRange);
	}

    /// <summary>
    /// On the photon serialize view.
    /// </summary>
    /// <param name='stream'>
    /// Stream.
    /// </param>
    /// <param name='info'>
    /// Info.
    /// </param>
    protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        try {
            // The owner writes the position and then the yaw; readers take them in that same
            // order.
            if (stream.isWriting) {
                stream.SendNext(transform.position);
                stream.SendNext(transform.rotation.eulerAngles.y);
            }
            else if (!this.IsDead) {
                // Position eases toward the received value by 4 × deltaTime per call, e.g. 8% of
                // the gap at deltaTime 0.02, while rotation snaps to the received yaw. Dead units
                // ignore updates.
                transform.position = Vector3.Lerp(transform.position, (Vector3)stream.ReceiveNext(), 4f * Time.deltaTime);
                transform.rotation = Quaternion.Euler(new Vector3(0, (float)stream.ReceiveNext(), 0));
            }
        } catch (Exception e) {
            // Exceptions while reading or writing are logged and not rethrown.
            Log.e(e);
        }
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor) {
        // The knockback arguments are not used, and damage is replayed on the other clients only
        // when the base accepts it.
        bool res = BaseApplyDamage(damage, aggressor);
        if (res) {
            photonView.RPC("NetworkApplyDamage", PhotonTargets.Others, damage);
        }
        return res;
    }

    public override bool ApplyHeal(float heal) {
        // Heals are replayed on the other clients only when the base accepts them.
        bool res = base.ApplyHeal(heal);
        if (res) {
            photonView.RPC("NetworkApplyHeal", PhotonTargets.Others, heal);
        }
        return res;
    }

    protected virtual bool BaseApplyDamage(float damage, BaseUnit aggressor) {
        // Passes the unit's backward vector with a knock power of 0.
        return base.ApplyDamage(damage, -transform.forward, 0, aggressor);
    }


    /// <summary>
    /// Networks the change target.
    /// </summary>
    /// <param name='target'>
    /// Target identifier.
    /// </param>
    [PunRPC]
    protected void NetworkChangeTarget(Int32 target) {
        // Receiver side of ChangeTargetOn: 0 clears the target, and an id with no matching view
        // leaves the target unchanged. The base method is called so the change is not broadcast
        // again.
        if (target == 0) {
            base.ChangeTargetOn(null);
        }
        else {
            PhotonView pv = PhotonView.Find(target);
            if (pv != null) {
                base.ChangeTargetOn(pv.GetComponent<BaseUnit>());
            }
        }
    }

    /// <summary>
    /// Networks the apply damage.
    /// </summary>
    /// <param name='damage'>
    /// Damage.
    /// </param>
    [PunRPC]
    protected void NetworkApplyDamage(float damage) {
        // Remote replay of damage, with no aggressor and no further RPC.
        BaseApplyDamage(damage, null);
    }

    /// <summary>
    /// Networks the apply heal.
    /// </summary>
    /// <param name='heal'>
    /// Heal.
    /// </param>
    [PunRPC]
    protected void NetworkApplyHeal(float heal) {
        base.ApplyHeal(heal);
    }

    /// <summary>
    /// Networks the start special.
    /// </summary>
    /// <param name='position'>
    /// Position.
    /// </param>
    /// <param name='rotation'>
    /// Rotation.
    /// </param>
    [PunRPC]
    protected void NetworkStartSpecial(Vector3 position, Quaternion rotation, Byte specialId, Int32 param) {
        transform.position = position;
        transform.rotation = rotation;
        // Snaps to the master's transform, then pushes OnSpecial with the special found by id and
        // its parameter, so this client enters Special with the same data.
        stateMachine.PushEvent(FiniteStateMachineList.EventID.OnSpecial, FiniteStateMachineList.StateId.Special,
                               GetSpecialById((SpecialID)specialId), FiniteStateMachineList.StateDataID.ParameterForSpecial, param);
    }

    /// <summary>
    /// Networks the start attack.
    /// </summary>
    /// <param name='position'>
    /// Position.
    /// </param>
    /// <param name='rotation'>
    /// Rotation.
    /// </param>
    /// <param name='attack'>
    /// Attack.
    /// </param>
    [PunRPC]
    protected void NetworkStartAttack(Vector3 position, Quaternion rotation, Int32 attack) {
        transform.position = position;
        transform.rotation = rotation;
        // A target must already be set, for example through NetworkChangeTarget; otherwise the
        // attack index is not applied and only an error is logged.
        if (HasTarget()) {
            this.attack = attack;
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnAttack);
        }
        else {
            Log.e("Failed NetworkStartRun, must be set target name:{0} mobType: {1} ", name, mobType);
        }
    }

    /// <summary>
    /// Networks the start run.
    /// </summary>
    /// <param name='position'>
    /// Position.
    /// </param>
    /// <param name='rotation'>
    /// Rotation.
    /// </param>
    [PunRPC]
    protected void NetworkStartRun(Vector3 position, Quaternion rotation) {
        transform.position = position;
        transform.rotation = rotation;
        // Without a target the run event is not pushed.
        if (HasTarget()) {
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnStartRun);
        }
        else {
            Log.e("Failed NetworkStartRun, must be set target ");
        }
    }

    /// <summary>
    /// Networks the push event.
    /// </summary>
    /// <param name='eventName'>
    /// Event name.
    /// </param>
    [PunRPC]
    protected void NetworkPushEvent(byte eventName, object[] data) {
        // Events that arrive after death are ignored.
        if (!IsDead) {
            stateMachine.PushEvent((FiniteStateMachineList.EventID)eventName, data);
        }
    }

    protected FiniteStateMachineList.DelegateAction NetworkPushEventAction(FiniteStateMachineList.EventID eventName, params FiniteStateMachineList.StateDataID[] syncKeys) {
        return new FiniteStateMachineList.DelegateAction(() => {
            if (photonView.isMine) {
                // Flattens the synced keys into key/value pairs: two keys give [key0, value0,
                // key1, value1], and with no keys an empty array is sent.
                object[] data = new object[syncKeys.Length * 2];
                for (int i = 0; i < syncKeys.Length; i++) {
                    data[i * 2] = syncKeys[i];
                    data[i * 2 + 1] = stateMachine[syncKeys[i]];
                }
                photonView.RPC("NetworkPushEvent", PhotonTargets.Others, (byte)eventName, data);
            }
        });
    }
}
