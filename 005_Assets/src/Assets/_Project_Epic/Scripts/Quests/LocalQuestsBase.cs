/*
 * Keeps the client side of local quests: a fixed table of quest templates, filtered by account
 * levels and a per-account status bit mask, plus server requests that accept, refuse, complete or
 * reward a quest. Each request shows a loading alert, stores the caller's callback in a static
 * slot and sends a ChangeLocalQuestRequest. The response handler writes the returned mask into
 * AccountState.UserInfo.LocalQuestStatus, refreshes AccountState's quest data, hides the alert and
 * runs the callback. Every status query reads that same mask, so it reflects the last server
 * response.
 */
using System;
using System.Collections.Generic;
using Common.Operations;
using Common.Operations.Notification;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using Obravel.Common;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using CodeStage.AntiCheat.ObscuredTypes;
using LocalQuestResult = Common.Types.LocalQuestStatus;

public class LocalQuestsBase
{
    /// <summary>
    /// Single shared slot for the success callback. Every request method overwrites it, so a second
    /// request sent before the first reply replaces the first caller's callback; the success
    /// handlers clear it after running it.
    /// </summary>
    private static System.Action lastHandler;
    /// <summary>
    /// Failure callback slot; only Complete sets it, and the generic failure handler runs whatever
    /// it holds, then clears it.
    /// </summary>
    private static System.Action lastHandlerFail;

    /// <summary>
    /// Quest definitions, in the order Available yields them. Each entry gives the quest id, type
    /// and giving NPC; hero-specific entries also name a hero, two level numbers and an object
    /// array wrapping integer arrays, which LocalQuestTemplate interprets.
    /// </summary>
    public static LocalQuestTemplate[] templates = new[]
    {
        new LocalQuestTemplate(LocalQuests.LevelUp, QuestType.ChangeLeader, NpcType.Tavern, 10),
        new LocalQuestTemplate(LocalQuests.Elevator, QuestType.Elevator, NpcType.Lifter, 3),
        new LocalQuestTemplate(LocalQuests.BuyFerScrolls, QuestType.PurchaseQuest, NpcType.ScrollTrader, HeroType.Fer, 6, 12, new object[] { new[] { 152, 280, 281 }}),
        new LocalQuestTemplate(LocalQuests.BuyAndhScrolls, QuestType.PurchaseQuest, NpcType.ScrollTrader, HeroType.Andh, 6, 12, new object[] { new[] { 153, 308, 309 }}),
        new LocalQuestTemplate(LocalQuests.BuyGurScrolls, QuestType.PurchaseQuest, NpcType.ScrollTrader, HeroType.Gur, 6, 12, new object[] { new[] { 154, 336, 337 }}),
        new LocalQuestTemplate(LocalQuests.BuyRingSword, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.RingHero, 4, 10, new object[] { new[] { 35 }}),
        new LocalQuestTemplate(LocalQuests.BuyFerArmor, QuestType.PurchaseQuest, NpcType.ChangeLeader, HeroType.Fer, 5, 10, new object[] { new[] { 149, 276, 277 }}),
        new LocalQuestTemplate(LocalQuests.BuyAndhArmor, QuestType.PurchaseQuest, NpcType.ChangeLeader, HeroType.Andh, 5, 10, new object[] { new[] { 150, 294, 295 }}),
        new LocalQuestTemplate(LocalQuests.BuyGurArmor, QuestType.PurchaseQuest, NpcType.ChangeLeader, HeroType.Gur, 5, 10, new object[] { new[] { 151, 322, 323 }}),
        new LocalQuestTemplate(LocalQuests.BuyRingRing, QuestType.PurchaseQuest, NpcType.ChangeLeader, HeroType.RingHero, 1, 11, new object[] { new[] { 134 }}),
        new LocalQuestTemplate(LocalQuests.BuyRingSeconds, QuestType.PurchaseQuest, NpcType.Tavern, HeroType.RingHero, 3, 12, new object[] { new[] { 129 }}),
        new LocalQuestTemplate(LocalQuests.BuyRingExp, QuestType.PurchaseQuest, NpcType.WeaponTrader, HeroType.RingHero, 5, 13, new object[] { new[] { 139 }}),
        new LocalQuestTemplate(LocalQuests.UpgradeRingWeapon, QuestType.PurchaseQuest, NpcType.WeaponUpgrade, HeroType.RingHero, 7, 14, new object[] { new[] { 4 }}),
        new LocalQuestTemplate(LocalQuests.UpgradeFerWeapon, QuestType.UpgradeItem, NpcType.WeaponTrader, HeroType.Fer, 10),
        new LocalQuestTemplate(LocalQuests.UpgradeAndhWeapon, QuestType.UpgradeItem, NpcType.WeaponTrader, HeroType.Andh, 10),
        new LocalQuestTemplate(LocalQuests.UpgradeGurWeapon, QuestType.UpgradeItem, NpcType.WeaponTrader, HeroType.Gur, 10),
        new LocalQuestTemplate(LocalQuests.UpgradeFer, QuestType.UpgradeSkill, NpcType.ChangeLeader, HeroType.Fer, 8),
        new LocalQuestTemplate(LocalQuests.UpgradeAndh, QuestType.UpgradeSkill, NpcType.ChangeLeader, HeroType.Andh, 8),
        new LocalQuestTemplate(LocalQuests.UpgradeGur, QuestType.UpgradeSkill, NpcType.ChangeLeader, HeroType.Gur, 8),
    };

