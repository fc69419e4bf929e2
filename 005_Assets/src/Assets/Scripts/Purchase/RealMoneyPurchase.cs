/// <summary>
/// Purchase kinds, where Gold and Crystals are aliases sharing the values of GoldPurchase and
/// CrystalsPurchase.
/// </summary>
public enum RealMoneyPurchase
{
	GoldPurchase,
	CrystalsPurchase,
	PromotionPurchase,
	Gold = GoldPurchase,
	Crystals = CrystalsPurchase
}
