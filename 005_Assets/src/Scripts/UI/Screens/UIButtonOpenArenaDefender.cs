/*
 * Opens the arena defender list only when the party's max level reaches the arena's minimum hero
 * level; otherwise it shows a low-level alert naming that required level.
 */
using UnityEngine;
using Common.Helpers;
using Common;

public class UIButtonOpenArenaDefender : MonoBehaviour
{
    public void OnClick()
    {
        if (AccountState.MaxPartyLevel < SingleArenaHelper.MinHeroLevel())
        {
            AlertManager.ShowAlert(Language.Get("Screens:MissionDetails.LowLevelAlert.Title"), Language.GetFormatted("Screens:ItemShop.List.Item.RequiredLevel", new object[1]
            {
                (object) Common.Helpers.SingleArenaHelper.MinHeroLevel()
            }));
        }
        else
            ScreenController.LoadScreen(NPC.ScreenNames.ArenaDefenderList);
    }
}
