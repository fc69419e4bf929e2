public enum RealMoneyPurchase
{
	GoldPurchase,
	CrystalsPurchase,
	PromotionPurchase
}
