/*
 * Keeps the game's promotion offers in static state: a pool of generated one-time and daily
 * promotion states, a list of free gifts built from quests, sets of bought one-time types and
 * switched-off daily types, and the store products used for prices. GeneratePromotions is the main
 * entry point: it expires or replaces due states, adds eligible one-time offers, tops up one daily
 * pack for each of the gold, crystal and potion categories, rebuilds gifts and persists the pool.
 * UI code reads UIPack objects built from states and gifts, while purchases and status changes go
 * through BuyPromotion and ChangeActivePromotionStatus. SavePromotion writes the pool to
 * LocalSettings as comma-joined serialized states, and LoadPromotion restores it only when the
 * pool is empty.
 */
using Common;
using Common.Helpers;
using Common.Types;
using Epic.Data.Common;
using Epic.Data.Common.QuestModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Obravel.Common;
using Obravel.Extentions.Unity3d;
using Obravel.Logger;

public class PromotionManager
{

	/// <summary>
	/// Types of one-time promotions already bought; GenerateOneTimePromotion skips them and
	/// LoadPromotion drops them.
	/// </summary>
	public static HashSet<ResourcesShopItemType> oneTimePromoBought = new HashSet<ResourcesShopItemType>();
	/// <summary>
	/// Daily types that may not be offered; GetRandomDailyPromotion leaves them out of its random
	/// pick.
	/// </summary>
	public static HashSet<ResourcesShopItemType> dailyPromoOff = new HashSet<ResourcesShopItemType>();
	/// <summary>
	/// AddNewPromotion skips types already present, so generation adds at most one state per type.
	/// </summary>
	private static List<PromotionState> generatedPromotionPool = new List<PromotionState>();
	/// <summary>
	/// Rebuilt from quests on each generation and never written by SavePromotion.
	/// </summary>
	private static List<FreeGiftData> giftPromotions = new List<FreeGiftData>();
	/// <summary>
	/// Stays null until SetPromotions is called; lookups then log a warning and find nothing.
	/// </summary>
	private static List<IAPProductInfo> _promotionsProducts = null;

	/// <summary>
	/// Linear search that returns the first product with a matching type, or null when none
	/// matches.
	/// </summary>
	public static IAPProductInfo GetProduct(ResourcesShopItemType type)
	{
		if(_promotionsProducts != null)
		{
			foreach(IAPProductInfo t in _promotionsProducts)
			{
				if (t.ItemType == type)
					return t;
			}
		}
		else{
			Log.w("No promotion init");
		}

		return null;
	}
	
	public static void SetPromotions(List<IAPProductInfo> promotionsProducts)
	{
		_promotionsProducts = promotionsProducts;
	}

	public static string GetPromotionFullPrice(ResourcesShopItemType type, string defaultPrice = "0.99 $")
	{
		string s = defaultPrice;
		var product = GetProduct(type);
		if(product != null)
		{
			s = product.PriceText;			
		}
		else{
			Log.w("[PromotionManager] GetPromotionFullPrice {0} not", type);
		}

		return s;
	}

	/// <summary>
	/// Returns 0 when the product is missing, logging an error rather than the warning used for the
	/// price text.
	/// </summary>
	public static float GetPromotionPrice(PromotionData data)
	{
		float p = 0f;	
		var product = GetProduct(data.Type);		
		
		if(product != null)
		{
			p = product.priceFloat;
		}
		else{
			Log.e("[PromotionManager] GetPromotionPrice {0} not", data.Type);
		}
		
		return p;
	}

    #region generate

	/// <summary>
	/// Each OneTime entry must match the platform, not be bought and fit the current hero;
	/// AddNewPromotion then ignores types already in the pool.
	/// </summary>
	private static void GenerateOneTimePromotion() {
		foreach (PromotionData data in Common.Helpers.ResourcesHelper.GetAllPromotions()) {
			if(data.PromotionType != PromotionType.OneTime){
				continue;
			}
			if (!AcceptPlatform(data.DevicePlatform)) {
				continue;
			}
			PromotionState state = new PromotionState(data.Type, data.Duration);
			if (OneTimePromoWasBought(state)) {
				continue;
			}
			if (NotAcceptHero(state)) {
				continue;
			}
			AddNewPromotion(state);
		}
	}

	private static bool OneTimePromoWasBought(PromotionState state) {
		return oneTimePromoBought.Contains(state.Type);
	}

	private static bool IsPromotionUnavailable(ResourcesShopItemType type) {
		return oneTimePromoBought.Contains(type) || dailyPromoOff.Contains(type);
	}

