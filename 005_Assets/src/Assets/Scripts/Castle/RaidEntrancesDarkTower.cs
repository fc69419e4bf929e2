/*
 * Runs the Dark Tower raid gate by trading events with a PlayMaker state machine on the same
 * object. The hero entering the trigger sends "OnTriggerEnter". The machine then calls the public
 * methods here, and each answers with events such as "Finish", "Stop", "NoGold", "Start" or
 * "DialogFinished". CheckGoToRaid picks the outcome from the hero's level and gold, while the
 * ForceToGateMaster methods walk the hero to a given point, show an alert or a price check, and
 * release the hero afterwards. Two flags kept for the component's lifetime make the gold info
 * alert and the gate master's good-luck phrase each appear only once.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Common.Types;
using Common.User.Managers;
using Common.Models.StorageModels;
using Assets.Scripts.Common.Managers;
using System.Collections.Generic;
using Common.Utils;
using Obravel.Logger;
using Obravel.Extentions;
using Obravel.Storage;
using Common;

public class RaidEntrancesDarkTower : MonoBehaviour
{
    /// <summary>
    /// Gold the player must hold to enter; it is shown in the info alert and checked again by the
    /// price check in StartDialog.
    /// </summary>
    private const int GOLD_REQUIRED = 1000;
    [SerializeField] private int _minLevelRequired = 7;
    [SerializeField] private Transform _gatePosition;

    #region Private fields

    private PlayMakerFSM playMakerFSM;
    /// <summary>
    /// Set by the info alert's OK button, so later passes through CheckGoToRaid skip the alert and
    /// go straight to "Finish".
    /// </summary>
    private bool showedInfoDialog = false;
    private bool isGoodLuckFinish = false;

    #endregion

    #region Unity methods

    void Awake()
    {
        playMakerFSM = GetComponent<PlayMakerFSM>();
    }
    /// <summary>
    /// accured when player entered cube trigger
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Only the local hero's own object reaches the state machine; other colliders are ignored.
        if (other.gameObject == Hero.instance.gameObject)
        {
            playMakerFSM.Fsm.Event("OnTriggerEnter");
        }
    }

    #endregion

    /// <summary>
    /// show alert info
    /// </summary>
    private void ShowDialogInfo()
    {
        playMakerFSM.Fsm.Event("ShowInfo");

        Hero.Unit.ForcePositionStop();

        // The OK button plays the entry sound if a SoundEffects component is present, then sends
        // "Finish" and marks the alert as seen.
        DelegateButton.ButtonAction btnAction = () =>
        {
            SoundEffects soundEffects = GetComponent<SoundEffects>();
            if (soundEffects)
            {
                soundEffects.PlaySFX("EnterSFX");
            }
            playMakerFSM.Fsm.Event("Finish");
            showedInfoDialog = true;
        };

        AlertManager.ShowAlert(Language.Get("Screens:Alert.Castle.RaidShortcut.Title"),
            Language.GetFormatted("Screens:Alert.Raid.GoldRequired.Message", (GOLD_REQUIRED + " $"), (AccountState.UserInfo.Funds.Gold + " $")),
            new DelegateButton.ButtonAction[] { btnAction },
            new string[] { Language.Get("General.OK") },
            OnClickSound.SoundType.Click);
    }

    /// <summary>
    /// hero stop
    /// </summary>
    void StopForce()
    {
        Hero.Unit.ForcePositionStop();
    }

    public void CheckGoToRaid()
    {
        SoundEffects soundEffects = GetComponent<SoundEffects>();
        // There are three outcomes. With both level and gold met, the first visit shows the info
        // alert and later ones finish at once. A level below the minimum sends "Stop" whatever the
        // gold. Otherwise the level is enough but gold is short, which sends "NoGold". For
        // example, level 7 with 999 gold ends in "NoGold", and level 6 with 5000 gold ends in
        // "Stop".
        if (AccountState.CurrentHero.Level >= _minLevelRequired && AccountState.UserInfo.Funds.Gold >= GOLD_REQUIRED)
        {
            if (showedInfoDialog)
            {
                playMakerFSM.Fsm.Event("Finish");
            }
            else
            {         
                ShowDialogInfo();               
            }
            return;
        }
        else if (AccountState.CurrentHero.Level < _minLevelRequired)
        {
            if (soundEffects)
            {
                soundEffects.PlaySFX("StopSFX");
            }

            playMakerFSM.Fsm.Event("Stop");
            return;
        }

        if (soundEffects)
        {
            soundEffects.PlaySFX("StopSFX");
        }

        playMakerFSM.Fsm.Event("NoGold");
    }

    /// <summary>
    /// player need force when low level
    /// </summary>
    public void ForceToGateMasterLevelRequired(GameObject positionObject)
    {
        // The hero is forced toward the point while the alert is shown. ForceToPos releases the
        // hero once it arrives, and the OK button separately sends "DialogFinished".
        Hero.Unit.ForcePosition(positionObject.transform);

        DelegateButton.ButtonAction btnAction = () =>
        {
            playMakerFSM.Fsm.Event("DialogFinished");
        };

        AlertManager.ShowAlert(Language.Get("Errors:GoldChest.LvlRequire.Title"),
            Language.GetFormatted("Screens:Inventory.LevelRequirement", _minLevelRequired),
                 new DelegateButton.ButtonAction[] { btnAction },
                 new string[] { Language.Get("General.OK") }, OnClickSound.SoundType.Click);

        // The coroutine is started by name, so the string must match the method name, and the
        // single argument becomes its parameter.
        StartCoroutine("ForceToPos", positionObject);
    }

    public void ForceToGateMasterBuyGold(GameObject positionObject)
    {
        Hero.Unit.ForcePosition(positionObject.transform);

        // With the castle feature off, the hero is released and the machine moves on as soon as
        // the error alert is closed, with no price check.
        if (AccountState.IsCastleOff)
        {
            AlertManager.ShowAlertLang("Errors:CastleOffFeature", new DelegateButton.ButtonAction(() =>
            {
                Hero.Unit.ForcePositionStop();
                playMakerFSM.Fsm.Event("DialogFinished");
            }));
        }
        else
            StartCoroutine("StartDialog", positionObject);
    }

    /// <summary>
    /// force to point and finish
    /// </summary>
    private IEnumerator ForceToPos(GameObject positionObject)
    {
        Vector3 to = positionObject.transform.position;

        //wait for player aproach
        while (Vector3.Distance(Hero.Unit.transform.position, to) > 0.5f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);

        Hero.Unit.ForcePositionStop();
    }

    /// <summary>
    /// start dialog
    /// </summary>
    IEnumerator StartDialog(GameObject positionObject)
    {
        Vector3 to = positionObject.transform.position;

        //wait for player aproach
        while (Vector3.Distance(Hero.Unit.transform.position, to) > 0.5f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);

        // Once the hero is at the gate master, funds are checked against 1000 gold. When the check
        // passes, the hero is released and "Start" is sent. CloseDialog is handed to the check as
        // its close callback, and it releases the hero and sends "Stop".
        if (AlertManager.CheckPrice(AccountState.UserInfo.Funds, new Funds(GOLD_REQUIRED, 0, 0), new CloseCallback(CloseDialog)))
        {
            Hero.Unit.ForcePositionStop();
            playMakerFSM.Fsm.Event("Start");
        }
    }

    private void CloseDialog()
    {
        Hero.Unit.ForcePositionStop();
        playMakerFSM.Fsm.Event("Stop");
    }

    /// <summary>
    /// Gate master dialog
    /// </summary>
    public void GoodLuckDialog(GameObject talker)
    {
        // After the phrase has played once, later calls skip the dialog and send "DialogFinished"
        // at once.
        if (isGoodLuckFinish)
        {
            playMakerFSM.Fsm.Event("DialogFinished");
            return;
        }
        // Shows one phrase from the talker's dialog panel; the finish handler sets the flag and
        // then lets the state machine continue.
        Dialog2
            .Create(this, false)
            .AddTalker(talker.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f)
            .AddPhrase(0, "NPC:NPC.Gate.GoodLuckPhrase", 0f)
            .OnFinish(delegate ()
            {
                isGoodLuckFinish = true;
                playMakerFSM.Fsm.Event("DialogFinished");
            })
            .Start();
    }
}
