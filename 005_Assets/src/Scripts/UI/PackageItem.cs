/*
 * Fills one item row of a promotion pack's detail view: icon, name, description, count and craft
 * level. SetItem takes one of two paths, depending on whether ItemUISetter can supply a sprite for
 * the item. Afterwards it hides the icon when no sprite name ended up set.
 */
using UnityEngine;
using Common.Types;
using ExitGames.Client.Photon;
using Obravel.Common;
using Common;

public class PackageItem : MonoBehaviour
{
	public UISprite icon;

	public UILabel nameLbl;

	public EmoticonsLabel description;

    public GameObject countBlock;
    public UILabel countLabel;

    public GameObject maxCraftHolder;
    public UILabel maxCraftLabel;
    public UISprite craftBg;

    public void SetItem(InvGameItem item, int minLevel = -1, int maxLevel = -1)
	{
		// Hidden up front so that the database path, which shows the count only when it is above
		// 1, leaves it hidden otherwise.
		countBlock.gameObject.SetActive (false);
		maxCraftHolder.SetActive(item.Craftable);
		// When ItemUISetter fills the sprite, the name and description come from promotion
		// language keys built from the base item type, and any positive count is shown.
		if (ItemUISetter.SetSpriteImage(item, icon))
		{
            string key = ItemUISetter.GetLangKey((BaseItemType) item.baseItemID);
            nameLbl.text = Language.Get("Screens:Promotions.Details." + key);
            description.text = Language.Get("Screens:Promotions.Details." + key + "Pack");
            if (item.Count > 0)
            {
                countBlock.SetActive(true);
                countLabel.text = item.Count.ToString();
            }
            else
            {
                countBlock.SetActive(false);
            }
		}
        else
        {
            // Otherwise the icon and name come from the item database, and the name is colored by
            // quality.
            InvBaseItem baseItem = InvDatabase.Instance.GetItem(item.baseItemID);
            icon.atlas = baseItem.iconAtlas;
            icon.spriteName = baseItem.iconName;
            nameLbl.text = item.baseItem.Name;
            item.SetItemLabelColorByQualityType(nameLbl);
            description.text = item.description;
            if (item.Count > 1)
            {
                countBlock.SetActive(true);
                countLabel.text = item.Count.ToString();
            }

            if (item.Craftable)
            {
                if (minLevel != -1)
                {
                    // Shows a range only when maxLevel exceeds minLevel; e.g. 5 and 10 give
                    // "5-10", while 5 and 5 give "5".
                    maxCraftLabel.text = minLevel.ToString() + (maxLevel > minLevel ? ("-" + maxLevel.ToString()) : string.Empty);
                }
                else
                {
                    maxCraftLabel.text = item.CraftMaxLevel.ToString();
                }
                // The background width follows the label: its relative width times the font size,
                // plus 27, with a fixed height of 20.
                craftBg.transform.localScale = new Vector3(maxCraftLabel.relativeSize.x * maxCraftLabel.font.size + 27,20,1);
            }
        }
        if (icon.spriteName == null || icon.spriteName.Length < 1)
		{
			// Zero scale hides the icon instead of leaving an empty sprite on screen.
			icon.transform.localScale = Vector3.zero;
		}
	}

	void SetIcon(string spriteName, string langaugeKey, InvGameItem item)
	{
		icon.spriteName = spriteName;
		nameLbl.text = Language.Get("Screens:Promotions.Details." + langaugeKey);
        description.text = Language.Get("Screens:Promotions.Details." + langaugeKey + "Pack");
		if (item.Count > 0)
		{
			countBlock.SetActive(true);
			countLabel.text = item.Count.ToString();
		}
        else
        {
            countBlock.SetActive(false);
        }
	}
}
