/*
 * Shows the gem slot on the craft screen, or opens the gem list. Assigning GemItem redraws the
 * labels, icon and empty-slot marker from the gem, or shows placeholder texts when it is null. The
 * button counts inventory gems compatible with CraftController.selectedItem. When there are none
 * it shows an alert, and otherwise it loads the CraftGemList screen for that item's hero type.
 * Both paths read CraftController.selectedItem, so it must be set before this screen is used.
 */
using UnityEngine;
using Common.Types;
using Common.Helpers;
using Common;

public class CraftGemController : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UISprite icon;
    public GameObject gemEmptySlot;
    public UILabel buttonLabel;
    public UILabel upgradeDescriptionLabel;

    InvGameItem gemItem;
    public InvGameItem GemItem
    {
        get { return gemItem; }
        // The setter redraws at once, so assigning null is how the slot returns to its empty
        // state.
        set
        {
            gemItem = value;
            UpdateData();
        }
    }

    public void UpdateData()
    {
        if (gemItem != null)
        {
            InvBaseItem baseItem = gemItem.baseItem;

            nameLabel.text = gemItem.name;
			gemItem.SetItemLabelColorByQualityType(nameLabel);

            descriptionLabel.text = GemListItem.Description(baseItem);
            buttonLabel.text = Language.Get("Screens:Craft.Gem.Button.GemPicked");

            CraftHelper.GemParams gem = CraftHelper.GetGemParams((BaseItemType) baseItem.id16);
            // The upgrade text depends on the gem's success rate: 80 selects the GemPicked text
            // and 100 or more selects GemSuccess100.
            string layout = gem.Params.SuccessRate < 100 ? "GemPicked" : "GemSuccess100";
            upgradeDescriptionLabel.text = Language.Get("Screens:Craft.Gem.UpgradeDescription." + layout);

            icon.atlas = baseItem.iconAtlas;
            icon.spriteName = baseItem.iconName;
			icon.MakePixelPerfect ();
        }
        else
        {
            nameLabel.text = Language.Get("Screens:Craft.Gem.NoGemTitle");
            descriptionLabel.text = Language.Get("Screens:Craft.Gem.NoGemDescription");
            buttonLabel.text = Language.Get("Screens:Craft.Gem.Button.NoGem");
            // The empty-slot text includes the selected item's maximum craft level.
            upgradeDescriptionLabel.text = Language.GetFormatted("Screens:Craft.Gem.UpgradeDescription.NoGem", CraftController.selectedItem.CraftMaxLevel);
        }

        // The icon and the empty-slot marker are exclusive, and exactly one of them is visible.
        icon.gameObject.SetActive(gemItem != null);
        gemEmptySlot.SetActive(gemItem == null);
    }

    void OnButtonClick()
    {
        if (NumberOfCompatibleGems() == 0)
        {
            string layout = "Screens:Craft.Gem.NoAvailableGems";

            AlertManager.ShowAlert(
            	Language.Get(layout + ".Title"),
                Language.GetFormatted(
                    layout + ".Message",
                    CraftController.selectedItem.baseItem.Type.GetElement().NameColored()
                )
            );

            return;
        }

        ScreenController.LoadScreen(NPC.ScreenNames.CraftGemList, CraftController.selectedItem.baseItem.Type, false);
    }

	/// <summary>
	/// Counts inventory items in the Gem slot whose type is Any or equals the selected item's base
	/// type. Other inventory items are not counted.
	/// </summary>
	int NumberOfCompatibleGems()
	{
		HeroType heroType = CraftController.selectedItem.baseItem.Type;
		int count = 0;
        foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.Items)
        {
            if (item.baseItem.slot == SlotType.Gem)
            {
                if (item.baseItem.Type == HeroType.Any || item.baseItem.Type == heroType)
				{
					++count;
				}
            }
        }

		return count;
	}
}