	/// <summary>
	/// Returns true with no current hero, so no one-time offer is generated then, and
	/// UpdatePromotions removes expired one-time states instead of regenerating them.
	/// </summary>
	private static bool NotAcceptHero(PromotionState state) {
		if (AccountState.CurrentHero == null) {
			return true;
		}
		return !Common.Helpers.ResourcesHelper.GetPromotion(state.Type).CanUseForHero(AccountState.CurrentHero.Type, AccountState.CurrentHeroLevel, AccountState.MaxCharacterLevel);
	}

	/// <summary>
	/// A category that already has a daily state in the pool gets no new one, so repeated
	/// generation does not pile up daily offers.
	/// </summary>
	private static void GenerateDailyPromotions() {
		bool generateGold = true;
		bool generateCrystal = true;
		bool generatePotion = true;
		foreach (PromotionState state in generatedPromotionPool) {
			if (state.IsDailyPromotion) {
				if (state.Type.IsGoldPromoPack())
					generateGold = false;

				if (state.Type.IsCrystalPromoPack())
					generateCrystal = false;

				if (state.Type.IsPotionPromoPack())
					generatePotion = false;
			}
		}

		if (generateGold)
			AddNewDailyPromotion(DailyPackType.Gold);

		if (generateCrystal)
			AddNewDailyPromotion(DailyPackType.Crystal);

		if (generatePotion)
			AddNewDailyPromotion(DailyPackType.Potion);
	}

	/// <summary>
	/// Candidates are Daily entries that are not switched off and match the platform, narrowed to
	/// the requested category; Random.Range with int bounds excludes the maximum, so with 3
	/// candidates it picks index 0, 1 or 2. Returns null when nothing fits, including for None.
	/// </summary>
	private static PromotionState GetRandomDailyPromotion(DailyPackType packType)
	{
		List<PromotionState> pool = new List<PromotionState> ();
		foreach (PromotionData data in Common.Helpers.ResourcesHelper.GetAllPromotions()) {
			if(data.PromotionType != PromotionType.Daily){
				continue;
			}
			if(dailyPromoOff.Contains(data.Type)){//skip not allowed daily
				continue;
			}
			if (!AcceptPlatform(data.DevicePlatform)) {
				continue;
			}
			pool.Add(new PromotionState(data.Type, data.Duration));
		}
		
		List<PromotionState> fitPoolOnes = new List<PromotionState>();
		foreach (PromotionState o in pool)
		{
			if (!o.IsDailyPromotion)
				continue;

			if (packType == DailyPackType.Gold && o.Type.IsGoldPromoPack())
				fitPoolOnes.Add(o);
			else if (packType == DailyPackType.Crystal && o.Type.IsCrystalPromoPack())
				fitPoolOnes.Add(o);
			else if (packType == DailyPackType.Potion && o.Type.IsPotionPromoPack())
				fitPoolOnes.Add(o);
		}

		return fitPoolOnes.Count > 0 ? fitPoolOnes[UnityEngine.Random.Range(0, fitPoolOnes.Count)] : null;
	}

	/// <summary>
	/// Picks a different daily of the same category. The old type is put in dailyPromoOff only for
	/// the duration of the pick and removed afterwards only if Add reported it as newly added, so
	/// an exclusion that existed before is kept.
	/// </summary>
	private static PromotionState GetRandomDailyPromotion(PromotionState oldPromotionState)
	{
		DailyPackType packType = DailyPackType.None;

		if (oldPromotionState.Type.IsGoldPromoPack())
			packType = DailyPackType.Gold;
		else if (oldPromotionState.Type.IsCrystalPromoPack())
			packType = DailyPackType.Crystal;
		else if (oldPromotionState.Type.IsPotionPromoPack())
			packType = DailyPackType.Potion;

		// With the old type excluded it cannot be drawn, so the first pass returns either a
		// different state or null when the category has no other candidate.
		while(true)
		{
			bool excluded = dailyPromoOff.Add(oldPromotionState.Type);
			PromotionState state = GetRandomDailyPromotion(packType);
			if(excluded)
			{
				dailyPromoOff.Remove(oldPromotionState.Type);
			}
			if(state == null)
			{
				return null;
			}
			if(oldPromotionState.Type != state.Type)
			{
				return state;
			}
		}
	}