    /// <summary>
    ///     Список доступных местных заданий
    /// </summary>
    public static IEnumerable<LocalQuestTemplate> Available
    {
        // Evaluated lazily: the two levels are read when enumeration starts, and each new
        // enumeration rereads them and the status mask. Rewarded quests never appear.
        get
        {
            int curHeroLevel = AccountState.CurrentHeroLevel;
            int maxCharLevel = AccountState.MaxCharacterLevel;
            foreach (LocalQuestTemplate t in templates)
            {
                if (IsRewarded((byte) t.id))
                {
                    continue;
                }
                var isAccepted = IsAccepted((byte) t.id);
                // A quest shows when the level is at least requiredLevel and either the quest is
                // already accepted or the level is still below maxLevel. Any-hero quests test the
                // highest character level; hero quests test the current hero's type and level.
                // Example: requiredLevel 6 and maxLevel 12 show at levels 6 to 11, and at 12 or
                // more only if accepted.
                if (t.hero == HeroType.Any && t.requiredLevel <= maxCharLevel && (isAccepted || t.maxLevel > maxCharLevel)
                    || t.hero == AccountState.CurrentHero.Type && t.requiredLevel <= curHeroLevel && (isAccepted || t.maxLevel > curHeroLevel))
                {
                    yield return t;
                }
            }
        }         
    }

    /// <summary>
    /// The status mask holds three bands of flags 21 bits apart: accepted at bit id, completed at
    /// id + 21 and rewarded at id + 42. For id 3 these are bits 3, 24 and 45.
    /// </summary>
    public static bool IsAccepted(byte id)
    {
        return CustomMask.BitIsSet(AccountState.UserInfo.LocalQuestStatus, id);
    }

    public static bool IsCompleted(byte id)
    {
        return CustomMask.BitIsSet(AccountState.UserInfo.LocalQuestStatus, id + 21);
    }

    public static bool IsRewarded(byte id)
    {
        return CustomMask.BitIsSet(AccountState.UserInfo.LocalQuestStatus, id + 21 + 21);
    }

    #region network operations

    /// <summary>
    /// Failure path shared by Accept, Refuse and Reward. It hides the alert, logs the code, and
    /// runs and clears the failure callback; the success callback stays stored until the next
    /// request replaces it.
    /// </summary>
    private static void OnChangeLocalQuestFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Complete local quest failed {0}.", returnCode.ToString());

