/*
 * Drops bagsCount loot bags at this object's position, moved forward for dragon raids.
 */
using UnityEngine;
using Common.Types;

public class NetworkBossLootGenerator : LootGenerator
{
    [HideInInspector]
    public int bagsCount = 0;
    [HideInInspector]
    public RaidType type;

    public override void GenerateLoot()
    {
        // Dragon raids shift the drop point five units along world z.
        Vector3 heightOffset = type == RaidType.Dragon ? Vector3.forward*5 : Vector3.zero;
   
        // A bagsCount of zero or below throws no bags.
        for (int i = 0; i < bagsCount; i++)
            LootGenerator.ThrowItem(lootPrefab[(int)LootType.Bag], transform.position + heightOffset);
    }
}
