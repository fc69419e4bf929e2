/*
 * Shows the revive offer after a lost fight. ShowResultWithDelay sets the title and message by
 * mode, then starts ShowResult, which pauses time, records the loss and either goes straight to
 * the defeat screen in raids or shows the looted items and a ten-second countdown. The offer ends
 * in one of three ways: a paid crystal revive, a completed rewarded video, or the countdown
 * expiring into DeclineRevive. The countdown is started and stopped by its string name, and the
 * video callbacks share the completeRewardedVideo flag.
 */
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using Common.Helpers;
using Common.Types;
using Obravel.Logger;
using UnityEngine;
using Common;

public class UIFightRevive : MonoBehaviour
{
	/// <summary>
	/// ChangeItem splits this into two fades of 0.475 seconds each.
	/// </summary>
	private float pauseTime = 0.95f;
	
	private const string BAG_SPRITE_NAME = "bag_03";
	private const string SILVER_BAG_SPRITE_NAME = "bag_silver";
	private const string BRONZE_BAG_SPRITE_NAME = "bag_bronze";
	public UILabel titleLabel;
	public UILabel messageLabel;
	public	UIDraggablePanel		panel;
	public	UIGrid					defeatItems;
	public	BoxCollider				reviveButtonCollider;
	public	UILabel					countDownLabel;
	public	GameObject				reviveBlock;
	[SerializeField] private GameObject _watchVideoButton;
	public	EmoticonsLabel  			reviveCost;
	
	public	UISlider				progressBar;
	public	GameObject				resItemPrefab;
	/// <summary>
	/// Paired by index with addedItems in ChangeItems, and only as many pairs as the shorter list
	/// are animated.
	/// </summary>
	private	List<InvGameItem>		resultItems;
	private	List<ResultItem>		addedItems;
	/// <summary>
	/// Holds every item created through BaseAddItem and is recreated on each ShowResult.
	/// </summary>
	private	List<ResultItem>		defaultItems;
	
	private	bool			needSendFinishLevel;
	private	FightResultInfo		_info;
	
	/// <summary>
	/// Reset by WatchVideo, set by the complete and click callbacks, and read when the video
	/// closes.
	/// </summary>
	private bool completeRewardedVideo;
	
	private struct TmpItem
	{
		public	string	spriteName;
		public	int		value;
		public	TmpItem(string s, int v)
		{
			spriteName	= s;
			value		= v;
		}
	}
	
	#region Controll methods
	
	#region Unity
	
	protected virtual void OnEnable()
	{
		// Escape stays disabled while the popup is enabled.
		InputManager.PopupAllowEscape = false;
	}
	
	#endregion
	
	#region Show result
	
	public void ShowResultWithDelay(FightResultInfo info)
	{
		_info	= info;
		switch(info.mode)
		{
		case FightResultInfo.Mode.ObeliskRestore:
			titleLabel.text		= Language.Get("Screens:FightResult.RestoreObeliskTitle");
			messageLabel.text	= Language.Get("Screens:FightResult.RestoreObeliskText");
			break;
		case FightResultInfo.Mode.TimeoutRevive:
			titleLabel.text		= Language.Get("Screens:FightResult.TimeoutReviveTitle");
			// The timeout text receives 30 as its format argument.
			messageLabel.text	= Language.GetFormatted("Screens:FightResult.TimeoutReviveText", 30f);
			break;
		// HeroRevive shares the default branch, so any unlisted mode gets the generic revive text.
		// InfiniteTower still matches its own label even though it comes after default.
		case FightResultInfo.Mode.HeroRevive:
		default:
			titleLabel.text		= Language.Get("Screens:FightResult.ReviveTitle");
			messageLabel.text	= Language.Get("Screens:FightResult.ReviveText");
			break;
		case FightResultInfo.Mode.InfiniteTower:
			titleLabel.text		= Language.Get("Screens:FightResult.InfiniteTowerTitle");
			messageLabel.text	= Language.Get("Screens:FightResult.InfiniteTowerReviveText");
			break;
		}
		// Started by name, so StopCoroutine("ShowResult") could stop it.
		StartCoroutine("ShowResult",info);
		
	}
	
