/*
 * Packs an inventory item's fields into a Photon Hashtable keyed by byte parameter codes.
 */
using ExitGames.Client.Photon;
using Obravel.Logger;

public class BaseItemResponseData
{
    public BaseItemResponseData()
    {
    }

    /// <summary>
    /// Slot, type and quality are stored as byte values, while the other fields are stored with
    /// their own types; a new table is built on each call.
    /// </summary>
    public static Hashtable SerializeItemToHashtable(InvBaseItem item)
    {
        var result = new Hashtable();
        result[(byte)InventoryOperationParameterCode.BaseItem_ID16] = item.id16;
        result[(byte)InventoryOperationParameterCode.BaseItem_Slot] = (byte)item.slot;
        result[(byte)InventoryOperationParameterCode.BaseItem_MinHeroLevel] = item.minHeroLevel;
        result[(byte)InventoryOperationParameterCode.BaseItem_Gold] = item.gold;
        result[(byte)InventoryOperationParameterCode.BaseItem_Crystals] = item.crystals;
        result[(byte)InventoryOperationParameterCode.BaseItem_Type] = (byte)item.type;
        result[(byte)InventoryOperationParameterCode.BaseItem_Quality] = (byte)item.quality;
        result[(byte)InventoryOperationParameterCode.BaseItem_DefaultItemOrCount] = item.defaultItemOrCount;
        result[(byte)InventoryOperationParameterCode.BaseItem_Teeth] = item.teeth;

        return result;
    }
}
