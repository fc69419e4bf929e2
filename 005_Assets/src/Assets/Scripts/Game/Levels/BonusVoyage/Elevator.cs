/*
 * Carries the hero between castle floors. GoToFloor hides the other hero units and may complete an
 * accepted elevator quest first. OnToFloor then sets the static changingLevel and CurrentFloor,
 * which ElevatorTrigger reads, and starts MoveLift. MoveLift pins the hero, tweens hero and
 * elevator by liftDist, fades the camera out and connects to the "CastleFloor" room. On connection
 * a new hero is instantiated, and LiftCallback and ReturnLift bring it in from the opposite side
 * and clear changingLevel.
 */
using UnityEngine;
using System.Collections;
using System;
using Epic.Data.Common;
using Epic.Data.Common.QuestModel;
using static CustomNetwork;
using Common.Types;
using Common.Operations.RequestAndResponse;
using Epic.Common;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using Common;

public class Elevator : MonoBehaviour
{
    const float liftTime = 1.4f;
    const float fadeTime = 1f;

    public const int EMPTY_FLOOR_NUMBER = -1;
    public Transform elevatorPosition;

    float liftDist;
    Vector3 startPos;

    SoundEffects soundEffects;

    public static bool changingLevel;

    static Elevator instance = null;

    void Awake()
    {
        // Set in Awake so that Instance is available to other scripts' Start methods.
        instance = this;
    }

    void Start()
    {
        soundEffects = GetComponent<SoundEffects>();
    }

    public static Elevator Instance
    {
        get
        {
            return instance;
        }
    }

    public void GoToFloor(int floor)
    {
        if (floor == CurrentFloor) return;

        Log.i("[Elevator] GoToFloor {0} to {1}", CurrentFloor, floor);

        foreach (BaseUnit unit in UnitCollection.GetUnitByType(UnitType.Hero))
        {
            if (!Hero.Is(unit)) unit.gameObject.SetActive(false);
        }

        var elevatorQuests = AccountState.FindQuestsOfType<ElevatorQuestModel>(QuestType.Elevator);
        foreach (ElevatorQuestModel elevatorQuest in elevatorQuests)
        {
            if (!elevatorQuest.IsAccepted) continue;
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", elevatorQuest.Type);
            LocalQuestsBase.Complete(elevatorQuest.LocalId, delegate
            {
            OnToFloor(floor);
        }, null);
        // Returns inside the loop, so only the first accepted elevator quest is completed, and
        // OnToFloor is passed as its delegate. With no accepted quest, OnToFloor runs directly.
        return;
        }

        OnToFloor(floor);
    }

    void OnToFloor(int floor)
    {
        changingLevel = true;

        // GoToFloor already ruled out the same floor. Example: from floor 2 to 5 the distance is
        // +3.8, and from 5 to 2 it is -3.8.
        liftDist = floor > CurrentFloor ? 3.8f : -3.8f;
        CurrentFloor = floor;

        StartCoroutine("MoveLift");
    }

    IEnumerator MoveLift()
    {
        NetworkHero.Get.networkPaused = true;

        Hero.instance.unit.ForcePositionStop();

        Hero.instance.unit.ForcePosition(elevatorPosition);
        yield return new WaitForSeconds(0.5f);

        if (soundEffects != null)
        {
            soundEffects.PlaySFX("LiftSFX");
        }

        Camera.main.GetComponent<CameraFollowTargets>().SetTarget(elevatorPosition, true);

        Hero.Unit.navMeshAgent.Stop();
        Hero.Unit.navMeshAgent.enabled = false;
        //hide hud
        UIManager.Instance.HideHud();

        startPos = Hero.instance.gameObject.transform.position;
        // The hero is tweened relative to its own start height, while the elevator below is
        // tweened to an absolute y equal to liftDist. ReturnLift assumes the elevator rests at y
        // 0.
        iTween.MoveTo(Hero.instance.gameObject, iTween.Hash(
            "y", startPos.y + liftDist,
            "easetype", iTween.EaseType.easeInCubic,
            "time", liftTime)
        );
        iTween.MoveTo(gameObject, iTween.Hash(
            "y", liftDist,
            "easetype", iTween.EaseType.easeInCubic,
            "time", liftTime)
        );

        // The fade starts 0.9 seconds into the 1.4-second lift. The room connection begins after
        // the 1-second fade has finished.
        yield return new WaitForSeconds(0.9f);
        iTween.CameraFadeTo(1, fadeTime);

        yield return new WaitForSeconds(fadeTime);

        AlertManager.ShowLoadingAlert(null, 30);
        Connection.Instance.ConnectToRoom("CastleFloor" + CurrentFloor, OnConnectToNewFloor, OnFailToConnectRoom, Connection.RoomType.Castle, Common.Types.LoginInfoKind.Guest);
    }

