/*
 * Toggle handler: when checked, it makes the shop load gold or crystals according to its type;
 * unchecking does nothing.
 */
using UnityEngine;

public class ResourceFilter : MonoBehaviour
{
    public enum ResourceType
    {
        Gold,
        Crystals
    }

    public ResourceType type;
    public ResourcesShopLoader rShop;

    public void OnActivate(bool isChecked)
    {
        if (!isChecked)
        {
            return;
        }

        if (type == ResourceType.Gold)
            rShop.LoadGold();
        else
            rShop.LoadCrystals();
    }
}