	private IEnumerator ShowResult(FightResultInfo info)
	{
		Log.i("Show result");
		
		TimeScaleManager.Pause(false);
		
		AccountState.LastMissionFightResult	= FightResult.Lost;
		// Set to true for both single-player and dungeon runs.
		AccountState.singlePlayerFinished	= AccountState.isSinglePlayer || AccountState.isDungeon;
		
		defaultItems	= new List<ResultItem>();
		
		TimeScaleManager.Pause(true);
		gameObject.SetActive(true);
		
		reviveCost.text = InfoGameManager.current.LevelProgress.GetReviveCostCrystalInfo();

		// Raids never get a revive offer. The loss is logged and the defeat screen opens at once.
		if (AccountState.isRaid)
		{
			Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.Dead, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
			DeclineRevive();
		}
		else
		{
			reviveBlock.SetActive(true);
			if (IsWatchVideo())
			{
				_watchVideoButton.SetActive(true);
			}
			else
			{
				// With no video button, the revive button is centred on x = 0 and keeps its y and
				// z.
				reviveButtonCollider.transform.localPosition = new Vector3(0f, reviveButtonCollider.transform.localPosition.y, reviveButtonCollider.transform.localPosition.z);
				_watchVideoButton.SetActive(false);
			}
			AddReviveItems();
			StartCoroutine("CountdownRevive");
		}
		yield return null;
	}
	
	/// <summary>
	/// True only when all four conditions hold: the storage status has the Ad flag bit set,
	/// Chartboost has a rewarded video for the default location, at least one free revive remains,
	/// and the game is single player.
	/// </summary>
	private static bool IsWatchVideo()
	{
		bool ad = (ResourcesHelper.StorageItem.Status & ResourcesHelper.StorageItemStatus.Ad) == ResourcesHelper.StorageItemStatus.Ad;
		bool videoReady = Chartboost.hasRewardedVideo(CBLocation.Default);
		return  videoReady && ad && InfoGameManager.current.LevelProgress.HaveFreeRevive > 0 && AccountState.isSinglePlayer ;
	}

	/// <summary>
	/// Instantiates the prefab under the grid and links its contents to the panel so dragging an
	/// item scrolls the panel.
	/// </summary>
	private ResultItem BaseAddItem(UIDraggablePanel panel, UIGrid items, string spriteName)
	{
		ResultItem item				= NGUITools.AddChild(items.gameObject,resItemPrefab).GetComponent<ResultItem>();
		item.image.spriteName 		= spriteName;
		item.image.MakePixelPerfect();
		
		item.pContents.draggablePanel = panel;
		
		defaultItems.Add(item);
		return item;
	}
	
	private ResultItem	AddDefeatItem(string spriteName)
	{
		return BaseAddItem(panel, defeatItems, spriteName);
	}
	
	private void AddReviveItems()
	{
		var gm			= InfoGameManager.current;
		panel.ResetPosition();
		// One icon is added per looted bag, silver first. For example, 2 silver bags and 3 bags
		// give five icons.
		for(var i = 0; i < gm.LevelProgress.LootedSilverBags; i++)
			AddDefeatItem(SILVER_BAG_SPRITE_NAME);
		for(var i = 0; i < gm.LevelProgress.LootedBags; i++)
			AddDefeatItem(BAG_SPRITE_NAME);
		AddItemsWithSpritesAndAmountsFromGameManager(true);
		// The grid is repositioned before the second ResetPosition so the panel scrolls to the
		// laid-out start.
		defeatItems.Reposition();
		panel.ResetPosition();
	}
	
	private void AddItemsWithSpritesAndAmountsFromGameManager(bool defeat)
	{
		var lootedItems	= InfoGameManager.current.LevelProgress;
		var list		= new List<TmpItem>(); 
		// List order is display order. Looted and additional experience become two separate "xp"
		// entries.
		list.Add(new TmpItem("gold"		, lootedItems.LootedGold));
		list.Add(new TmpItem("crystals" , lootedItems.LootedCrystal));
		list.Add(new TmpItem("dr_tooth" , (int)lootedItems.LootedTeeth ));
		list.Add(new TmpItem("xp"       , (int)lootedItems.LootedExp ));
        list.Add(new TmpItem("xp"       , (int)lootedItems.AdditionExp));
		list.Add(new TmpItem("glory"    , (int)lootedItems.LootedReputation));
		list.Add(new TmpItem("score"    , (int)lootedItems.LootedScore));
		AddItemsWithSpritesAndAmounts(defeat, list);
	}
	
