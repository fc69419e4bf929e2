/*
 * Keeps one record in two forms, a typed object array and its byte encoding, and converts between
 * them with Methods using a schema of BaseDataType entries that a subclass supplies. Data is
 * decoded lazily from Bytes and cached. Each Init overload loads one form and either clears the
 * other or rebuilds it. Subclasses read and write fields by index through Get and SetObject, which
 * check the index and type against the schema and log problems instead of throwing. GetBytes
 * re-encodes Data, so writes made through SetObject reach the byte form.
 */
using System.Collections.Generic;
using System.Linq;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;
using Obravel.Logger;

namespace Obravel.Storage
{
    public abstract class DataTypesToBytesBinder
    {
        /// <summary>
        /// Decoded cache. Null means the next read of Data rebuilds it from Bytes.
        /// </summary>
        private object[] _data;

        protected abstract IList<BaseDataType> BaseDataTypesSource { get; } 

        public object[] Data
        {
            get
            {
                // The first read after Init(byte[]) decodes Bytes with the schema. Later reads
                // reuse this array, so edits made through SetObject last until the next Init.
                return _data ?? (_data = Methods.ToObjects(BaseDataTypes, Bytes));
            }
            private set
            {
                _data = value;
            }
        }

        protected byte[] Bytes { get; set; }

        private IList<BaseDataType> _baseDataTypes;

        public IList<BaseDataType> BaseDataTypes
        {
            get
            {
                // BaseDataTypesSource is read once and cached, so the schema stays fixed for this
                // object's lifetime.
                return _baseDataTypes ?? (_baseDataTypes = BaseDataTypesSource);
            }
        }

        private IList<object> _defaultValues;

        public IList<object> GetDefaultValues
        {
            get
            {
                if (_defaultValues != null) return _defaultValues;
                // Built once, with one default per schema entry in schema order. For example, a
                // three-entry schema yields three defaults.
                _defaultValues = new List<object>(BaseDataTypes.Count);

                foreach (var type in BaseDataTypes)
                    _defaultValues.Add(type.GetDefaultObject);

                return _defaultValues;
            }
        }

        public bool Init(byte[] bytes)
        {
            // Empty input is accepted only when the schema has no entries. Otherwise the call
            // fails and the previous state is kept.
            if ((bytes == null || bytes.Length == 0) && BaseDataTypes.Count != 0) return false;
            Bytes = bytes;
            // Clearing the cache makes the next read of Data decode these new bytes.
            Data = null;
            return true;
        }

        public bool Init(object[] datas)
        {
            if ((datas == null || datas.Length == 0) && BaseDataTypes.Count != 0) return false;
            Data = datas;
            // The bytes are re-encoded at once so that both forms agree.
            DataToBytes();
            return true;
        }

        public void Init(string[] strings)
        {
            object[] datas;
            // One call parses the strings through the schema and produces both the bytes and the
            // matching objects.
            Bytes = Methods.ToByteArray(BaseDataTypes, strings, out datas);
            Data = datas;
        }

        protected object GetObject(int index, BaseDataType type)
        {
            // An index past the schema logs an error and yields null.
            if (BaseDataTypes.Count <= index)
            {
                Log.e("Requested out of bounds storage index for key {0}, at index {1}, requested type {2}.", 0, index, type);
                return null;
            }
            if (BaseDataTypes[index].Type != type.Type)
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", 0, index, type.Type, BaseDataTypes[index].Type);
                return null;
            }
            // The stored value is checked against its schema entry, so a value of the wrong kind
            // yields null rather than being returned.
            if (!BaseDataTypes[index].Validate(Data[index]))
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", 0, index, Data[index] == null ? "null" : Data[index].GetType().Name, BaseDataTypes[index].Type);
                return null;
            }
            return Data != null && Data.Length > index ? Data[index] : null;
        }

        protected T Get<T>(int index)
        {
            // A mismatch between T and the schema's source type only logs a warning. The cast
            // below still runs and can throw if the result is not a T.
            if (BaseDataTypes[index].GetSourceType != typeof(T))
            {
                Log.w("Incorrect cast type for key {0}, at index {1}, cast type {2}, desired type {3}.", 0, index, typeof(T), BaseDataTypes[index].GetType());
            }

            return (T)GetObject(index, BaseDataTypes[index]);
        }

        protected void SetObject(object value, int index)
        {
            if (BaseDataTypes.Count <= index)
            {
                Log.e("Requested out of bounds storage index for key {0}, at index {1}, requested type {2}.", 0, index, value.GetType().Name);
                return;
            }
            if (!BaseDataTypes[index].Validate(value))
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", 0, index, value.GetType().Name, BaseDataTypes[index].Type);
                return;
            }
            // Only Data changes here. Bytes stays stale until GetBytes or DataToBytes runs.
            Data[index] = value;
        }

        public bool IsObjectsChanged(object[] newObjects)
        {
            return IsObjectsChanged(BaseDataTypes, Data, newObjects);
        }

        /// <summary>
        /// Walks the schema in order and stops at the first difference. Arrays are compared element
        /// by element and strings ordinally. For example, byte arrays {1,2} and {1,3} return true
        /// at that entry.
        /// </summary>
        private static bool IsObjectsChanged(IList<BaseDataType> dataTypes, object[] oldObjects, object[] newObjects)
        {
            for (var c = 0; c < dataTypes.Count; c++)
            {
                switch ((DataType)dataTypes[c].Type)
                {
                    case DataType.ByteArray:
                        if (!((byte[])oldObjects[c]).SequenceEqual((byte[])newObjects[c])) return true;
                        break;
                    case DataType.ShortArray:
                        if (!((short[])oldObjects[c]).SequenceEqual((short[])newObjects[c])) return true;
                        break;
                    case DataType.IntArray:
                        if (!((int[])oldObjects[c]).SequenceEqual((int[])newObjects[c])) return true;
                        break;
                    case DataType.FloatArray:
                        if (!((float[])oldObjects[c]).SequenceEqual((float[])newObjects[c])) return true;
                        break;
                    case DataType.String:
                        if (string.CompareOrdinal((string)oldObjects[c], (string)newObjects[c]) != 0) return true;
                        break;
                    default:
                        // Other types compare through the boxed value's Equals, so two separately
                        // boxed 5s count as equal.
                        if (!oldObjects[c].Equals(newObjects[c])) return true;
                        break;
                }
            }
            return false;
        }

        protected void DataToBytes()
        {
            Bytes = Methods.ToByteArray(BaseDataTypes, Data);
        }

        public byte[] GetBytes()
        {
            // Re-encodes Data and also stores the result in Bytes.
            return Bytes = Methods.ToByteArray(BaseDataTypes, Data);
        }
    }
}
