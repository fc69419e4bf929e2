/*
 * Complete and RewardPickUp alias 1 and 2, so ToString may return either name.
 */
namespace Common.Types
{
    public enum LocalQuestStatus : byte
    {
        Accept = 0,

        Complet = 1,

        Reward = 2,

        Refuse = 3,

        Complete = Complet,

        RewardPickUp = Reward
    }
}
