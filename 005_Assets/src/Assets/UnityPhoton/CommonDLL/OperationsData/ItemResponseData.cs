/*
 * Maps inventory items to and from byte-keyed parameter collections using four keys: an id under
 * key 185, the base item id, the slot and the level-or-count. Outgoing items come from
 * InvGameItem. Incoming ones are read into ItemResponseData, and DeserializeToGameItems wraps
 * those in new InvGameItem objects.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using ExitGames.Client.Photon;
using Obravel.Logger;

public class ItemResponseData
{
    public ItemResponseData()
    {
    }


    public long Id { get; set; }
    public int TypeId { get; set; }
    public byte Slot { get; set; }
    public int Level { get; set; }

    
    public static ExitGames.Client.Photon.Hashtable SerializeToHashtable(InvGameItem item)
    {
        var table = new ExitGames.Client.Photon.Hashtable();
        
        table[(byte) 185] = item.uid;
        table[(byte)ParameterCode.ItemId] = item.baseItemID;
        table[(byte)ParameterCode.ItemSlot] = (byte) item.slot;
        table[(byte)ParameterCode.ItemLevelOrCount] = item.ItemLevelOrCount;

        return table;
    }

    /// <summary>
    /// Each key is optional, and a missing one leaves that property at zero.
    /// </summary>
    public static ItemResponseData Deserialize(Dictionary<byte, object> dictionary)
    {
        var data = new ItemResponseData();

        object tmp;
        if (dictionary.TryGetValue((byte) 185, out tmp))
            data.Id = (long)tmp;
        if (dictionary.TryGetValue((byte)ParameterCode.ItemId, out tmp))
            data.TypeId = (int)tmp;
        if (dictionary.TryGetValue((byte)ParameterCode.ItemSlot, out tmp))
            data.Slot = (byte)tmp;
        if (dictionary.TryGetValue((byte)ParameterCode.ItemLevelOrCount, out tmp))
            data.Level = (int)tmp;
        return data;
    }

    static ItemResponseData Deserialize(object obj)
    {
        return Deserialize((Dictionary<byte, object>) obj);
    }

    /// <summary>
    /// Accepts whatever container the network layer delivered, normalized by ProcessReceivedItems.
    /// Each element must be a Dictionary&lt;byte, object&gt;.
    /// </summary>
    public static List<ItemResponseData> DeserializeMany(object value)
    {
        ArrayList itemsList = ProcessReceivedItems(value);

        var data = new List<ItemResponseData>();
        foreach (var item in itemsList)
        {
            data.Add(Deserialize(item));
        }
        return data;
    }

    public static List<InvGameItem> DeserializeToGameItems(List<Dictionary<byte, object>> list)
    {
        var data = new List<InvGameItem>();
        // A null list is logged and yields an empty list rather than throwing.
        if(list == null) {
            Log.e("DeserializeToGameItems  null items");
            return data;
        }
        foreach (var item in list)
        {
            data.Add(new InvGameItem(Deserialize(item)));
        }
        return data;   
    }

    private static ArrayList ProcessReceivedItems(object value)
    {
        if (value is ArrayList) return (ArrayList) value;
        // The object[] cast works for arrays of reference types, such as dictionary arrays,
        // through array covariance, but an array of value types would throw here. Value itself
        // must not be null.
        if(value.GetType().IsArray) return new ArrayList((object[]) value);
        Log.e("Incorrect game item list: " + value.GetType());
        return new ArrayList();
    }

    public static ArrayList SerializeMany(List<InvGameItem> items)
    {
        var list = new ArrayList();
        foreach (var item in items)
        {
            // Unequipped items are left out, so the result can be shorter than the input.
            if(!item.Equiped) continue;
            
            var dict = new Dictionary<byte, object>();

            dict[(byte) 185] = item.uid;
            dict[(byte)ParameterCode.ItemId] = item.baseItemID;
            dict[(byte)ParameterCode.ItemSlot] = (byte)item.slot;
            dict[(byte)ParameterCode.ItemLevelOrCount] = item.ItemLevelOrCount;
            
            list.Add(dict);
        }
        return list;
    }
    
    public override string ToString()
    {
        return string.Format("Item: id={0}, level={1}, slot={2}, type={3}", Id, Level, Slot, TypeId);
    }
}
