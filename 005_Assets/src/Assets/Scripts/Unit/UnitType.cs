using UnityEngine;

/// <summary>
/// Unit constants
/// </summary>
public static class UnitConst
{
    /// <summary>
    /// Evasion coefficient
    /// </summary>
    public const float Evasion_Speed_Modifier = 2.0f;

    /// <summary>
    /// Base evasion distance coefficient
    /// </summary>
    public const float Base_Evasion_Distance = 3.0f;

    /// <summary>
    /// Evasion mana cost coefficient
    /// </summary>
    public const float Evasion_Mana_Cost_Coef = 0.03f;

    /// <summary>
    /// Death knockback speed coefficient
    /// </summary>
    public const float Death_Knockback_Speed = 2.0f;

    /// <summary>
    /// Damage reduction coefficient
    /// </summary>
    public const float Damage_Reduction = 0.01f;

    /// <summary>
    /// HP percent restored for 1 crystall
    /// </summary>
    public const float Crystal_Hp_Percent_Restore = 0.15f;

    /// <summary>
    /// MP percent restored for 1 crystall
    /// </summary>
    public const float Crystal_Mp_Percent_Restore = 0.15f;
}

public enum UnitType
{
    /// <summary>
    /// Enemy type
    /// </summary>
    Enemy,
    
    /// <summary>
    /// Hero type
    /// </summary>
    Hero,
    
    /// <summary>
    /// NPC type
    /// </summary>
    NPC,

    /// <summary>
    /// None type
    /// </summary>
    None,
    
    /// <summary>
    /// The pilon.
    /// </summary>
    Pilon,

    /// <summary>
    /// The player's side (heroes and their party)
    /// </summary>
    Party = Hero
}