	/// <summary>
	/// Completed offline-bonus quests and every free-gift quest each become one FreeGiftData.
	/// </summary>
	private static void GenerateGiftPromotions() {
		giftPromotions.Clear ();

		List<OfflineQuestModel> offlineRewardQuests = AccountState.FindQuestsOfType<OfflineQuestModel>(QuestType.OffLineBonus);
		foreach(OfflineQuestModel quest in offlineRewardQuests)
		{
			if (!quest.IsCompleted) 
				continue;
			giftPromotions.Add(new FreeGiftData(quest.GetRewardItems(), quest.Id, quest.NotificationType, quest.TextId));
		}

		List<GiftQuestModel> giftQuestModel = AccountState.FindQuestsOfType<GiftQuestModel>(QuestType.FreeGift);
		foreach(GiftQuestModel quest in giftQuestModel)
		{
			giftPromotions.Add(new FreeGiftData(quest.GetRewardItems(), quest.Id, quest.Title, quest.Message));
		}
	}
    #endregion

    /// <summary>
    /// Expired states are handled before new ones are added, so a daily that just expired is
    /// already replaced when GenerateDailyPromotions checks its category.
    /// </summary>
    public static void GeneratePromotions(){
		UpdatePromotions();
		GenerateOneTimePromotion();
		GenerateDailyPromotions();
		GenerateGiftPromotions();
		SavePromotion();
	}

	/// <summary>
	/// Gifts come first, then active promotions in SortedPromotions order; the lists are read
	/// lazily on each enumeration.
	/// </summary>
	public static IEnumerable<UIPack> GetAllPacks()
	{		
		foreach(FreeGiftData data in giftPromotions){
			UIPack pack = CreatePack(data);
			if(pack != null){
				yield return pack;
			}
		}

		foreach (PromotionState state in SortedPromotions())
		{
			UIPack pack = CreatePack(state);
			if(pack != null){
				yield return pack;
			}
		}
	}

	public static UIPack GetGiftPack(){
		if(giftPromotions.Count > 0){
			FreeGiftData data = giftPromotions[0];
			return CreatePack(data);
		}
		return null;
	}
	
	/// <summary>
	/// Null when no promotion is active, because CreatePack returns null for a null state.
	/// </summary>
	public static UIPack GetMinTimePack(){
		PromotionState state = ActivePromoWithMinEndTime();
		return CreatePack(state);
	}

	public static UIPack GetPackFromState(PromotionState state)
	{
		return CreatePack(state);
	}

	/// <summary>
	/// The id is cast to the shop item type for matching; an id with no active state changes
	/// nothing.
	/// </summary>
	public static void ChangeActivePromotionStatus(long id, PromotionStatus newStatus){
		PromotionState state = null;
		foreach(PromotionState s in ActivePromotions()){
			if(s.Type == (ResourcesShopItemType)id){
				state = s;
				break;
			}
		}
		if(state != null){
			ChangeActivePromotionStatus(state, newStatus);
		}
	}

	private static void ChangeActivePromotionStatus(PromotionState state, PromotionStatus newStatus){
		state.ChangeState(newStatus);
		SavePromotion();
	}

	/// <summary>
	/// A bought one-time type is remembered so it is not generated again. A bought daily is first
	/// replaced by another of its category, whose type differs and so passes HasPromo, then
	/// removed.
	/// </summary>
	public static void BuyPromotion(ResourcesShopItemType type) {
		for (int i = 0; i < generatedPromotionPool.Count; ++i) {
			PromotionState state = generatedPromotionPool[i];
			if (state.Type == type) {
				if (state.IsOneTimePromotion) {
					oneTimePromoBought.Add(state.Type);
					generatedPromotionPool.Remove(state);
					break;
				}
				else if(state.IsDailyPromotion){
					AddNewDailyPromotion(state);
					generatedPromotionPool.Remove(state);
					break;
				}
			}
		}

		SavePromotion();
	}

	/// <summary>
	/// Removes only the first matching gift; breaking right after Remove keeps the foreach from
	/// continuing over a changed list. The change is not saved.
	/// </summary>
	public static void GetGift(long id){
		foreach(FreeGiftData data in giftPromotions){
			if(id == data.freeGiftQuestId){
				giftPromotions.Remove(data);
				break;
			}
		}
	}

	public static FreeGiftData GetGiftData(long id){
		foreach(FreeGiftData data in giftPromotions){
			if(id == data.freeGiftQuestId){
				return data;
			}
		}
		return null;
	}

	public static bool IsFreeGiftAvailable()
	{
		return giftPromotions.Count > 0;
	}

