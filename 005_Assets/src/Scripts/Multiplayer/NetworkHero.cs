/*
 * Keeps one hero in step across a Photon room, with the owning client as the source of truth. The
 * owner's instance streams position, yaw and health and mana percentages, and sends RPCs when its
 * state machine enters attack, special, hit or death states. Remote copies read that stream in
 * OnPhotonSerializeView and store the target position. They push an OnSync event so the Sync state
 * added in OnPhotonInstantiate walks the unit there, and they replay the RPCs as state-machine
 * events. Player custom properties supply the remote hero's data, and chat messages appear on a
 * nickname panel parented to the unit.
 */
using System.Collections;
using UnityEngine;
using Obravel.Common;
using Obravel.Logger;
using Obravel.Operations;
using Common;

public class NetworkHero : BaseCharacter {
    /// <summary>
    /// Multiplied by Time.deltaTime in Update, so at 60 fps each frame closes about 5/60 ≈ 8% of
    /// the remaining rotation gap.
    /// </summary>
    const float lerpSpeed = 5;
    private float HIDE_TIME = 2.5f;
    /// <summary>
    /// Compared against a difference of CustomDate.Now values in ShowChatMessage, so the speech
    /// sound plays at most once per this interval for each hero.
    /// </summary>
    const int minChatSoundDelay = 10;
    const float maxChatSoundDistance = 3;
    /// <summary>
    /// Last position received from the owner; each packet also writes it into the state machine's
    /// NetworkPosition data, which the Sync state's MoveToAction walks toward.
    /// </summary>
    Vector3 networkPosition;
    Quaternion networkRotation;
    public GameObject panelPrefab;
    public GameObject nickNamePrefab;
    NickNamePanel nickNamePanel;
    /// <summary>
    /// False until the first packet arrives; that packet snaps the unit to the owner's pose and
    /// reactivates the object deactivated during instantiation.
    /// </summary>
    bool visible;

    [HideInInspector]
    public bool networkPaused;

    PhotonView _photonView;
    int lastChatSoundTime;

    /// <summary>
    /// Null when no local Hero exists; otherwise the NetworkHero on the local player's own hero.
    /// </summary>
    public static NetworkHero Get {
        get {
            if(Hero.instance == null)
                return null;

            return Hero.instance.GetComponent<NetworkHero>();
        }
    }

    protected override void Awake() {
    }

    /// <summary>
    /// Resolved on first use and cached, so it works before or without Awake.
    /// </summary>
    public PhotonView photonView {
        get {
            return _photonView ?? (_photonView = PhotonView.Get(this));
        }
    }

    protected override void OnDestroy() {
        if(photonView != null && photonView.isMine) {
        }
        if(this.StatsManager != null) {
            UIManager.Instance.RemoveHeroIcon(this);
        }
    }

    /// <summary>
    /// Photon calls this once on spawn. It extends the unit's state machine with network states
    /// and, for remote copies, loads hero data and chooses how the object reappears. The Sync state
    /// and its transitions are added for both owner and remote copies; the broadcast actions are
    /// added only on the owner.
    /// </summary>
    void OnPhotonInstantiate(PhotonMessageInfo info) {
        if(info == null) {
            Log.w("Empty info");
            GameObject.Destroy(gameObject);
            return;
        }
        if(info.sender == null) {
            Log.w("Empty sender");
            GameObject.Destroy(gameObject);
            return;
        }

        unit = GetComponent<BaseUnitCharacter>();
        if(unit == null) {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find unit for character controller.");
        }


        stateMachine = unit.stateMachine;

        enabled = true;

        var iddle = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Idle);
        // Leaves Sync for Idle once the unit reports it has arrived at the network position.
        var arrivedToIddle = FiniteStateMachineList.Transition.ToState(iddle, FiniteStateMachineList.TransitionID.syncToIdle).WithCondition(unit.Arrived());

        // The move action runs on entry and again each tick, so a target updated by newer packets
        // keeps being followed; exit stops the unit.
        var syncPosState = FiniteStateMachineList.State.WithName(FiniteStateMachineList.StateId.Sync).
            AddEntryActions(new FiniteStateMachineList.StateAction[] {
                unit.PlayRunAnimationAction(),
                unit.MoveToAction(FiniteStateMachineList.StateDataID.NetworkPosition)
            }).AddCurrentActions(
                unit.MoveToAction(FiniteStateMachineList.StateDataID.NetworkPosition)
            ).AddExitActions(
                unit.StopUnitAction()
            ).AddTransitionsAfter(arrivedToIddle);

        // Entered whenever OnSync is pushed, which OnPhotonSerializeView does for remote copies
        // that drift too far.
        var syncPosTransition = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(syncPosState, FiniteStateMachineList.TransitionID.toSync, FiniteStateMachineList.EventID.OnSync);

