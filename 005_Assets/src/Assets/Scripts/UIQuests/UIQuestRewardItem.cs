/*
 * Fills one reward slot: count and plashka shown, craft maximum shown for craftable items, level
 * badge only for craftable items above level 0.
 */
using UnityEngine;

public class UIQuestRewardItem : MonoBehaviour 
{	
	public UISprite icon;
	public UILabel countLabel;
	public UISprite plashka;
    public GameObject maxCraftHolder;
    public UILabel maxCraftLabel;
    public UILabel levelLabel;
    public UISprite levelBackGround;

	public void Set(InvGameItem reward) 
	{
		countLabel.gameObject.SetActive(true);
		plashka.gameObject.SetActive(true);

        countLabel.text = reward.Count.ToString();

        maxCraftHolder.SetActive(reward.Craftable);
        if (reward.Craftable)
        {
            maxCraftLabel.text = reward.CraftMaxLevel.ToString();
        }
        if (reward.Craftable && reward.CraftLevel > 0)
        {
			levelLabel.text = reward.CraftLevel.ToString();
			levelLabel.gameObject.SetActive(true);
			levelBackGround.gameObject.SetActive(true);
		}
		else
		{
			levelLabel.gameObject.SetActive(false);
			levelBackGround.gameObject.SetActive(false);
		}

        // When the item image cannot be set, the base icon name is used and the count shows only
        // above 1, so a count of 1 hides it.
        if (! ItemUISetter.SetSpriteImage(reward,icon))
        {
			countLabel.gameObject.SetActive(reward.Count > 1);
			plashka.gameObject.SetActive(reward.Count > 1);
            icon.spriteName = reward.baseItem.iconName;
        }
    }
}
