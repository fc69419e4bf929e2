/*
 * Runs a single-player arena fight against a stored defender party. Init waits for scene loading
 * to end, then OnEnterResponse runs the base setup, hides the bag, mana and health buttons and
 * spawns one EnemyBuddy per defender hero at the enemyPos points. Enemy deaths count down
 * enemyPartySize. A win or a defeat opens the arena result popup, whose component is kept so that
 * the server response to SendResult can show the earned arena points in it. SendResult also
 * restores the hidden buttons and reports the win flag, play time, ArenaId and random seed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static CustomNetwork;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Types;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;


public class SingleArenaGameManager : BaseGameManager
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; a null or empty list makes
    /// CreateEnemyParty fall back to the player's own heroes.
    /// </summary>
    public static List<HeroView> DefenderParty { get; set; }
    /// <summary>
    /// Spawn points indexed in defender order; there must be at least as many entries as
    /// DefenderParty has heroes.
    /// </summary>
    [SerializeField] private Transform[] enemyPos;
    [SerializeField] private GameObject _hudHealEnemyPrefab;

    public static Int16 ArenaId;

    private long accountId;
    /// <summary>
    /// Count of living enemies: incremented for each spawned defender and decremented for each
    /// death notification.
    /// </summary>
    private int enemyPartySize;

    /// <summary>
    /// Set by ShowInfo; OnFinishResponse relies on it having been set before the server answers.
    /// </summary>
    private UIFightResultArena _fightResult;

    public override void SendResult()
    {
        UIManager.TheMainUI.bagButton.transform.parent.gameObject.SetActive(true);
        UIManager.TheMainUI.manaButtonCooldown.gameObject.SetActive(true);
        UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(true);
        

        Statistics.AddFinishLevelEvent(MissionType.SingleArena, 0, LevelProgress.IsWin,
                                   LevelProgress.TimePlay);

        LevelProgress.WriteInfo(" SingleArena ");

        Operations.FinishSingleArenaOp.SendRequest(OnFinishResponse,
            new Common.Operations.RequestAndResponse.FinishSingleArenaRequest(LevelProgress.IsWin,
                  LevelProgress.TimePlay,ArenaId, AccountState.RandomSeed),
             OnFinishFailed);
    }

    private void OnFinishResponse(Common.Operations.RequestAndResponse.FinishSingleArenaResponse response)
    {
        // The server's finish code becomes the seed sent with the next request.
        AccountState.RandomSeed = response.FinishLevelCode;
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Finish level success.");

        _fightResult.ShowFinishResult(response.ArenaPoint);
    }

    protected override void Init()
    {
        StartCoroutine(WaitLoad());
    }

    private IEnumerator WaitLoad()
    {
        // Polls once per frame until loading ends, then continues the setup.
        while (SceneLoader.IsSceneLoading)
        {
            yield return new WaitForEndOfFrame();
        }
        SceneLoader.HideIfLoadingComplete();
        OnEnterResponse();
    }

    private void OnEnterResponse()
    {
        AlertManager.HideAlert();
        SceneLoader.HideIfLoadingComplete();
        base.Init();

        UIManager.TheMainUI.bagButton.transform.parent.gameObject.SetActive(false);
        UIManager.TheMainUI.manaButtonCooldown.gameObject.SetActive(false);
        UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(false);
        CreateEnemyParty();
    }

    protected override void CreateParty()
    {
        int index = 0;
        // Every own hero except the current one becomes a party member, with indexes counted from
        // 0 in iteration order.
        foreach (HeroView hero in AccountState.GetMyHeroes())
        {
            if (hero != AccountState.CurrentHero)
            {
                GameObject prefab = LoadPrefab(hero.Type);
                GameObject party = Instantiate(prefab, heroPosition, Quaternion.identity) as GameObject;
                Hero.AddPartyMember(party.GetComponent<BaseUnit>(), hero, index);
                index++;
            }
        }
        Hero.ForceHomePosition();
    }

    private void CreateEnemyParty()
    {
        int index = 0;
        // Fallback: with no defenders the fight uses the player's own heroes and logs an error.
        if (DefenderParty == null || DefenderParty.Count == 0)
        {
            DefenderParty = AccountState.GetMyHeroes();
            accountId = AccountState.UserInfo.Id;
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, string.Format("Failed create enemy party {0} in arena", accountId));
        }

        foreach (HeroView hero in DefenderParty)
        {
            // accountId ends up holding the last defender's AccountId.
            accountId = hero.AccountId;
            GameObject prefab = LoadPrefab(hero.Type);
            GameObject party = Instantiate(prefab, enemyPos[index].position, Quaternion.identity) as GameObject;
            var enemyBuddy = party.AddComponent<EnemyBuddy>();
            enemyBuddy.SetHudBar(_hudHealEnemyPrefab);
            enemyBuddy.ProcessHeroView(hero, UnitType.Enemy);
            index++;
            enemyPartySize++;
        }
        UnitCollection.RemarkHeroUnit();
    }

    protected override void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
        Log.i("OnAnyEnemyDeath");
        enemyPartySize--;

        // Example: with 3 defenders, after the second death enemyPartySize is 1, so Killed is 2.
        LevelStatistics.Killed = DefenderParty.Count - enemyPartySize;

        // Either signal ends the fight as a win; the popup appears 2 seconds later.
        if (!UnitCollection.HaveLiveEnemies() || enemyPartySize == 0)
        {
            LevelProgress.IsWin = new ObscuredBool(true);
            Invoke("ShowFinishPopUp", 2f);
        }
    }

    private void ShowFinishPopUp()
    {
        // Play time in whole seconds since the level start, truncated.
        LevelProgress.TimePlay = (int)(Time.time - LevelStatistics.StartTime);

        FightResultInfo info = new FightResultInfo(LevelStatistics);
        info.win = true;
        ShowInfo(info);
    }

    private void ShowInfo(FightResultInfo info)
    {
        GameObject go = PopUpController.OpenPopUp(Popups.FightResultArenaUI, true);
        // If the popup cannot be opened, nothing is shown and _fightResult keeps its previous
        // value.
        if (go != null)
        {
            go.GetComponent<UIFightResultArena>().ShowResultWithDelay(info);
            _fightResult = go.GetComponent<UIFightResultArena>();
        }
    }

    protected override void ShowDefeat(NotificationCenter.Notification notification)
    {
        // Ignores a repeated defeat notification once game over is set; the win path does not set
        // this flag.
        if (LevelProgress.IsGameOverMode)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Showing defeat again, when in game over mode, notification: {0}.", notification.name);
            return;
        }
        LevelProgress.IsWin = new ObscuredBool(false);
        LevelProgress.IsGameOverMode = true;
        LevelProgress.TimePlay = (int)(Time.time - LevelStatistics.StartTime);
        FightResultInfo info = new FightResultInfo(LevelStatistics);
        info.win = false;
        ShowInfo(info);
    }
}