        // Owner only: entering Special tells other clients the position, yaw and special id, which
        // NetworkStartSpecial replays.
        if(photonView.isMine) {
            stateMachine.GetStateByName(FiniteStateMachineList.StateId.Special).AddEntryActions(new FiniteStateMachineList.StateAction[] {
                new FiniteStateMachineList.DelegateAction(() => {
                    photonView.RPC("NetworkStartSpecial", PhotonTargets.Others, transform.position, transform.rotation.eulerAngles.y, unit.CurrentSpecial.Id);
                })
            });

            // The knock-back amount travels as a key/value pair so remote copies get the same
            // state data with the OnGotHit event.
            stateMachine.GetStateByName(FiniteStateMachineList.StateId.GotHit).AddEntryActions(new FiniteStateMachineList.StateAction[] {
                NetworkPushEventAction(FiniteStateMachineList.EventID.OnGotHit, FiniteStateMachineList.StateDataID.KnockBackAmount)
            });

            // Death entry and exit become OnDeath and OnResurect events on remote copies.
            stateMachine.GetStateByName(FiniteStateMachineList.StateId.Death).AddEntryActions(new FiniteStateMachineList.StateAction[] {
                NetworkPushEventAction(FiniteStateMachineList.EventID.OnDeath)
            }).AddExitActions(new FiniteStateMachineList.StateAction[] {
                NetworkPushEventAction(FiniteStateMachineList.EventID.OnResurect)
            });

        }

        var attackState = stateMachine.GetStateByName(FiniteStateMachineList.StateId.Attack);
        var attackTransition = FiniteStateMachineList.TransitionEvent.ToStateOnEvents(attackState, FiniteStateMachineList.TransitionID.toAttack, FiniteStateMachineList.EventID.OnAttack);

        if(photonView.isMine) {
            attackState.AddEntryActions(new FiniteStateMachineList.StateAction[] {
                new FiniteStateMachineList.DelegateAction(() => {
                    // Sends the target's view id rather than an object, so each receiver resolves
                    // its own copy with PhotonView.Find.
                    int viewID = unit.TargetEnemy.GetComponent<PhotonView>().viewID;
                    photonView.RPC("NetworkStartAttack", PhotonTargets.Others, transform.position, transform.rotation.eulerAngles.y, viewID);
                })
            });
        }

        stateMachine.AddStates(syncPosState).AddEventTransitions(syncPosTransition, attackTransition);

        if(photonView.isMine) {
            // The owner shows its own account's hero; remote copies get heroView from the sender's
            // custom properties just below.
            heroView = AccountState.CurrentHero;
        } else {
            AddEvasion();

            unit.noobMode = true;
            // Sets the Door layer's bit in the agent mask, e.g. layer 3 adds 1 << 3 = 8, so remote
            // copies can path through doors.
            int walkable = NavMesh.GetNavMeshLayerFromName("Door");
            unit.navMeshAgent.walkableMask |= 1 << walkable;

            OnPhotonPlayerPropertiesChanged(new object[] { info.sender, info.sender.customProperties });

            // Remote copies never start running or attacking from Idle on their own; they move
            // only via OnSync and attack only via OnAttack from the network.
            iddle.RemoveTransition(FiniteStateMachineList.TransitionID.idleToAttack).RemoveTransition(FiniteStateMachineList.TransitionID.idleToRun);

            // Castle keeps updates paused for 3 seconds, then StartNetworkUpdates resumes them or
            // destroys the copy if its owner left. Outside castles the object stays hidden until
            // its first packet. Raids add the hero icon after 3 seconds via StopPauseSync; other
            // modes add it at once.
            if(AccountState.isCastle) {
                gameObject.SetActive(false);
                networkPaused = true;
                Invoke("StartNetworkUpdates", 3);
            } else {
                gameObject.SetActive(false);
                if(AccountState.isRaid) {
                    Invoke("StopPauseSync", 3);
                } else {
                    StatsManager = UIManager.Instance.AddHeroIcon(this);
                }
            }
        }

        // Without hero data the nickname panel is not created and the object name is left as is.
        if(heroView == null) {
            Log.e("OnPhotonInstantiate fail heroView null photonView.isMine {0}", photonView.isMine);
            return;
        }

        GameObject nickNameObject = (GameObject)GameObject.Instantiate(nickNamePrefab, transform.position, Quaternion.identity);
        nickNamePanel = nickNameObject.GetComponent<NickNamePanel>();
        nickNamePanel.nickNameLabel.text = heroView.AccountName;
        nickNamePanel.levelLabel.text = Language.GetFormatted("Hero:NicknamePanel.Level", heroView.Level);
        // Parenting to the unit makes the panel follow it.
        nickNameObject.transform.parent = unit.transform;

