/*
 * Quest states are numbered implicitly from NotAvailable 0, so None is 5 and not the default
 * value.
 */
namespace Epic.Data.Common.QuestModel
{
    public enum QuestStatus
    {
        NotAvailable,
        Accepted,
        Available,
        Completed,
        Rewarded,
        None,
    }
}
