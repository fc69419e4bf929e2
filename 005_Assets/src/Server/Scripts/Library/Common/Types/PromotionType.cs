namespace Common.Types
{
    public enum PromotionType : byte
    {
        Daily = 0,

        OneTime = 1,

        Gift = 2,

        None = 255
    }
}
