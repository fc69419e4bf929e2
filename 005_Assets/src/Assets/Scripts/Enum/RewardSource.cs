/// <summary>
/// Resources sources
/// </summary>
public enum RewardSource
{
	Mission,
	Quest,
	Sell,
	FreeGift,
	DailyBonus,
	Promotion,
	ResourcePackage,
	Events,
}
