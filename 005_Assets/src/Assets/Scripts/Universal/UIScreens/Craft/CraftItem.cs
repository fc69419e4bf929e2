/*
 * A craftable-item row. SetItem stores the item and fills its labels. A click opens the Craft
 * screen for that item.
 */
using UnityEngine;

public class CraftItem : MonoBehaviour
{
    public UILabel title;
    public UILabel level;
    public UISprite circle;
    public UISprite icon;
    public UILabel description;
    public UISprite equipedSprite;
    public UILabel maxCrafts;

    [HideInInspector]
    public InvGameItem item;

    /// <summary>
    /// isList enables the equipped marker, and only when that sprite is assigned, so other uses of
    /// the prefab leave it untouched.
    /// </summary>
    public void SetItem(InvGameItem item, bool isList = false)
    {
        CommonSetItem(item);
        
        level.text = item.CraftLevel.ToString();
        // The level number and its circle appear only after the first craft. At CraftLevel 0 both
        // stay hidden.
        level.gameObject.SetActive(item.CraftLevel > 0);
        circle.gameObject.SetActive(item.CraftLevel > 0);
        if (isList && equipedSprite != null)
			equipedSprite.gameObject.SetActive(item.Equiped);

        maxCrafts.text = item.CraftMaxLevel.ToString();
        description.text = item.description;
    }

    /// <summary>
    /// Uses the item stored by SetItem, so SetItem must run before this call. Passing a gem
    /// regenerates the description.
    /// </summary>
    public void UpdateDescriptionWithGem(InvGameItem gemItem)
    {
        description.text = item.GenerateDescription(gemItem);
    }

    /// <summary>
    /// Stores the item, sets the icon, and sets the title with its quality color.
    /// </summary>
    protected void CommonSetItem(InvGameItem item)
    {
        this.item = item;

        icon.atlas = item.baseItem.iconAtlas;
        icon.spriteName = item.baseItem.iconName;

        title.text = item.name;

		item.SetItemLabelColorByQualityType(title);
    }

    public void OnItemClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.Craft, item);
    }
}
