/*
 * Byte codes 0 to 3; StartBilling is zero, the default.
 */
namespace Common.Types
{
    public enum PurchaseStatusType : byte
    {
        StartBilling = 0,

        FailedBilling = 1,

        FinishBilling = 2,

        Rewarded = 3
    }
}