        if (lastHandlerFail != null)
        {
            lastHandlerFail();
            lastHandlerFail = null;
        }
    }

    /// <summary>
    /// Success path shared by Accept, Refuse and Reward. Quest data is refreshed before the
    /// callback runs, so the callback sees the new status.
    /// </summary>
    private static void OnLocalQuestChange(ChangeLocalQuestResponse response)
    {
        Log.i("[LocalQuestsBase] OnLocalQuestChange ");

        AlertManager.HideAlert();
        AccountState.UserInfo.LocalQuestStatus = response.LocalQuests;

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "New local quest status {0}.", AccountState.UserInfo.LocalQuestStatus.ToString());

        AccountState.UpdateLocalQuests();

        if (lastHandler != null)
        {
            lastHandler();
            lastHandler = null;
        }
    }

    /// <summary>
    /// Success path for Complete. It deserializes the returned items, stores the new mask and
    /// grants the items, then runs the callback; UpdateLocalQuests is called only after the
    /// callback.
    /// </summary>
    private static void OnLocalQuestComplete(ChangeLocalQuestResponse response)
    {
        Log.i("[LocalQuestsBase] OnLocalQuestComplete ");

        List<InvGameItem> generatedItems = ItemResponseData.DeserializeToGameItems(response.Items);
        AccountState.UserInfo.LocalQuestStatus = response.LocalQuests;

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "New local quest status {0}.", AccountState.UserInfo.LocalQuestStatus.ToString());

        AccountState.AddGeneratedItems(generatedItems, ExperienceType.None);

        AlertManager.HideAlert();

        if (lastHandler != null)
        {
            lastHandler();
            lastHandler = null;
        }

        AccountState.UpdateLocalQuests();
    }

    /// <summary>
    /// Accept, Refuse and Reward differ only in the action byte they send. The id is the same byte
    /// that the status queries use.
    /// </summary>
    public static void Accept(byte id, System.Action handler = null)
    {
        Log.i("[LocalQuestsBase] Accept {0} ", id);
        AlertManager.ShowLoadingAlert();
        lastHandler = handler;
        Operations.ChangeLocalQuestOp.SendRequest(OnLocalQuestChange, new ChangeLocalQuestRequest(id, (byte) LocalQuestResult.Accept), OnChangeLocalQuestFail);
    }

    /// <summary>
    /// Complete takes a required failure callback and uses its own reply handlers, which add the
    /// returned items to the account.
    /// </summary>
    public static void Complete(byte id, System.Action handler, System.Action handlerFail)
    {
        Log.i("[LocalQuestsBase] Complete {0} ", id);
        AlertManager.ShowLoadingAlert();
        lastHandler = handler;
        lastHandlerFail = handlerFail;
        Operations.ChangeLocalQuestOp.SendRequest(OnLocalQuestComplete, new ChangeLocalQuestRequest(id, (byte) LocalQuestResult.Complete),
            OnCompeteLocalQuestFail);
    }

    /// <summary>
    /// Logs the code under its CustomErrorCode name, shows an alert with the raw number, then runs
    /// the failure callback.
    /// </summary>
    private static void OnCompeteLocalQuestFail(short returnCode)
    {
        Log.i("[LocalQuestsBase] OnCompeteLocalQuestFail {0} ", (CustomErrorCode) returnCode);

        AlertManager.ShowAlert("Fail", "Failed to complete quest, code: " + returnCode + " ");

        if (lastHandlerFail != null)
        {
            lastHandlerFail();
        }
    }

    public static void Refuse(byte id, System.Action handler = null)
    {
        Log.i("[LocalQuestsBase] Refuse {0} ", id);
        AlertManager.ShowLoadingAlert();
        lastHandler = handler;
        Operations.ChangeLocalQuestOp.SendRequest(OnLocalQuestChange, new ChangeLocalQuestRequest(id, (byte) LocalQuestResult.Refuse), OnChangeLocalQuestFail);
    }

    /// <summary>
    /// Reward uses the generic success handler, so unlike Complete it adds no items locally; only
    /// the returned status mask is applied.
    /// </summary>
    public static void Reward(byte id, System.Action handler = null)
    {
        Log.i("[LocalQuestsBase] Reward {0} ", id);
        AlertManager.ShowLoadingAlert();
        lastHandler = handler;
        Operations.ChangeLocalQuestOp.SendRequest(OnLocalQuestChange, new ChangeLocalQuestRequest(id, (byte) LocalQuestResult.RewardPickUp), OnChangeLocalQuestFail);
    }

    #endregion
}
