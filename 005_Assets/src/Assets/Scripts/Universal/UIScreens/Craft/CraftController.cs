/*
 * Runs the screen that upgrades one inventory item by spending a gem on it. Open takes the item
 * from its parameters and clears the gem choice. OnCraft checks the price and sends an extend
 * request with the item and gem uids. On a success response the item is upgraded locally, the gem
 * is removed and statistics are recorded. An accepted upgrade quest, if any, is completed before
 * the success animation runs; a failure response plays the failure animation. CraftAnimation, or
 * OnSkipClick, ends in FinishCraftAnimation, which shows the result alert and then clears the gem
 * so both panels refresh.
 */
using System.Collections;
using static CustomNetwork;
using static CustomNetwork;
using Obravel.Logger;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.SmartFoxHelpers;
using Common.Types;
using Epic.Data.Common.QuestModel;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class CraftController : UIScreen
{
    /// <summary>
    /// Static selection state shared by every step below; selectedGemItem stays null until a gem is
    /// picked, and OnGemUpdate must run after it changes so the panels match.
    /// </summary>
    public static InvGameItem selectedGemItem;
    public static InvGameItem selectedItem;
    
    public CraftItem currentLevelItem;
    public UILabel gemHeaderLabel;
    public CraftGemController gemController;

    public GameObject upgradeBlock;
    public EmoticonsLabel priceLabel;
    public UILabel craftUnavailableLavel;

    public ParticleSystem upgradeParticles;

    //Anim
    public Camera inventoryCamera;
    public Transform heroPosition;
    public UISprite fadePlane;
    public GameObject craftDollPrefab;

    /// <summary>
    /// Kept so OnSkipClick can end the animation with the same result after stopping the coroutine.
    /// </summary>
    bool craftSuccess;

    public override void Open(object[] param)
    {
        // The cast throws if param[0] is not an InvGameItem; the gem is reset so a reopened screen
        // never keeps an old choice.
        selectedItem = (InvGameItem)param[0];
        selectedGemItem = null;

        title = selectedItem.name;

		// This label is only visible at max level, since UpdateItem toggles it against the gem
		// controller.
		craftUnavailableLavel.text = Language.GetFormatted("Screens:Craft.MaxLevelReached", selectedItem.CraftMaxLevel);
		selectedItem.SetItemLabelColorByQualityType(craftUnavailableLavel);
			
        UpdateItem();
        OnGemUpdate();
    }

    public override void ScreenRestored()
    {
        base.ScreenRestored();

        OnGemUpdate();
    }

    public override void ScreenWillDisappear()
    {
        base.ScreenWillDisappear();
        upgradeParticles.Stop();
    }

    public void UpdateItem()
    {
        // Example: CraftLevel 3 of CraftMaxLevel 5 shows the gem controller, while 5 of 5 hides it
        // and shows the max-level label.
        bool availableToCraft = IsCraftAvailable();

        currentLevelItem.SetItem(selectedItem);

        gemController.gameObject.SetActive(availableToCraft);
        craftUnavailableLavel.gameObject.SetActive(!availableToCraft);

        if (!availableToCraft)
            gemHeaderLabel.text = Language.Get("Screens:Craft.Gem.Header.Unavailable");
        else
            gemHeaderLabel.text = Language.Get("Screens:Craft.Gem.Header");
    }

    public void OnGemUpdate()
    {
        gemController.GemItem = selectedGemItem;

        // The upgrade block needs both room to level up and a chosen gem, because the price is
        // derived from the gem.
        bool available = IsCraftAvailable() && selectedGemItem != null;

        upgradeBlock.SetActive(available);

        if (available)
            priceLabel.text = Language.GetFormatted("Screens:Craft.UpgradePrice", selectedItem.GetUpgradePrice(selectedGemItem).ToPriceStr());

        currentLevelItem.UpdateDescriptionWithGem(selectedGemItem);

        // The tutorial is told of every gem change, including a reset to null.
        if (CraftTutorialScript.IsActive)
            CraftTutorialScript.Instance.OnCraftGemSelected(selectedGemItem);
    }

	bool IsCraftAvailable()
	{
		return selectedItem.CraftLevel < selectedItem.CraftMaxLevel; 
	}

    void OnCraft()
    {
		// When CheckPrice returns false no request is sent and the screen stays as it was.
		if (!AlertManager.CheckPrice(selectedItem.GetUpgradePrice(selectedGemItem)))
			return;

        AlertManager.ShowLoadingAlert();
        Operations.ExtendItemOp.SendRequest(OnCraftItemHandler,
                                        new ExtendItemRequest(selectedItem.uid, selectedGemItem.uid),
                                        OnCraftItemFail);
    }
    
    void OnCraftItemHandler(ExtendItemResponse response)
    {
        Inventory inv = AccountState.CurrentHero.HeroInventory;
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Craft item {0}.", response.ToString());
        AlertManager.HideAlert();
        
        // The server has accepted the upgrade, so the gem's stat bonus, looked up by its base item
        // id, is now applied to the local item.
        CraftHelper.GemParams gem = CraftHelper.GetGemParams((BaseItemType) selectedGemItem.baseItemID);
        selectedItem.Craft(gem.Params.StatBonus);

        inv.ClearCache();

        // An equipped weapon or armor is pushed back to the hero unit so its look matches the new
        // stats; items in other slots are not.
        if (selectedItem.Equiped)
        {
            if (selectedItem.baseItem.slot == SlotType.Weapon)
                Hero.Unit.ChangeWeapon(selectedItem);
            else if (selectedItem.baseItem.slot == SlotType.Armor)
                Hero.Unit.ChangeArmor(selectedItem);
        }
        // Local upgrade counter, for example a stored 4 becomes 5.
        int upgrades = LocalData.IntForKey(LocalData.LocalDataKeys.Upgrades, 0);
        ++upgrades;
        LocalData.AddValueForKey(LocalData.LocalDataKeys.Upgrades, upgrades);

        inv.RemoveItem(selectedGemItem.uid);

		// The price is computed again here, after Craft and the gem's removal, using the still-set
		// selectedGemItem reference.
		var funds = selectedItem.GetUpgradePrice(selectedGemItem);
		Statistics.AddCraftEvent(selectedItem, funds);

		Statistics.AddFlurryFundsEvent("CraftItem", funds, 
		            "ItemId", selectedItem.baseItemID,
		            "GemId", selectedGemItem.baseItemID,
		            "ItemType", selectedItem.baseItem.slot, 
		            "ItemLevel", selectedItem.CraftLevel, 
		            "IsSuccess", true);

		if (CraftTutorialScript.IsActive)
			CraftTutorialScript.Instance.OnCraft();

        // Only the first accepted upgrade quest is completed. The return leaves the animation to
        // OnCompleteLocalQuest, while OnFailQuestLocal resets the screen with no animation or
        // result alert.
        foreach (var q in AccountState.FindQuestsOfType<UpgradeQuestModel>(QuestType.UpgradeItem))
        {
            if (q.IsAccepted)
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", q.Type);
                LocalQuestsBase.Complete(
                    q.LocalId,
                    OnCompleteLocalQuest,
                    OnFailQuestLocal
                );
                return;
            }
        }
        // Reached only when no upgrade quest is accepted.
        StartCoroutine("CraftAnimation", true);
    }

    void OnCraftItemFail(short returnCode)
    {
        AlertManager.HideAlert();
        // Return code 1 and ItemExtendFailed both drop the gem from the local inventory. Any other
        // code shows an error alert and keeps the gem. Every path plays the failure animation.
        if (returnCode == 1)
        {
            AccountState.CurrentHero.HeroInventory.RemoveItem(selectedGemItem.uid);
        }
        else if (returnCode == (short)Common.Operations.CustomErrorCode.ItemExtendFailed)
        {
            AccountState.CurrentHero.HeroInventory.RemoveItem(selectedGemItem.uid);
        }
        else
        {
            AlertManager.ShowAlert(
            	Language.Get("Errors:Craft.Error.Title"),
                Language.GetFormatted("Errors:Craft.Error.Message", returnCode)
            );
        }

		if (CraftTutorialScript.IsActive)
			CraftTutorialScript.Instance.OnCraft();

        StartCoroutine("CraftAnimation", false);
    }

    void OnFailQuestLocal()
    {
        if (CraftTutorialScript.IsActive)
            CraftTutorialScript.Instance.OnCraft();

        OnCraftFinishUpdateItems();
    }

    void OnCompleteLocalQuest()
    {
        StartCoroutine("CraftAnimation", true);
    }

    void OnCraftFinishUpdateItems()
    {
        // Clearing the gem hides the upgrade block once OnGemUpdate runs.
        selectedGemItem = null;
        UpdateItem();
		OnGemUpdate();
    }

    //// ANIM

    IEnumerator CraftAnimation(bool success)
    {
        craftSuccess = success;
        fadePlane.gameObject.SetActive(true);

        // The plane fades to fully opaque over 0.5 s, and the wait matches it so the doll appears
        // behind the faded plane.
        TweenAlpha.Begin(fadePlane.gameObject, 0.5f, 1);
        yield return new WaitForSeconds(0.5f);

        // The doll is parented to heroPosition, 0.15 units up.
        GameObject doll = Inventory.CreateDoll(
                craftDollPrefab,
                Vector3.zero + new Vector3(0, 0.15f, 0),
                heroPosition
        );

        // The cast throws if the doll's NPC component is not an NPCWeaponSmith.
        NPCWeaponSmith npc = (NPCWeaponSmith)doll.GetComponent<NPC>();
        npc.dialogPanelPosition.gameObject.SetActive(false);
        npc.collider.enabled = false;

        BaseUnitAnimationRunner aniRunner = npc.animationRunner;
        string aniName = success ? "craftSuccess" : "craftFailed";
        aniRunner.Play(aniName);

        npc.ActivateCraftObject(true);
        npc.sparkEffect.Play();

        if (success)
        {
            npc.shinekEffect.Play();
            npc.succesFX1.Play();
            npc.succesFX2.Play();
            npc.succesFX3.Play();
            yield return new WaitForSeconds(3.8f);
            npc.PlaySoundAction("FireworkSFX")();

            yield return new WaitForSeconds(0.6f);
            npc.PlaySoundAction("FireworkSFX")();

            // The waits add up to the clip length, for example a 6.0 s clip leaves 6.0 - 3.8 - 0.6
            // = 1.6 s.
            yield return new WaitForSeconds(aniRunner.AnimationDuration(aniName) - 3.8f - 0.6f);
        }
        else
        {
            npc.failFX2.Play();

            yield return new WaitForSeconds(2.4f);
            npc.failFX1.Play();

            yield return new WaitForSeconds(0.3f);
            npc.craftObject.SetActive(false);

            // Same sum for the failure clip, for example a 4.0 s clip leaves 4.0 - 2.4 - 0.3 = 1.3
            // s.
            yield return new WaitForSeconds(aniRunner.AnimationDuration(aniName) - 2.4f - 0.3f);
        }

        Destroy(doll);

        TweenAlpha.Begin(fadePlane.gameObject, 0.2f, 0);
        yield return new WaitForSeconds(0.2f);

        FinishCraftAnimation(success);
    }

    void FinishCraftAnimation(bool success)
    {
        // Also removes the doll when a skip stopped the coroutine before its Destroy call.
        AnimationHelper.ClearChildren(heroPosition);

        fadePlane.gameObject.SetActive(false);
        ShowCraftResults(success);
    }

    void OnSkipClick()
    {
        // The plane is only active during the animation, so a skip at any other time does nothing.
        if (!fadePlane.gameObject.activeSelf)
            return;

        // Stopping by name works because the coroutine was started by the same string name.
        StopCoroutine("CraftAnimation");
        FinishCraftAnimation(craftSuccess);
    }

    void ShowCraftResults(bool success)
    {
        if (success)
        {
            // The item name is wrapped in a colour tag, and the delegate given to the alert plays
            // the particles and sound.
            AlertManager.ShowAlert(
                Language.Get("Screens:Craft.Success.Title"),
                Language.GetFormatted(
                    "Screens:Craft.Success.Message",
                    "[fbbc47]" + selectedItem.name + "[-]",
                    selectedItem.CraftLevel
                ),
                delegate
                {
                    upgradeParticles.Play();
                    SoundEffects soundEffects = GetComponent<SoundEffects>();
                    // The SoundEffects component may be absent, and then no sound plays.
                    if (soundEffects != null)
                        soundEffects.PlaySFX("CraftSuccessSFX");

                }
            );
        }
        else
        {
            AlertManager.ShowAlert(
                Language.Get("Screens:Craft.Fail.Title"),
                Language.GetFormatted(
                    "Screens:Craft.Fail.Message",
                    "[fbbc47]" + selectedGemItem.name + "[-]",
                    "[fbbc47]" + selectedItem.name + "[-]",
                    selectedItem.CraftLevel
                )
            );
        }
        OnCraftFinishUpdateItems();
    }
}
