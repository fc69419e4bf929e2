/*
 * Drops at most one loot item per mob. GenerateLoot draws one random number, walks the LootType
 * values in ascending order while adding up lootProbability at each value's index, and picks the
 * first value whose running sum exceeds the draw. Gold and crystal drops go through the Throw
 * helpers, which set the amount. Bag drops also raise the level's bag counters. Nothing drops
 * during the tutorial.
 */
using System;
using UnityEngine;

public class MobLootGenerator : LootGenerator
{
    /// <summary>
    /// Indexed by LootType value, and the entries add into a running sum, so their total caps the
    /// chance of any drop; with these defaults only index 1 can win, for about 10% of draws.
    /// </summary>
    public float[] lootProbability = new float[]
    {
        0, 0.1f, 0, 0, 0, 0, 0
    };

    protected virtual void ThrowGold(int index = 0)
    {
        CoinsController coins = LootGenerator.ThrowItem(lootPrefab[index], this.transform.position).GetComponent<CoinsController>();
        // Adds 3.3% per unit level and truncates to short; baseGold 100 at level 10 gives 133.
        coins.amount = (short)(baseGold * (1 + base.GetComponent<BaseUnit>().level * 0.033f));
    }

    protected virtual void ThrowCrystal(int index = 4)
    {
        DiamondController coins = LootGenerator.ThrowItem(lootPrefab[index], this.transform.position).GetComponent<DiamondController>();
        coins.crystalCount = (short)baseCrystal;
    }

    protected virtual void ThrowGoldXN(int index = 0)
    {
        CoinsController coins = LootGenerator.ThrowItem(lootPrefab[index], this.transform.position).GetComponent<CoinsController>();
        coins.amount = (short)baseGold;
    }

    public override void GenerateLoot()
    {
        if (AccountState.isTutorial)
            return;
       

        float level = 0;
        float random = UnityEngine.Random.Range(0, 0.999f); 

        foreach (int index in Enum.GetValues(typeof(LootType)))
        {           
            // Enum values past the array's end get no chance.
            if (index >= lootProbability.Length)
                continue;

            level += lootProbability[index];

            if (random < level)
            {
                if ( index == (int)LootType.Gold )
                {
                    ThrowGold(index);
                    EffectsManager.instance.PlaySFX("GoldSFX");
                    break;
                }

                if (index == (int)LootType.Bag)
                {
                    if(InfoGameManager.current.AvailableBags(false))
                    {                        
                        InfoGameManager.current.LevelProgress.GeneratedBags++;
                        LootGenerator.ThrowItem(lootPrefab[index], this.transform.position);
                    }
                    // Breaks even when no bag is available, so the draw gives nothing instead of
                    // falling through to a later type.
                    break;
                }

                if (index == (int)LootType.SilverBag)
                {
                    if (InfoGameManager.current.AvailableSilverBags())
                    {
                        InfoGameManager.current.LevelProgress.GeneratedSilverBags++;
                        LootGenerator.ThrowItem(lootPrefab[index], this.transform.position);
                    }
                    break;
                }

                if (index == (int)LootType.Crystals)
                {
                    ThrowCrystal(index);
                    break;
                }

                if (index == (int)LootType.goldXN)
                {
                    // Always uses prefab 0 and the unscaled baseGold.
                    ThrowGoldXN(0);
                    EffectsManager.instance.PlaySFX("GoldSFX");
                    break;
                }

                LootGenerator.ThrowItem(lootPrefab[index], this.transform.position);
                break;

            }
        }
    }
}
