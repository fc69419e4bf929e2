/*
 * Fills one promotion list row from a pack and forwards detail clicks to the owning promotions
 * screen. SetItem stores the pack so that OnDetailButtonClick can pass the same pack to
 * uiActivePromotions, which must be assigned before any click.
 */
using UnityEngine;
using Common.Types;
using Obravel.Common;
using Common.Helpers;
using Common;

public class ActionItem : MonoBehaviour {

    public UILabel titleLabel;

    public UILabel timeLabel;

    public UILabel newLabel;

    public GameObject recomIcon;
	[HideInInspector]
	public UIActivePromotions uiActivePromotions;
    
    private UIPack currentPack;

    public void SetItem(UIPack pack)
    {
        currentPack = pack;
     
        titleLabel.text = pack.Title;
        
        // Gifts show a gift caption in newLabel and no timer or badge.
        if (pack.isGift)
        {
            newLabel.text = Language.Get("Screens:Gift.Gift");
            timeLabel.gameObject.SetActive(false);
            recomIcon.SetActive(false);
        }
        else
        {
            // Remaining whole minutes, truncated; e.g. a difference of 7500 gives 125, which the
            // branch below turns into 2 hours, while exactly 3600 gives 60 and stays as 60
            // minutes.
            int min = (pack.endTime - CustomDate.Now)/60;
            string mHString = Language.Get("Screens:Promotions.Actions.Minute");
            
            recomIcon.SetActive(ResourcesHelper.GetPromotion((ResourcesShopItemType)pack.id).PromotionType == PromotionType.OneTime);
            if (pack.isNew)
            {
                newLabel.gameObject.SetActive(true);
                newLabel.text = Language.Get("Screens:InfinityTower.Button.New");
            }
            else
            {
                newLabel.gameObject.SetActive(false);
            }

            if (min > 60)
            {
                min = min/60;
                mHString = Language.Get("Screens:Promotions.Actions.Hour");
            }
            timeLabel.text = Language.GetFormatted("Screens:Promotions.Actions.TimeLeft", min + " " + mHString);
        }
        

    }

    public void OnDetailButtonClick()
    {
		uiActivePromotions.ShowDetailScreen(currentPack);
    }
}
