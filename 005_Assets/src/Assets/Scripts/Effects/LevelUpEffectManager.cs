/*
 * Shows floating experience, level-up and stat-gain texts over the hero and party members whenever
 * experience notifications arrive. Amounts are queued in a list, and a ShowExp coroutine started
 * by name sums and clears them. A short wait first lets amounts posted in the same moment join one
 * batch. Notifications flagged to wait for a screen are held until OnCloseScreen starts the
 * routine. A level-up spawns an effect, notifies listeners and later lists the stat gains, while
 * plain experience shows one popup per queued amount.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Api.Calls;
using Common.Types;
using UnityEngine;
using Common.Helpers;
using Common;

public class LevelUpEffectManager : MonoBehaviour
{
    /// <summary>
    /// The localized stat name goes in the first slot and the gain in the second.
    /// </summary>
    private const string StatFormat = "{0} +{1}";

    public GameObject levelUpEffectPrefab;

    private bool waitForScreenClosing;
    /// <summary>
    /// True only during ShowExp's first short wait, so amounts arriving then join that batch
    /// instead of starting another routine.
    /// </summary>
    private bool inCoroutine;
    /// <summary>
    /// Amounts queued since the last ShowExp took its snapshot.
    /// </summary>
    private List<int> expAmounts = new List<int>();
    /// <summary>
    /// The special to show in the unlock menu after the stats list; -1 means none.
    /// </summary>
    private int unlockedSpecialIndex = -1;

    /// <summary>
    /// Each observer added here is removed in OnDestroy, so the notification center keeps no
    /// callbacks into a destroyed manager.
    /// </summary>
    private void Start()
    {
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnAddExp, DelegateNotificationCenter.NotificationID.OnAddExp);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnAbilityUnlock, DelegateNotificationCenter.NotificationID.OnAbilityUnlock);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnCloseScreen, DelegateNotificationCenter.NotificationID.OnCloseScreen);
    }

    private void OnDestroy()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnAddExp, OnAddExp);
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnAbilityUnlock, OnAbilityUnlock);
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnCloseScreen, OnCloseScreen);
    }

    private void OnAddExp(NotificationCenter.Notification notification)
    {
        // Every amount is queued, even when no routine starts here, so a later ShowExp sums it.
        expAmounts.Add((int)notification.data["amount"]);

        if (! (bool)notification.data["waitForScreenClosed"])
        {
            if (! inCoroutine)
            {
                StartCoroutine(
                    "ShowExp",
                    ((notification.data.ContainsKey("isAddExpForParty")) && (bool)notification.data["isAddExpForParty"])
                );
            }
        }
        else
        {
            // OnCloseScreen checks this flag and starts the routine once the screen closes.
            waitForScreenClosing = true;
        }
    }

    private void OnAbilityUnlock(NotificationCenter.Notification notification)
    {
        unlockedSpecialIndex = (int)notification.data["specialIndex"];
    }
    
    private void OnCloseScreen(NotificationCenter.Notification notification)
    {
        if (waitForScreenClosing)
        {
            StartCoroutine(
                "ShowExp",
                ((notification.data.ContainsKey("isAddExpForParty")) && (bool)notification.data["isAddExpForParty"])
            );
            
            waitForScreenClosing = false;
        }
    }

    public IEnumerator ShowExp(bool isAddExpForParty)
    {
        inCoroutine = true;
        yield return new WaitForSeconds(0.01f); // wait for the end of the frame to pick up all HeroAddExp calls
        inCoroutine = false;

        var totalExp = 0;
        foreach (var exp in expAmounts)
        {
            totalExp += exp;
        }
        // The per-amount list is copied for the popups, and the live list is cleared so later
        // amounts go to the next routine.
        var amounts = new List<int>(expAmounts); // what comes while this one shows is another routine's
        expAmounts.Clear();
        
        unlockedSpecialIndex = -1;

        if (isAddExpForParty)
        {
            foreach (var buddy in Hero.party)
            {
                // The hero is skipped here because it is handled below with the full total, and
                // dead members get nothing.
                if (Hero.Is(buddy.unit) || buddy.unit.IsDead) continue;
                
                var exp = Common.Helpers.HeroHelper.ExpForParty(totalExp);
                // Stats are read before AddExp so ShowHUDText can show the difference after the
                // level-up.
                var buddyStats = buddy.unit.GetCurrentStats;
                if (buddy.unit.AddExp(exp))
                {
                    HeroLevelUp(buddy.unit, buddyStats);
                }
                else
                {
                    HeroAddExp(buddy.unit, exp);
                }
            }
        }
        
        var stats = Hero.Unit.GetCurrentStats;
        if (Hero.Unit.AddExp(totalExp)) // true if hero has leveled up
        {
            AccountState.UpdateLocalQuests(true);
            // The level-up effect starts one second after quests update, and the routine holds one
            // more second before unpausing the level display.
            yield return new WaitForSeconds(1f);
            HeroLevelUp(Hero.Unit, stats, true);
            yield return new WaitForSeconds(1f);
        }
        else // exp only received
        {
            // Each wait from the per-amount enumeration is passed through, so this coroutine stays
            // paused while the popups play.
            foreach(var o in HeroAddExp(Hero.Unit, amounts)) yield return o;
        }

        if (UIManager.TheMainUI.heroLevel != null) UIManager.TheMainUI.heroLevel.paused = false;
    }

    static private void HeroAddExp(BaseUnit unit, int exp)
    {
        var hutTextHero = GetTextHeroHUD(unit);
        var hudText = hutTextHero.GetComponent<HUDText>();

        hudText.Add(
            ExpText(exp),
            Color.white, 0
        );
        
        // The popup object is destroyed 1.5 seconds after its text is added.
        Destroy(hutTextHero, 1.5f);
    }

    static private IEnumerable HeroAddExp(BaseUnit unit, IList<int> expAmounts)
    {
        var hutTextHero = GetTextHeroHUD(unit);
        var hudText = hutTextHero.GetComponent<HUDText>();

        for (int i = 0; i < expAmounts.Count; i ++)
        {
            var expAmount = expAmounts[i];
            hudText.Add(
                ExpText(expAmount),
                Color.white, 0
            );
            
            // The half-second gap goes only between entries, so three amounts take 0.5 + 0.5 + 1.5
            // = 2.5 seconds before the object is destroyed.
            if (i != expAmounts.Count - 1)
                yield return new WaitForSeconds(0.5f);
        }
        
        yield return new WaitForSeconds(1.5f);
        Destroy(hutTextHero);
    }

    public static string ExpText(int expAmount)
    {
        // For 25 the result is "+25 " followed by the localized label for experience.
        return string.Format("+{0} {1}", expAmount, Language.Get("Hero:Labels.Exp"));
    }

    private void HeroLevelUp(BaseUnit unit, UnitStats statsBefore, bool isPartyLeader = false)
    {
        // Only the party leader gets the effect, the level notice, new promotions, the
        // state-machine event and the OnLevelUp post; every unit gets the arena button refresh and
        // the stat list.
        if (isPartyLeader)
        {
            var levelUpEffect = Instantiate(levelUpEffectPrefab, unit.transform.position, Quaternion.identity) as GameObject;
            if(levelUpEffect != null) 
            {
                levelUpEffect.transform.parent = unit.transform;
                var levelUpEffectScript = levelUpEffect.GetComponent<LevelUpEffect>();
                levelUpEffectScript.PlayEffect();
            }

            UIManager.Instance.ShowNotification(Language.Get("General.Level") + " " + unit.level, 2, 0);
            PromotionManager.GeneratePromotions();
            unit.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnLevelUpStart);
            DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnLevelUp);
        }

        UIManager.TheMainUI.UpdateArenaButton();
        StartCoroutine(ShowHUDText(unit, statsBefore));
    }

    private IEnumerator ShowHUDText(BaseUnit unit, UnitStats statsBefore)
    {
        // The 1.6-second delay lets the level-up effect and notice play before the stat lines
        // appear.
        yield return new WaitForSeconds(1.6f);
        var hutTextHero = GetTextHeroHUD(unit);
        var stats = unit.GetCurrentStats;

        var hudText = hutTextHero.GetComponent<HUDText>();

        float strange = stats.Strange - statsBefore.Strange;
        // Defense is scaled by ten before the difference is taken, so a rise from 1.2 to 1.5 shows
        // as +3.
        float defense = stats.Defense * 10 - statsBefore.Defense * 10;
        float health = stats.Health - statsBefore.Health;
        float mana = stats.Mana - statsBefore.Mana;

        // Only gains above zero are listed, each followed by its own pause.
        if (strange > 0)
        {
			hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.Attack"), strange), Color.white, 0);
			yield return new WaitForSeconds(0.4f);
        }

        if (defense > 0)
        {
			hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.Defence"), defense), Color.white, 0);
			yield return new WaitForSeconds(0.36f);
        }

        if (health > 0)
        {
			hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.HP"), health), Color.white, 0);
			yield return new WaitForSeconds(0.34f);
        }

        if (mana > 0)
        {
			hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.MP"), mana), Color.white, 0);
			yield return new WaitForSeconds(0.5f);
        }

        // The active promotions popup takes priority, so in that case the unlock menu is not shown
        // and the stored index is kept.
        if (AccountState.NeedShowActivePromotions && AccountState.isHomeOrCastle)
        {
            PopUpController.OpenPopUp(Popups.ActivePromotions, false);
        }
        else
        {
            // Only the hero shows the unlock menu, and the index is reset once it has been shown.
            if (unlockedSpecialIndex != -1 && Hero.Is(unit))
            {
                UIManager.TheMainUI.RefreshSpecialsLocks();
                UIManager.TheMainUI.ShowAbilityUnlockMenu(unit.specials[unlockedSpecialIndex], false);
                unlockedSpecialIndex = -1;
            }
        }

        yield return new WaitForSeconds(1f);
        Destroy(hutTextHero);
    }

    private static GameObject GetTextHeroHUD(BaseUnit unit)
    {
        // A new HUDText instance is created from Resources under the HUD root, and each caller
        // destroys it.
        var hutTextHero = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);
        var hudFollow = hutTextHero.AddComponent<UIFollowTarget>();
        // It uses the hero's layer even when it follows a party member.
        hudFollow.layer = Hero.instance.gameObject.layer;
        hudFollow.target = unit.hudTargetTransform;
        return hutTextHero;
    }
}
