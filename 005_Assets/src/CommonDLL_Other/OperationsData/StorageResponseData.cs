/*
 * Reads a storage sync message: a map of short keys to byte blobs to update, a version number, and
 * a list of short keys to delete. Each part is optional. A part of the wrong type is logged and
 * left null, and input that is not a byte-keyed dictionary yields null.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Obravel.Logger;

public class StorageResponseData
{
    public StorageResponseData()
    {
    }

    public Dictionary<short, byte[]> Update { get; set; }
    public int Version { get; set; }
    public List<short> Delete { get; set; }
    
    public static StorageResponseData Deserialize(Dictionary<byte, object> dictionary)
    {
        if (dictionary != null)
        {
            var storageData = new StorageResponseData();
            object tmp;
            if (dictionary.TryGetValue((byte) ParameterCode.StorageUpdate, out tmp))
            {
                // The type test is exact: a Dictionary<short, byte[]> would not match, because
                // generic types are not covariant, and would take the error branch.
                if (tmp is Dictionary<short, object>)
                {
                    var dict = (Dictionary<short, object>) tmp;
                    storageData.Update = new Dictionary<short, byte[]>(dict.Count);
                    foreach (var item in dict)
                    {
                        storageData.Update.Add(item.Key, (byte[])item.Value);
                    }
                }
                else
                {
                    Log.e("StorageResponseData.Update Could not be Deserialize");
                }
            }

            if (dictionary.TryGetValue((byte)ParameterCode.StorageVersion, out tmp))
                storageData.Version = (int) tmp;
            if (dictionary.TryGetValue((byte) ParameterCode.StorageDelete, out tmp))
            {
                if (tmp is ArrayList)
                {
                    var arr = (ArrayList) tmp;
                    storageData.Delete = new List<short>();
                    foreach (var item in arr)
                    {
                        // Each element must be a boxed short; a boxed int would throw on this
                        // unboxing.
                        storageData.Delete.Add((short)item);
                    }
                }
                else
                {
                    Log.e("StorageResponseData.Delete Could not be Deserialize");
                }
            }
            return storageData;
        }

        Log.e("Dictionary could not be Deserialize to StorageData");
        return null;
    }

    public static StorageResponseData Deserialize(object value)
    {
        if (value is Dictionary<byte, object>)
        {
            return Deserialize(value as Dictionary<byte, object>);
        }

        Log.e("Object could not be Deserialize to StorageData");
        return null;
    }
}
