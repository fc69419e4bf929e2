using Common.Types;

/// <summary>The funds given for social actions.</summary>
public static class SocialHelper
{
    /// <summary>Crystals given once for connecting the account to a social network.</summary>
    public const int ConnectBonusCrystals = 10;

    public static Funds SocialConnectFunds()
    {
        return new Funds(0, ConnectBonusCrystals, 0);
    }

    /// <summary>The share bonus the server reports after a fight, in crystals as the social bonuses (the server adds it as ChangeCrystal).</summary>
    public static Funds GetShareFundsByValue(int value)
    {
        return new Funds(0, value, 0);
    }
}