        name = string.Format("{0} {1}", unit.GetHeroType(), heroView.AccountId);
    }

    private void StopPauseSync() {
        networkPaused = false;
        StatsManager = UIManager.Instance.AddHeroIcon(this);
    }

    public void UseItem(InvGameItem item, bool withParty) {
        if(photonView.isMine) {
            photonView.RPC("NetworkUseItem", PhotonTargets.Others, item.baseItemID, item.ItemLevelOrCount, withParty);
        }
    }

    public void UseBuff(byte heroType, float percentIncrease, float duration, bool withParty) {
        photonView.RPC("NetworkUseBuff", PhotonTargets.Others, heroType, percentIncrease, duration, withParty);
    }

    void StartNetworkUpdates() {
        networkPaused = false;
        // Also reached after the 3-second castle delay; a copy whose owner has gone is removed.
        if(photonView == null || photonView.owner == null) {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Remote copies ease toward the owner's yaw while their agent is enabled; position comes from
    /// the Sync state instead.
    /// </summary>
    protected override void Update() {
        base.Update();
        if(!photonView.isMine && unit != null && unit.navMeshAgent.enabled)
            transform.rotation = Quaternion.Lerp(transform.rotation, networkRotation, Time.deltaTime * lerpSpeed);
    }

    /// <summary>
    /// Write and read order must match exactly: position, yaw, health byte, mana byte. Health goes
    /// as a truncated percentage, e.g. 75 of 150 becomes 50, read back as 150 * 50 / 100 = 75, so
    /// at most 1% is lost.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if(networkPaused || unit == null) {
            return;
        }

        if(stream.isWriting) {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation.eulerAngles.y);
            stream.SendNext((byte)(unit.Hp / unit.BaseStats.hp * 100f));
            stream.SendNext((byte)(unit.Mana / unit.BaseStats.mp * 100f));
        } else {
            networkPosition = (Vector3)stream.ReceiveNext();
            networkRotation = Quaternion.Euler(new Vector3(0, (float)stream.ReceiveNext(), 0));

            // On the first packet, position is applied only if no component is NaN, while rotation
            // is always applied.
            if(!visible) {
                visible = true;
                if(!float.IsNaN(networkPosition.x) && !float.IsNaN(networkPosition.y) && !float.IsNaN(networkPosition.z)) {
                    unit.transform.position = networkPosition;
                }
                unit.transform.rotation = networkRotation;
                gameObject.SetActive(true);
            }

            unit.Hp = (unit.BaseStats.hp * (byte)stream.ReceiveNext()) / 100;
            unit.Mana = (unit.BaseStats.mp * (byte)stream.ReceiveNext()) / 100;

            stateMachine[FiniteStateMachineList.StateDataID.NetworkPosition] = networkPosition;

            // Health that rounded down to zero kills the remote copy locally.
            if(unit.Hp <= 1E-06f) {
                unit.Suicide();

            }
            // Only a gap over 0.6 units triggers Sync, and clearing first keeps at most one OnSync
            // pending.
            if(!unit.InState(FiniteStateMachineList.StateId.Sync) && Vector3.Distance(transform.position, networkPosition) > 0.6f) {
                stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnSync);
                stateMachine.PushEvent(FiniteStateMachineList.EventID.OnSync);
            }
        }
    }

    /// <summary>
    /// Photon passes the player and its changed properties; only the remote copy owned by that
    /// player reacts, reading the nested "data" table.
    /// </summary>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
        Log.i("PhotonPlayer ID {0}", ((PhotonPlayer)playerAndUpdatedProps[0]).ID);
        PhotonPlayer player = (PhotonPlayer)playerAndUpdatedProps[0];
        if(photonView == null || photonView.owner == null || photonView.isMine || photonView.owner.ID != player.ID)
            return;

        ExitGames.Client.Photon.Hashtable props = (ExitGames.Client.Photon.Hashtable)playerAndUpdatedProps[1];
        if(props == null) {
            Log.e("Fail Hero data {0}", player.ID);
            return;
        }

        SetNetworkProperties((ExitGames.Client.Photon.Hashtable)props["data"]);
    }

    /// <summary>
    /// Key 225 is read as the account id, and data for the local user's own account is ignored.
    /// lowData picks the lighter deserializer; the only caller uses the full one.
    /// </summary>
    private void SetNetworkProperties(ExitGames.Client.Photon.Hashtable properties, bool lowData = false) {
        if(properties == null)
            return;
        object accId = null;
        if(properties.TryGetValue((byte)225, out accId) && (long)accId != AccountState.UserInfo.Id) {
            heroView = new HeroData(lowData ? HeroResponseData.LowDeserialize(properties) : HeroResponseData.Deserialize(properties));
            AccountState.UpdateHero(heroView);
            ProcessHeroView(heroView, true);
        }
    }

    [PunRPC]
    void NetworkUseItem(int id, int itemLevel, bool withParty) {
        InvGameItem item = InvGameItem.Create(id, itemLevel);
        ScrollMagic.ItemActionOnUnit(item, unit);
        if(withParty) {
            ScrollMagic.ItemActionOnUnit(item, Hero.Unit);
            Hero.Unit.GetComponent<NetworkHero>().UseItem(item, false);
        }
    }

    [PunRPC]
    void NetworkUseBuff(byte heroType, float percentIncrease, float duration, bool withParty) {
        Buff.UseBuffForType(unit, heroType, percentIncrease, duration);
        if(withParty) {
            Buff.UseBuffForType(Hero.Unit, heroType, percentIncrease, duration);
            Hero.Unit.GetComponent<NetworkHero>().UseBuff(heroType, percentIncrease, duration, false);
        }
    }

    [PunRPC]
    void NetworkStartSpecial(Vector3 position, float rotation, byte specialId) {
        transform.position = position;
        transform.rotation = Quaternion.Euler(new Vector3(0, rotation, 0));
        if(unit != null) {
            unit.Special((SpecialID)specialId);
        }
    }

    [PunRPC]
    void NetworkStartEvasion(Vector3 position, float rotation, Vector3 evasionDirection) {
        transform.position = position;
        transform.rotation = Quaternion.Euler(new Vector3(0, rotation, 0));
        if(stateMachine != null) {
            stateMachine.ClearEvent(FiniteStateMachineList.EventID.OnEvasion);
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnEvasion, FiniteStateMachineList.StateDataID.EvasionDirection, evasionDirection);
        }
    }

    [PunRPC]
    public void NetworkFunIdle(Vector3 position, float rotation) {
        transform.position = position;
        transform.rotation = Quaternion.Euler(new Vector3(0, rotation, 0));
        // Plays idleFun, then passes its length when playing the normal idle animation.
        var animator = unit.animationRunner;
        animator.Play("idleFun");
        animator.Play(animator.idleAnimationName, animator.AnimationDuration("idleFun"));
    }

    [PunRPC]
    void NetworkStartAttack(Vector3 position, float rotation, int targetViewId) {
        PhotonView target = PhotonView.Find(targetViewId);
        if(target != null) {
            transform.position = position;
            transform.rotation = Quaternion.Euler(new Vector3(0, rotation, 0));
            unit.ChangeTargetOn(target.GetComponent<BaseUnit>());
            stateMachine.PushEvent(FiniteStateMachineList.EventID.OnAttack);
        }
    }

    [PunRPC]
    void NetworkEvent(byte eventName, object[] data) {
        stateMachine.PushEvent((FiniteStateMachineList.EventID)eventName, data);
    }

    [PunRPC]
    public void ChatMessage(ExitGames.Client.Photon.Hashtable hashtable) {
        ChatUI.Instance.NewMessage(hashtable);
    }

    /// <summary>
    /// Builds an action that reads the listed state-data values when it runs, not when it is built.
    /// GotHit sends [KnockBackAmount, value]; death sends an empty array.
    /// </summary>
    FiniteStateMachineList.DelegateAction NetworkPushEventAction(FiniteStateMachineList.EventID eventName, params FiniteStateMachineList.StateDataID[] syncKeys) {
        return new FiniteStateMachineList.DelegateAction(() => {
            object[] data = new object[syncKeys.Length * 2];
            for(int i = 0; i < syncKeys.Length; i++) {
                data[2 * i] = syncKeys[i];
                data[2 * i + 1] = stateMachine[syncKeys[i]];
            }
            photonView.RPC("NetworkEvent", PhotonTargets.Others, (byte)eventName, data);
        });
    }

    /// <summary>
    /// The speech sound needs the local hero within 3 units and the delay elapsed, but the bubble
    /// always shows. Each message cancels the pending hide, so it disappears 7 seconds after the
    /// latest one.
    /// </summary>
    public void ShowChatMessage(string message) {
        if(Hero.Unit != null && this.unit != null) {
            Vector3 heroPos = Hero.Unit.gameObject.transform.position, unitPos = this.unit.gameObject.transform.position;
            if((heroPos - unitPos).magnitude <= maxChatSoundDistance && CustomDate.Now - lastChatSoundTime > minChatSoundDelay) {
                lastChatSoundTime = CustomDate.Now;
                unit.PlaySound("SpeechSFX");
            }
        }

        nickNamePanel.ShowMessage(message);
        CancelInvoke("HideDialogPanel");
        Invoke("HideDialogPanel", 7f);
    }

    private void HideDialogPanel() {
        nickNamePanel.HideMessage();
    }
}
