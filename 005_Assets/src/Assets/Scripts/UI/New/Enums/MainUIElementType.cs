/// <summary>
/// Main UI element kinds, numbered 0 to 9 in declaration order.
/// </summary>
public enum MainUIElementType
{
    HPButton,
    ManaButton,
    Bag,
    HeroIcon,
    ResourceButton,
    PromotionButton,
    QuestsButton,
    MessageButton,
    PauseButton,
    AreanButton
}