	public static bool IsPromotionAvailable()
	{
		return ActivePromotions().Any();
	}

	/// <summary>
	/// Removals are collected and applied after the loop so the index walk sees every state. An
	/// expired one-time state that fits the hero but cannot regenerate stays in the pool.
	/// </summary>
	public static void UpdatePromotions()
	{
		List<PromotionState> toRemove = new List<PromotionState>();

		for(int i = 0; i < generatedPromotionPool.Count; ++i)
		{
			PromotionState state = generatedPromotionPool[i];
			if(CustomDate.Now > state.EndPromotionTime)
			{
                if(state.IsOneTimePromotion)
                {
                    if(NotAcceptHero(state))
                    {
                        toRemove.Add(state);
                    }
                    else
                    {
                        RegeneratePromotion(state);
                    }
                }
                else if(state.IsDailyPromotion)
                {
                    // The replacement is appended to the pool while the loop runs and is visited
                    // by it later.
                    AddNewDailyPromotion(state);
                    toRemove.Add(state);
                }
			}
		}

		foreach(PromotionState state in toRemove){
			generatedPromotionPool.Remove(state);
		}

		SavePromotion();
	}

	/// <summary>
	/// Ignores null and states that cannot regenerate; otherwise resets the state and marks it
	/// Regenerated, which also saves.
	/// </summary>
	private static void RegeneratePromotion(PromotionState state)
	{
		if (state == null)
			return;

		if (!state.CanRegenerate)
			return;

		state.Regenerate();
		ChangeActivePromotionStatus(state, PromotionStatus.Regenerated);
	}

	/// <summary>
	/// Title, description, price and items come from the static promotion data for the type, not
	/// from the store product; the new flag is set only while the status is New.
	/// </summary>
	private static UIPack CreatePack(PromotionState state)
	{
		if (state == null)
			return null;

		List<InvGameItem> items = GetItemsFromPromotionState (state);
		PromotionData promo = ResourcesHelper.GetPromotion(state.Type);
		return new UIPack((byte)state.Type, items, state.Status == PromotionStatus.New, false, promo.Price, state.EndPromotionTime, -1, promo.Title, promo.Description);
	}

	/// <summary>
	/// Gift packs use the quest id and carry zero price and end time.
	/// </summary>
	private static UIPack CreatePack(FreeGiftData data)
	{
		if (data == null)
			return null;

		return new UIPack(data.freeGiftQuestId, data.gameItems, false, true, 0, 0, data.textId, data.Title, data.description);
	}

	private static void AddNewPromotions(IEnumerable<PromotionState> states)
	{
		foreach (PromotionState state in states)
		{
			AddNewPromotion(state);
		}
	}

	private static void AddNewDailyPromotion(DailyPackType packType)
	{
		PromotionState state = GetRandomDailyPromotion(packType);
		AddNewPromotion(state);
	}

	/// <summary>
	/// The replacement is regenerated, if it may be, before joining the pool; a null replacement
	/// passes through both calls without effect.
	/// </summary>
	private static void AddNewDailyPromotion(PromotionState oldPromotion)
	{
		PromotionState state = GetRandomDailyPromotion(oldPromotion);
		RegeneratePromotion(state);
		AddNewPromotion(state);
	}

	/// <summary>
	/// For a one-time offer that is neither bought nor switched off, this also requests the
	/// active-promotions screen and sets its start pack, so the last such offer added is the one
	/// shown.
	/// </summary>
	private static void AddNewPromotion(PromotionState state)
	{
		if (state == null) {
			return;
		}
		if (HasPromo(state.Type)) {
			return;
		}

		generatedPromotionPool.Add(state);
		
		if (state.IsOneTimePromotion && !IsPromotionUnavailable(state.Type)) {
			AccountState.NeedShowActivePromotions = true;
			UIActivePromotions.packForStart = GetPackFromState(state);		
		}
	}

