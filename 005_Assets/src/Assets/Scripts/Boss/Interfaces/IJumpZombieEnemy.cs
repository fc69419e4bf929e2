public interface IJumpZombieEnemy
{
    /// <summary>
    /// Gets or sets a value indicating whether jump is allowed
    /// </summary>
    bool IsJumpAllow { get; set; }

    bool IsNetwork { get; }

    /// <summary>
    /// Selects a special, which can be used ot jump attack
    /// </summary>
    /// <param name="par">Jump distance and time required parameters</param>
    /// <returns>Special enum</returns>
    Special ChooseSomeSpecial(ref int par);
}
