/*
 * Footer for the gem screens. It disables the button for whichever gem screen is already showing,
 * and the base Update refreshes the gem count label every frame. When switching directly between
 * GemShop and GemList the buttons use LoadOrReplaceScreen; otherwise they use LoadScreen.
 */
using UnityEngine;
using static NPC;

/// <summary>
/// Footer class for Gem Shop and Gem List screens.
/// </summary>
public class GemFooter : AbstractFooter
{
    public GameObject viewButton;
    public GameObject viewButtonDisabled;

    public override void OnScreenAppear(ScreenNames screen)
    {
        bool upgradeAllowed = FeaturesPermission.Allow(Common.Types.NpcType.WeaponUpgrade);

        // Without the weapon upgrade feature both buttons show as disabled; otherwise only the
        // current screen's button does, so on GemShop only buy is disabled.
        bool shopAllowed = upgradeAllowed && screen != ScreenNames.GemShop;
        bool listAllowed = upgradeAllowed && screen != ScreenNames.GemList;

        buyButton.SetActive(shopAllowed);
        buyButtonDisabled.SetActive(!shopAllowed);

        viewButton.SetActive(listAllowed);
        viewButtonDisabled.SetActive(!listAllowed);
    }

    protected override void UpdateFooterStats()
    {
        counterLevel.text = AccountState.GemsAmount.ToString();
    }

    /// <summary>
    /// Show Gem List button click callback.
    /// </summary>
    private void OnClickView()
    {
        if (ScreenController.CurrentScreen == ScreenNames.GemShop)
        {
            ScreenController.LoadOrReplaceScreen(ScreenNames.GemList);
        }
        else
        {
            ScreenController.LoadScreen(ScreenNames.GemList);
        }
    }

    /// <summary>
    /// Buy Gems button click callback.
    /// </summary>
    protected override void OnClickBuy()
    {
        if (ScreenController.CurrentScreen == ScreenNames.GemList)
        {
            ScreenController.LoadOrReplaceScreen(ScreenNames.GemShop);
        }
        else
        {
            ScreenController.LoadScreen(ScreenNames.GemShop);
        }
    }
}
