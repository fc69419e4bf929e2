/*
 * Shows a tavern hero's element, attack type, level and combat stats, and computes its hire price
 * in gold. Heroes the player already owns are shown as Free. For any other hero, the price grows
 * with the hero's total stats and with how it compares to the player's main hero. Friends pay
 * half. Price reflects the gold and crystals left by the latest SetUnitStats call.
 */
using System;
using UnityEngine;
using Common;
using CodeStage.AntiCheat.ObscuredTypes;
using Obravel.Logger;

public class TavernHeroAttributes : MonoBehaviour
{
    public UILabel elementTxt;
    public UILabel attackTxt;
    public UILabel levelTxt;
    public UILabel damageTxt;
    public UILabel armorTxt;
    public UILabel healthTxt;
    public UILabel manaTxt;
    public UILabel costTxt;

    public UISprite currencySprite;

    [HideInInspector]
    public ObscuredInt gold;
    /// <summary>
    /// Reset to zero by every SetUnitStats call and not assigned anywhere else here.
    /// </summary>
    [HideInInspector]
    public ObscuredInt crystals;

    public Common.Types.Funds Price
    {
        get
        {
            return new Common.Types.Funds((int)gold, (int)crystals);
        }
    }

    public void SetUnitStats(BaseUnit unit, bool isFriend, HeroView heroView)
    {
        elementTxt.text = unit.GetHeroType().GetElement().NameColored();

        var stats = unit.FinalStats;
        damageTxt.text = InvStat.StatToString(InvStat.Identifier.Damage, stats.str);
        armorTxt.text = InvStat.StatToString(InvStat.Identifier.Armor, stats.def);
        healthTxt.text = InvStat.StatToString(InvStat.Identifier.Health, stats.hp);
        manaTxt.text = InvStat.StatToString(InvStat.Identifier.Mana, stats.mp);
        attackTxt.text = unit.GetHeroType().AttackType();
        levelTxt.text = unit.level.ToString();
        // The player's own hero stats serve as the baseline for the relation factor below.
        var mainUnitStats = Hero.Unit.FinalStats;

        gold = 0;
        crystals = 0;

        Vector3 pos = Vector3.zero;
        // Owned heroes hide the currency icon and centre the label at x=0; others move it to x=20
        // to leave room for the icon.
        bool iSMercenary = AccountState.GetMyHeroes().Contains(heroView);

        if (iSMercenary)
        {
            currencySprite.gameObject.SetActive(false);
            pos = costTxt.transform.localPosition;
            pos.x = 0f;
            costTxt.text = Language.Get("Screens:Tavern.Free");
            costTxt.transform.localPosition = pos;
        }
        else
        {
            currencySprite.gameObject.SetActive(true);
            pos = costTxt.transform.localPosition;
            pos.x = 20f;
            costTxt.transform.localPosition = pos;

            ObscuredFloat tradeSum = stats.TavernSum();

            ObscuredFloat delta = 0;
            // Average of the four stat ratios, candidate over main hero; 1 means an equal match.
            ObscuredFloat relation = (stats.def / mainUnitStats.def + stats.str / mainUnitStats.str + stats.hp / mainUnitStats.hp + stats.mp / mainUnitStats.mp) / 4f;
            // Tiered multiplier by total stat sum: the higher the total, the larger delta.
            if (tradeSum <= 750)
                delta = 0.05f;
            else if (tradeSum <= 1000)
                delta = 0.1f;
            else if (tradeSum <= 1350)
                delta = 0.3f;
            else if (tradeSum <= 1700)
                delta = 0.5f;
            else if (tradeSum <= 2400)
                delta = 0.7f;
            else if (tradeSum <= 3200)
                delta = 0.9f;
            else
                delta = 1.1f;

            // Example: tradeSum 1200 gives delta 0.3. With relation 1, effect is 360 and gold is
            // 360. A large effect of 9000 is softened to 4000+5000/5=5000, and gold is capped at
            // 10000.
            var effect = (float)relation * (float)delta * (float)tradeSum;

            //ВРЕМЕННОЕ ИЗМЕНЕНИЕЕ ЭФФЕКТА, ЧТОБЫ ГОЛДЫ НЕ СКАКАЛИ
            if (effect > 4000f)
                effect = 4000f + (effect - 4000f) / 5f;
            //ВРЕМЕННОЕ ИЗМЕНЕНИЕЕ ЭФФЕКТА, ЧТОБЫ ГОЛДЫ НЕ СКАКАЛИ

            gold = Mathf.Min((int)effect, 10000);

            // Integer halving rounds down, so 361 becomes 180.
            if (isFriend)
                gold = (int)gold / 2;

            currencySprite.spriteName = "coins_smiley";
            currencySprite.MakePixelPerfect();

            costTxt.text = gold.ToString();
        }
    }
}
