/*
 * Maps each game event type to the job subtype of the same name.
 */
namespace Common.Types
{
    public static class GameEventTypeExt
    {
        public static JobSubType GetJobType(this GameEventType eventType)
        {
            // Event types outside these seven cases return JobSubType.None instead of throwing.
            switch (eventType)
            {
                case GameEventType.Dragon:
                    return JobSubType.Dragon;

                case GameEventType.Mob:
                    return JobSubType.Mob;

                case GameEventType.Nazgul:
                    return JobSubType.Nazgul;

                case GameEventType.RaidBoss:
                    return JobSubType.RaidBoss;

                case GameEventType.Tower:
                    return JobSubType.Tower;

                case GameEventType.DarkTower:
                    return JobSubType.DarkTower;

                case GameEventType.SingleArena:
                    return JobSubType.SingleArena;
            }

            return JobSubType.None;
        }
    }
}