    void LiftCallback()
    {
        AlertManager.HideAlert();

        Hero.Unit.navMeshAgent.enabled = false;
        // Example: startPos.y 0 and liftDist 3.8. The hero is placed at -3.8 and tweened back up
        // to 0, so the arrival shows the lift coming from the opposite side.
        Hero.Unit.transform.position = new Vector3(startPos.x, startPos.y - liftDist, startPos.z);
        Hero.Unit.ForceCurrentPosition();

        StartCoroutine(ReturnLift());
        UIManager.Instance.ShowNotification(CastleLevelName(), 2.5f, 1f);
    }

    IEnumerator ReturnLift()
    {
        // Mirrors the departure: the elevator starts at the opposite offset and is eased back to
        // 0.
        transform.position = new Vector3(0, -liftDist, 0);

        if (soundEffects != null)
        {
            soundEffects.PlaySFX("LiftSFX");
        }

        iTween.CameraFadeTo(0, fadeTime);

        yield return new WaitForSeconds(0.5f);
        iTween.MoveTo(gameObject, iTween.Hash(
            "y", 0f,
            "easetype", iTween.EaseType.easeOutCubic,
            "time", liftTime)
        );
        iTween.MoveTo(Hero.instance.gameObject, iTween.Hash(
            "y", startPos.y,
            "easetype", iTween.EaseType.easeOutCubic,
            "time", liftTime)
        );

        yield return new WaitForSeconds(liftTime);

        Camera.main.GetComponent<CameraFollowTargets>().SetTarget(Hero.instance.transform, true);

        Hero.Unit.navMeshAgent.enabled = true;
        Hero.Unit.ForcePositionStop();
        UIManager.Instance.ShowHud();
        // Cleared only here, after the return tween, so ElevatorTrigger ignores the hero for the
        // whole ride.
        changingLevel = false;
    }

    public static int CurrentFloor
    {
        get;
        set;
    }

    void OnFailToConnectRoom()
    {
        // After a failure the floor becomes -1 and the client connects to "CastleFloor-1". Each
        // further failure retries that same room.
        CurrentFloor = EMPTY_FLOOR_NUMBER;

        Connection.Instance.ConnectToRoom("CastleFloor" + CurrentFloor, OnConnectToNewFloor, OnFailToConnectRoom, Connection.RoomType.Castle, Common.Types.LoginInfoKind.Guest);
    }

    string CastleLevelName()
    {
        return CastleLevelName(CurrentFloor);
    }

    /// <summary>
    /// Example: 1205 gives "Level &gt; 5" (1205 % 100), 150 gives the recommended label, and 7
    /// gives the level label followed by 7. Exactly 1000 falls into the over-100 branch.
    /// </summary>
    public static String CastleLevelName(int level)
    {
        if (level > 1000)
        {
            int floor = level % 100;
            return String.Format("{0} > {1}", Language.Get("General:General.Level"), floor);
        }
        else if (level > 100)
        {
            return Language.Get("Screens:ChooseLevel.Recommended");
        }
        else
        {
            return Language.Get("Screens:ChooseLevel.Level") + level;
        }
    }

    void OnConnectToNewFloor()
    {
        // CurrentFloor was already set in OnToFloor, so the chat line names the target floor.
        ChatUI.Instance.SystemMessage(Language.Get("General.You"), String.Format(Language.Get("Social:Chat.CastleArrived"),CurrentFloor));
        UIManager.Instance.ClearHeroUI();
        GameObject hero = InfoGameManager.current.InstantiateHero(AccountState.CurrentHero.Type);
        Hero.SetHero(hero.GetComponent<BaseUnitCharacter>(), AccountState.CurrentHero);

        LiftCallback();
    }
}
