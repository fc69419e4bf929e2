/*
 * Fills one chest list row with the quality-colored name, description, icon and a level range.
 */
using UnityEngine;

public class MysteriousChestItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	
	public UILabel craftLabel;
	public UISprite craftBg;
	
	public UISprite iconSprite;
	
	public void Set(InvGameItem item,int minLevel, int maxLevel)
	{
		nameLabel.text = item.name;
		item.SetItemLabelColorByQualityType(nameLabel);
		descriptionLabel.text = item.description;
		
		iconSprite.atlas = item.baseItem.iconAtlas;
		iconSprite.spriteName = item.baseItem.iconName;

		// A range shows only when max exceeds min: 5 and 8 give "5-8", while 5 and 5 give "5". The
		// background width then follows the label's text width plus 27.
		craftLabel.text = minLevel.ToString() + (maxLevel > minLevel ? "-" + maxLevel.ToString() : string.Empty);
		craftBg.transform.localScale = new Vector3(craftLabel.relativeSize.x * craftLabel.font.size + 27,
		                                           (float)20, 1f);
	}
}
