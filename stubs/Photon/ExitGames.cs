// Stand-in for ExitGames.Client.Photon (Photon3Unity3D.dll, the Photon client library under PUN):
// Hashtable (the property table of rooms and players), and the OperationResponse and EventData
// messages of the Photon protocol. Nothing is serialized: values travel in-process as they are.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a Dictionary whose indexer answers null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<object, object> pair in this)
                items.Add("(" + (pair.Key == null ? "null" : pair.Key.GetType().Name) + ")" + pair.Key + "=" + (pair.Value ?? "null"));
            return "{" + string.Join(", ", items.ToArray()) + "}";
        }
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        public override string ToString()
        {
            return string.Format("OperationResponse {0}: ReturnCode: {1}.", OperationCode, ReturnCode);
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        public override string ToString()
        {
            return string.Format("Event {0}.", Code);
        }
    }
}
