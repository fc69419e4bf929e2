/*
 * Holds the player's account state on the client and fills it from a server UserResponseData
 * through SetResponceData. Potions, quest status and finished level use anti-cheat obscured types.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Types;

public class UserInfo
{
    public UserInfo()
    {
        // Starts all three currencies at zero so Funds is set before SetResponceData runs.
        Funds = new Funds(0, 0, 0);
    }

    public long Id { get; set; }
    public string PartyName { get; set; }
    public Funds Funds { get; set; }
    public int ReputationAmount { get; set; }
    public ObscuredInt HealthPotions { get; set; }
    public ObscuredInt ManaPotions { get; set; }
    public long HeroId { get; set; }
    public byte MagicBoxPickedUpCrystals { get; set; }
    public ObscuredLong LocalQuestStatus { get; set; }
    public ObscuredShort FinishedLevel { get; set; }

    public void SetResponceData(UserResponseData data)
    {
        Id = data.Id;
        PartyName = data.PartyName;
        ReputationAmount = data.Reputation;            
        Funds = new Funds(data.Gold, data.Crystal, data.Teeth);
        HealthPotions = data.HealthPotionCount;
        ManaPotions = data.ManaPotionCount;
        HeroId = data.HeroId;
        MagicBoxPickedUpCrystals = data.MagicBoxCount;
        FinishedLevel = (short)data.LevelProgress;
        LocalQuestStatus = data.LocalQuests;
    }
}
