/*
 * Shows one gem type with its name, quality colour, description, icon and owned count. A count of
 * zero covers the icon and swaps in the disabled button. In view mode only the sell pair is used;
 * otherwise only the select pair is used. Selecting stores an owned item of this type for crafting
 * and goes back a screen. GameItem looks the item up in the current hero's inventory on every
 * read.
 */
using UnityEngine;
using Common.Helpers;
using Common.Types;
using Obravel.ByteParser;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Common;

public class GemListItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel elementLabel;
    public UILabel descriptionLabel;
    public UISprite icon;
    public GameObject iconCover;
    public UILabel quantityLabel;
    public GameObject selectButton;
    public GameObject sellButton;
    public GameObject selectButtonDisabled;
    public GameObject sellButtonDisabled;

    /// <summary>
    /// The base id of the shown gem, used for every inventory lookup.
    /// </summary>
    private int gemId16;

    private const float ELEMENT_X_GAP = 8f;

    public InvGameItem GameItem
    {
        get
        {
            return AccountState.CurrentHero.HeroInventory.GetAnyItemByBaseId(gemId16);
        }
    }

    public void SetData(InvBaseItem baseItem, bool isViewMode)
    {
        gemId16 = baseItem.id16;
        int count = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(gemId16);

        nameLabel.text = baseItem.Name;
        InvGameItem.SetItemLabelColorByQualityType(baseItem, nameLabel);

        elementLabel.gameObject.SetActive(false);

        descriptionLabel.text = Description(baseItem);

        icon.atlas = baseItem.iconAtlas;
        icon.spriteName = baseItem.iconName;
        icon.MakePixelPerfect();

        // The cover and the quantity "0" mark a gem type the hero does not own.
        iconCover.SetActive(count == 0);
        quantityLabel.text = count.ToString();

        // View mode offers selling; otherwise the row is a picker that offers selecting. In both
        // cases a zero count shows only the disabled variant.
        if (isViewMode)
        {
            selectButton.SetActive(false);
            selectButtonDisabled.SetActive(false);

            sellButton.SetActive(count > 0);
            sellButtonDisabled.SetActive(count == 0);
        }
        else
        {
            selectButton.SetActive(count > 0);
            selectButtonDisabled.SetActive(count == 0);

            sellButton.SetActive(false);
            sellButtonDisabled.SetActive(false);
        }
    }

    void OnClickSelect()
    {
        CraftController.selectedGemItem = GameItem;
        ScreenController.Back();
    }

    /// <summary>
    /// The gem parameters are looked up by the base id, narrowed to short and cast to BaseItemType.
    /// Success rate and stat bonus fill the localized text.
    /// </summary>
    public static string Description(InvBaseItem baseItem)
    {
        CraftHelper.BaseGemParams gemParams =
            CraftHelper.GetGemParams((BaseItemType)(short)baseItem.id16).Params;

        return Language.GetFormatted("Screens:GemList.Description", gemParams.SuccessRate, gemParams.StatBonus);
    }
}
