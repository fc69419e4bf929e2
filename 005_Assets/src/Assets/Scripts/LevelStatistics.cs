/// <summary>What the player did in a level, shown in the fight result: start time, potions used, kills.</summary>
public class LevelStatistics
{
    public float StartTime;
    public int HpPotionUsed;
    public int MpPotionUsed;
    public int Killed;
}
