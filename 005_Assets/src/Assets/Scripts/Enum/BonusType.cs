/// <summary>
/// Bonus kinds, with Daily fixed at 0 and the rest numbered in order after it.
/// </summary>
public enum BonusType
{
	Daily = 0,
	Offline,
	Gift,
	TavernHire,
	FreeGift,
	WeekGift
}
