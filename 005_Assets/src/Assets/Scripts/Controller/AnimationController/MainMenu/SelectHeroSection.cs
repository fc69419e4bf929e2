using Common.Helpers;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Logger;
using UnityEngine;

/// <summary>
/// MainMenu section where the leader is chosen: the player picks a hero (UIHeroBlock), sees its
/// details or what unlocking it takes, and confirms (ChangeHero), unlocks (UnlockHero) or cancels.
/// </summary>
public class SelectHeroSection : MonoBehaviour
{
    public ChooseHeroMenu menu;
    public UIHeroDetails heroDetails;
    public UIHeroUnlockDetails unlockDetails;
    public GameObject cancelButton;
    public GameObject confirmButton;
    public GameObject unlockButton;
    public UIHeroBlock[] heroBlocks;

    private HeroType currentType = HeroType.Any;

    public HeroType CurrentType { get { return currentType; } }

    ChooseHeroMenu Menu
    {
        get { return menu != null ? menu : (menu = FindObjectOfType<ChooseHeroMenu>()); }
    }

    public void ShowCancelButton(bool show)
    {
        if (cancelButton != null) cancelButton.SetActive(show);
    }

    /// <summary>Selects the current leader (or the first hero) and shows it.</summary>
    public void UpdateSelection()
    {
        var type = AccountState.CurrentHero != null ? AccountState.CurrentHero.Type : HeroHelper.DefaultActive;
        SelectType(type);
    }

    public void OnPickHero(HeroType type)
    {
        SelectType(type);
        Menu.OnPickHero(type);
    }

    private void SelectType(HeroType type)
    {
        currentType = type;
        bool locked = AccountState.HeroIsLocked(type);
        if (heroBlocks != null)
        {
            foreach (var block in heroBlocks)
            {
                if (block != null && block.selection != null) block.selection.SetActive(block.type == type);
            }
        }
        if (heroDetails != null) heroDetails.UpdateValues(type, null);
        if (unlockDetails != null)
        {
            unlockDetails.gameObject.SetActive(locked);
            unlockDetails.UpdateValues(type);
        }
        if (confirmButton != null) confirmButton.SetActive(!locked);
        if (unlockButton != null) unlockButton.SetActive(locked);
    }

    public void UpdateItemsLevel()
    {
        if (heroBlocks == null) return;
        foreach (var block in heroBlocks)
        {
            if (block != null) block.UpdateLevel();
        }
    }

    public void UpdateHeroBlock()
    {
        if (heroBlocks == null) return;
        foreach (var block in heroBlocks)
        {
            if (block != null) block.UpdateShowLock();
        }
    }

    /// <summary>Leaves the choice when a leader was chosen before; false when there is nothing to go back to.</summary>
    public bool CancelSelection()
    {
        if (!AccountState.LocalSettings.HeroTypeChosen)
        {
            return false;
        }
        Menu.OnHeroSelectionCancel(currentType);
        return true;
    }

    void OnCancelClick()
    {
        CancelSelection();
    }

    /// <summary>Makes the picked hero the leader.</summary>
    void OnConfirmClick()
    {
        if (currentType == HeroType.Any || AccountState.HeroIsLocked(currentType))
        {
            OnUnlockClick();
            return;
        }
        Log.i("[SelectHeroSection] Confirm {0}", currentType);
        ChooseHeroMenu.OnHeroSelectionConfirm(currentType, changed =>
        {
            if (changed) Menu.OnHeroSelectionComplete(true);
        });
    }

    /// <summary>Unlocks the picked hero: for free when HeroHelper allows it, otherwise through the starter pack.</summary>
    void OnUnlockClick()
    {
        if (!AccountState.HeroIsLocked(currentType))
        {
            return;
        }
        if (HeroHelper.CanBeUnlockedForFree(currentType, AccountState.MinDefaultHeroesLevel))
        {
            AlertManager.ShowLoadingAlert(null, 30);
            CustomNetwork.Operations.UnlockHeroOp.SendRequest(OnUnlockHero, new UnlockHeroRequest((byte)currentType), OnUnlockHeroFail);
        }
        else
        {
            PopUpController.OpenPopUp(Popups.StarterPack, true);
        }
    }

    void OnUnlockHero(UnlockHeroResponse response)
    {
        AlertManager.HideLoadingAlert();
        AccountState.UpdateReceivedHeroes(response.Heroes, response.Inventory);
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0}.", currentType);
        UpdateHeroBlock();
        SelectType(currentType);
    }

    void OnUnlockHeroFail(short returnCode)
    {
        AlertManager.HideLoadingAlert();
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);
    }
}