	void AddItemsWithSpritesAndAmounts(bool defeat, List<TmpItem> list)
	{
		for(var i = 0; i < list.Count; i++)
		{
			// Zero amounts are skipped. For example, gold 120 and crystals 0 show only a gold icon
			// labelled "120".
			if(list[i].value == 0)
				continue;
			ResultItem item		= AddDefeatItem(list[i].spriteName);
			item.image.MakePixelPerfect();
			item.labelBlock.SetActive(true);
			item.amount.text	= list[i].value.ToString();
		}
	}
	
	private IEnumerator ChangeItems()
	{
		if(resultItems != null)
		{
			for(var i = 0; i < Mathf.Min(resultItems.Count,addedItems.Count); i++)
			{
				EffectsManager.instance.PlaySFX("VictoryMenuItemSFX");
				// Each swap finishes before the next one starts, so items change one at a time.
				yield return StartCoroutine(ChangeItem(addedItems[i], resultItems[i]));
			}
		}
	}
	
	/// <summary>
	/// Fades alpha from 1 to 0.3, then swaps the image. If SetSpriteImage succeeds, the count is
	/// shown. Otherwise the base icon is used, with craft levels added for weapons and armor.
	/// </summary>
	private IEnumerator ChangeItem(ResultItem item, InvGameItem resultItem)
	{
		var time	= pauseTime/2;
		item.TweenA(1,0.3f,time);
		yield return new WaitForSeconds(time);
		
		if(ItemUISetter.SetSpriteImage(resultItem, item.image))
		{
			item.labelBlock.SetActive(true);
			item.amount.text	= resultItem.Count.ToString();
		}
		else
		{
			if(resultItem.baseItem.slot == SlotType.Weapon||
				resultItem.baseItem.slot	== SlotType.Armor)
			{
				item.SetCraftLevels(resultItem.CraftMaxLevel);
			}
			
			
			item.image.spriteName = resultItem.baseItem.iconName;
		}
		// The fade back to full alpha is not awaited.
		item.TweenA(0.3f,1,time);
	}
	
	
	
	#endregion
	
	private void CleanGrids()
	{
		resultItems		= null;
		addedItems		= null;
		AnimationHelper.ClearChildren(defeatItems.transform);
	}
	
	#region Actions
	
	
	private void ReviveParty()
	{
		EffectsManager.instance.StopSound();
		// The funds passed to the check hold only the local crystal count. ResourceShopClosed is
		// handed over as the callback for the failure path.
		if (AlertManager.CheckPrice(new Funds(0, InfoGameManager.current.LevelProgress.GetLocalCrystal(), 0), InfoGameManager.current.LevelProgress.RevivePrice, ResourceShopClosed))
		{
			// The collider is disabled before reviving so the button cannot be pressed again.
			reviveButtonCollider.enabled = false;
			InfoGameManager.current.ReviveParty(false);
			PopUpController.ClosePopUp(false);
			TimeScaleManager.Pause(false);
		}
		else
		{
			// On failure the countdown halts until ResourceShopClosed restarts it.
			StopCoroutine("CountdownRevive");
		}
	}

	private void Start()
	{
		// Handlers subscribed here are removed in OnDestroy, so the static events do not keep
		// calling a destroyed popup.
		Chartboost.didCompleteRewardedVideo	+= CompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo	+= CloseRewardedVideo;
		Chartboost.didClickRewardedVideo	+= ClickRewardedVideo;
		Chartboost.didDismissRewardedVideo	+= DismissRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo	+= FailToLoadRewardVideo;
	}

	private void OnDestroy()
	{
		Chartboost.didCompleteRewardedVideo	-= CompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo	-= CloseRewardedVideo;
		Chartboost.didClickRewardedVideo	-= ClickRewardedVideo;
		Chartboost.didDismissRewardedVideo	-= DismissRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo	-= FailToLoadRewardVideo;
	}