	private static bool HasPromo(ResourcesShopItemType type){
		foreach(PromotionState p in generatedPromotionPool){
			if(type == p.Type){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// None allows every platform; any value not listed is rejected.
	/// </summary>
	private static bool AcceptPlatform(DevicePlatformType platform) {
		if (platform == DevicePlatformType.None) {
			return true;
		}
		else if (platform == DevicePlatformType.Android) {
			return Application.platform == RuntimePlatform.Android;
		}
		else if (platform == DevicePlatformType.Ios) {
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}
		else if (platform == DevicePlatformType.WP8) {
			return Application.platform == RuntimePlatform.WP8Player;
		}

		return false;
	}

	private static IEnumerable<PromotionState> ActivePromotions()
	{
		foreach (PromotionState promo in generatedPromotionPool)
		{
			if (promo.IsActive)
				yield return promo;
		}
	}

	/// <summary>
	/// Ties keep the earlier state in the pool, and the result is null when nothing is active.
	/// </summary>
	public static PromotionState ActivePromoWithMinEndTime()
	{
		PromotionState state = null;
		int minTime = Int32.MaxValue;
		foreach (PromotionState promo in ActivePromotions())
		{
			if (promo.EndPromotionTime < minTime){
				minTime = promo.EndPromotionTime;
				state = promo;
			}
		}
		return state;
	}

	/// <summary>
	/// One-time states come first, sorted by ascending end time, followed by daily states in pool
	/// order.
	/// </summary>
	private static IEnumerable<PromotionState> SortedPromotions()
	{
		List<PromotionState> oneTimePromotions = new List<PromotionState>();
		List<PromotionState> dailyPromotions = new List<PromotionState>();

		foreach (PromotionState promo in ActivePromotions())
		{
			if (promo.IsOneTimePromotion)
				oneTimePromotions.Add(promo);
			else
				dailyPromotions.Add(promo);
		}

		oneTimePromotions.Sort((state1, state2) =>
		                          {
									if (state1.EndPromotionTime == state2.EndPromotionTime)	
										return 0;							
		                              return state1.EndPromotionTime - state2.EndPromotionTime;
		                          });

		List<PromotionState> result = new List<PromotionState>(oneTimePromotions.Count + dailyPromotions.Count);
		result.AddRange(oneTimePromotions);
		result.AddRange(dailyPromotions);
		return result;
	}

    private static List<InvGameItem> GetItemsFromPromotionState(PromotionState state)
    {
        List<InvGameItem> result =  new List<InvGameItem>();
        
        PromotionData promo = ResourcesHelper.GetPromotion(state.Type);
        foreach (BaseItemIdLevel id in promo.ItemIds)
        {
            result.Add(InvGameItem.Create(id.BaseItemId, id.Level));
        }
        return result;
    }

	/// <summary>
	/// The bought and switched-off sets and the saved settings string are left unchanged.
	/// </summary>
	public static void ClearAllPromotions()
	{
		generatedPromotionPool.Clear();
		giftPromotions.Clear();
	}

	/// <summary>
	/// Every state is followed by a comma, so two states give "A,B,"; LoadPromotion reads fields in
	/// groups of four, so each serialized state is expected to hold four comma-separated values.
	/// </summary>
	static void SavePromotion()
	{
		StringBuilder sb = new StringBuilder();
		foreach(PromotionState p in generatedPromotionPool)
		{
			sb.AppendFormat ("{0},", p.Serialize ());
		}

		AccountState.LocalSettings.ActivePromotions = sb.ToString ();
	}

	public static void LoadPromotion()
	{
		// A non-empty pool means generation or an earlier load already ran, and loading again
		// would add states a second time.
		if (generatedPromotionPool.Count > 0) {
            return;
        }

        // RemoveEmptyEntries drops the empty field after the trailing comma.
        string[] values = AccountState.LocalSettings.ActivePromotions.Split(new char[]{','},
            StringSplitOptions.RemoveEmptyEntries);
        // The bound keeps all four indexes in range; with 9 fields states start at 0 and 4, and
        // field 8 is ignored.
        for (int i = 0; i < values.Length - 3; i += 4) {
            PromotionState state = PromotionState.DeSerialize(values[i], values[i + 1], values[i + 2], values[i+3]);
			// Unavailable types are not restored, and a state of the same type loaded earlier in
			// this pass is removed from the pool.
			if(IsPromotionUnavailable(state.Type))
			{
				foreach(PromotionState s in generatedPromotionPool)
				{
					if(s.Type != state.Type)
					{
						continue;
					}
					generatedPromotionPool.Remove(s);
					break;
				}
			}
			else if(state.Type == ResourcesShopItemType.MagePackage && !AccountState.HeroIsLocked(HeroType.Mage))
			{
				// The Mage package is only restored while the Mage hero is still locked.
				continue;
			}
			else
			{
				generatedPromotionPool.Add(state);
			}
        }
		// Writes back the filtered pool so dropped states are also gone from the settings.
		SavePromotion ();
	}

	private enum DailyPackType {
		None,
		Gold,
		Crystal,
		Potion,
	}
}
