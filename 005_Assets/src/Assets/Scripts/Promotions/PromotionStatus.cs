/// <summary>
/// Promotion states New, Viewed and Regenerated; New is 0 and the default.
/// </summary>
public enum PromotionStatus
{
    New,
    Viewed,
    Regenerated
}
