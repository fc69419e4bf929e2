public interface IBearBoss
{
    /// <summary>
    /// Gets or sets time of attack delay
    /// </summary>
    float AttackDelay { get; set; }

    bool IsNetwork { get; }
}
