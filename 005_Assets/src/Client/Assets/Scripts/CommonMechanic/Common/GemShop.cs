/*
 * Shop limited to gem-chest slots, with item order reversed before filtering; skip clicks skip the
 * chest animation.
 */
using System.Linq;
using UnityEngine;
using Common.Types;

public class GemShop : Shop
{
    protected override void Awake()
    {
        base.Awake();
        items.Reverse();
        Filter(SlotType.GemChest);
    }
    
    void OnSkipClick()
    {
        SkipChestAnimation();
    }
}
