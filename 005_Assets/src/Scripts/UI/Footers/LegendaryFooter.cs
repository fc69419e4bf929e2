/*
 * Footer that always enables the buy button and refreshes the teeth funds label every frame
 * through the base Update. A buy click shows the dragon teeth tutorial rather than making a
 * purchase.
 */
using UnityEngine;
using static NPC;
using Common;

public class LegendaryFooter : AbstractFooter 
{
    public EmoticonsLabel teethCountLabel;

	public override void OnScreenAppear(ScreenNames screen)
    {
        buyButton.SetActive(true);
    }

    protected override void UpdateFooterStats()
    {
        teethCountLabel.text = Language.GetFormatted("Screens:LegendaryFooter.Title", new object[1] { "±" + AccountState.UserInfo.Funds.Teeth });
    }

    protected override void OnClickBuy()
    {
        UIManager.ShowTutorial("Tutorial:DragonsTeeth.Title", "Tutorial:DragonsTeeth.Description", "tutorial_dragon_teeth");
    }
}
