/*
 * Fills an attributes panel for one hero type: element, attack type, level derived from
 * experience, progress percent, and damage, armor, health and mana, each built from baseUnit plus
 * the hero inventory's stat bonus.
 */
using Common;
using Common.Types;
using UnityEngine;

public class UIAttributesBlock : MonoBehaviour
{
    public UILabel elementLabel;
    public UILabel attackTypeLabel;
    public UILabel levelLabel;
    public UILabel experienceLabel;
    public UILabel attackLabel;
    public UILabel defenceLabel;
    public UILabel hpLabel;
    public UILabel mpLabel;
	
	public void Set(HeroType type, BaseUnit baseUnit)
    {
        var hero = AccountState.GetHeroViewByType(type);        

        var range = Common.Helpers.ExpHelper.Calc(hero.Exp);

        elementLabel.text = type.GetElement().NameColored();
        attackTypeLabel.text = type.AttackType();
        levelLabel.text = range.level.ToString();
        experienceLabel.text = HeroLevel.GetProgress(hero) + "%";
        // The bonus is computed once and shared by all four stat labels.
        var statsBonus = hero.HeroInventory.CalculateStatsBonus();
        attackLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Damage, baseUnit, statsBonus); 
        defenceLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Armor, baseUnit, statsBonus); ;
        hpLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Health, baseUnit, statsBonus); 
        mpLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Mana, baseUnit, statsBonus);
    }
	
}
