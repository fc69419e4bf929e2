/// <summary>
/// Before showing, fills the three rows from the hero unit's first three abilities, by index.
/// </summary>
public class AbilityListScreen : UIScreen
{
	public AbilityListItem[] abilityList;

	public override void ScreenWillAppear ()
	{
		abilityList[0].SetSpecial(Hero.instance.unit.specials[0]);
		abilityList[1].SetSpecial(Hero.instance.unit.specials[1]);
		abilityList[2].SetSpecial(Hero.instance.unit.specials[2]);
	}
}
