using System.Collections.Generic;
using System.Linq;
using Common.Types;

/// <summary>
/// HeroView interface
/// </summary>
public interface HeroView
{
    /// <summary>
    /// Gets hero unique Id
    /// </summary>
    long Id { get; }

    /// <summary>
    /// Gets hero type
    /// </summary>
    HeroType Type { get; }

    /// <summary>
    /// Gets hero experience
    /// </summary>
    int Exp { get; }

    /// <summary>
    /// Gets hero level
    /// </summary>
    int Level { get; }

    /// <summary>
    /// Gets skill level
    /// </summary>
    /// <param name="skillId">Skill ID</param>
    /// <returns>Skill level</returns>
    byte GetSkillLevel(int skillId);

    /// <summary>
    /// Gets the place of a buddy in the hero's party (-1: not in it)
    /// </summary>
    int GetBuddyIndex(long id);

    /// <summary>
    /// Gets hero owner AccountID directly or from PartyView
    /// </summary>
    long AccountId { get; }

    /// <summary>
    /// Gets hero owner AccountName directly or from PartyView
    /// </summary>
    string AccountName { get; }

    /// <summary>
    /// Gets hero party if available
    /// </summary>
    List<HeroView> Party { get; }

    /// <summary>
    /// Gets HeroInventory
    /// <remarks>feel free to use lists instead of inventory here</remarks>
    /// </summary>
    Inventory HeroInventory { get; }
}