	private void CompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		Log.i("CompleteRewardedVideo {0} {1}", arg1.ToString(), arg2);
		// Any non-zero reward amount counts as a completed view.
		completeRewardedVideo = arg2 != 0;
	}

	private void CloseRewardedVideo(CBLocation obj)
	{
		Log.i("CloseRewardedVideo {0}", obj.ToString() );
		OnWatchVideo(completeRewardedVideo);
	}

	private void ClickRewardedVideo(CBLocation obj)
	{
		Log.i("ClickRewardedVideo {0}", obj.ToString());
		// A click also counts as finished, even without a completion callback.
		completeRewardedVideo = true;
	}

	private void DismissRewardedVideo(CBLocation obj)
	{
		Log.i("DismissRewardedVideo {0}", obj.ToString() );
	}


	private void WatchVideo()
	{
		// The flag is cleared before each showing, and the countdown is stopped so it cannot
		// decline the revive while the video plays.
		completeRewardedVideo = false;
		Log.i("WatchVideo");
		EffectsManager.instance.StopSound();
		StopCoroutine("CountdownRevive");

		Chartboost.showRewardedVideo(CBLocation.Default);
	}

	private void FailToLoadRewardVideo(CBLocation arg1, CBImpressionError arg2)
	{
		Log.i("FailToLoadRewardVideo {0} {1}", arg2, arg1);
	}

	private void OnWatchVideo(bool finished)
	{
		if (finished)
		{
			reviveButtonCollider.enabled = false;
			// Passes true, unlike the crystal revive in ReviveParty.
			InfoGameManager.current.ReviveParty(true);
			PopUpController.ClosePopUp(false);
			TimeScaleManager.Pause(false);
		}
		else
		{
			// An unfinished video restarts the countdown from the full ten seconds.
			StartCoroutine("CountdownRevive");
		}
	}

	private void DeclineRevive()
	{
		EffectsManager.instance.StopSound();
		EffectsManager.instance.FadeOutMusic(1f);
		EffectsManager.instance.PlaySFX("DefeatMenuSFX");
		TimeScaleManager.Pause(false);
		PopUpController.ClosePopUp(false);
		// Defeat is shown only after time resumes and the popup closes.
		UIManager.Instance.ShowFightDefeat(_info);
	}
	
	private void ResourceShopClosed()
	{
		// Unsubscribes itself, so each subscription runs this handler only once.
		ScreenController.closeCallback	-= ResourceShopClosed;
		// The cost text is refreshed, since the crystal balance may have changed while the shop
		// was open.
		reviveCost.text					=
			InfoGameManager.current.LevelProgress.GetReviveCostCrystalInfo();
		StartCoroutine("CountdownRevive");
	}
	
	public void FinishLevel()
	{
		PopUpController.ClosePopUp(true);
		// Closes the popup and ends the level as lost with "HomeScene" as the target.
		InfoGameManager.current.FinishLevel(FightResult.Lost, "HomeScene");
	}
	
	
	#endregion
	
	#endregion
	
	private IEnumerator CountdownRevive()
	{
		EffectsManager.instance.PlaySFX("ReviveFullSFX");
		// Uses real time so the countdown keeps running while the time scale is paused.
		var currentTime	= Time.realtimeSinceStartup;
		var endTime		= currentTime + 10f; 
		
		while(currentTime <= endTime)
		{
			// Hiding the revive block ends the countdown without declining.
			if(!reviveBlock.activeSelf)
			{
				yield break;
			}
			// Remaining time is rounded. For example, 9.6 seconds displays as 10 and 0.4 seconds
			// displays as 0.
			countDownLabel.text = ((int)(endTime - currentTime + 0.5f)).ToString();
			// The slider goes from 1 down to 0 over the ten seconds.
			progressBar.sliderValue	= (endTime - currentTime)/10f;
			yield return new WaitForEndOfFrame();
			// While a connection is needed and there is no Photon room, the end time moves forward
			// by each frame's duration, which freezes the countdown.
			if(InfoGameManager.current.ConnectionNeeded && PhotonNetwork.room == null)
			{
				endTime += Time.realtimeSinceStartup - currentTime;
			}
			currentTime = Time.realtimeSinceStartup;
		}
		// Reached only when time runs out, which declines the revive.
		DeclineRevive();
	}
}
