/*
 * Grid items have no fields of their own: their type list and descriptions are empty, and they act
 * as an index of row items. Each inner key of type T is turned into a key of type T1. The row of
 * type TR is then loaded through Storage.Get, so rows come from the instance cache or from
 * persistence at the calling thread's storage version. The non-generic base exposes the same rows
 * by StorageKey, for code that does not know the type arguments. EnumKeyGSI uses every element of
 * the enum T as the inner keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;

namespace Obravel.Storage
{
    public abstract class GridRowStorageItem : BaseStorageItem
    {
    }

    public abstract class GridStorageItem : BaseStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>();
            }
        }

        protected override string[] DescriptionSource
        {
            get
            {
                return new string[0];
            }
        }

        protected abstract int Count { get; }

        public abstract Type ValueType { get; }

        public abstract StorageKey GetInnerStorageKey(string key);

        public abstract byte InnerGridPrimaryKeyLength { get; }

        public abstract IEnumerable<StorageKey> BaseInnerKeys { get; }

        public abstract IDictionary<StorageKey, GridRowStorageItem> BaseValues { get; }
    }

    public abstract class GridStorageItem<T, TR, T1> : GridStorageItem
        where T : struct
        where T1 : GridStorageKey, new()
        where TR : GridRowStorageItem
    {
        private IDictionary<T, TR> _values;

        protected abstract IEnumerable<T> InnerKeys { get; }

        public IDictionary<T, TR> Values
        {
            get
            {
                if (_values != null) return _values;
                // The dictionary is built once and then reused. Every row is loaded eagerly here,
                // and Count only sets the initial capacity.
                _values = new Dictionary<T, TR>(Count);
                foreach (var inner in InnerKeys)
                {
                    try
                    {
                        _values.Add(inner, Get(inner));
                    } catch (Exception ex)
                    {
                        throw new Exception(string.Format("Failed to add key={0}, value={1}", inner, Get(inner)), ex);
                    }
                }
                return _values;
            }
            set
            {
            }
        }
        protected abstract T1 GetStorageKey(T key);
        protected abstract T1 GetStorageKey(string key);

        public override StorageKey GetInnerStorageKey(string key)
        {
            return GetStorageKey(key);
        }

        public override byte InnerGridPrimaryKeyLength
        {
            get
            {
                // A throwaway key is made through the parameterless constructor that the new()
                // constraint requires, only to read its virtual length.
                var t1 = new T1();
                return t1.GridPrimaryKeyLength;
            }
        }

        public override IEnumerable<StorageKey> BaseInnerKeys
        {
            get
            {
                return from innerKey in InnerKeys select GetStorageKey(innerKey);
            }
        }

        private Dictionary<StorageKey, GridRowStorageItem> _baseValues;
        public override IDictionary<StorageKey, GridRowStorageItem> BaseValues
        {
            get
            {
                // Values is re-keyed by StorageKey and cached. StorageKey equality compares Key
                // and runtime type, so two inner keys that map to the same Key make ToDictionary
                // throw.
                return _baseValues ?? (_baseValues = Values.ToDictionary(x => (StorageKey)GetStorageKey(x.Key), x => (GridRowStorageItem)x.Value));
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(TR);
            }
        }

        public TR Get(T key)
        {
            return Storage.Get<TR>(GetStorageKey(key));
        }

        public TR Get(string key)
        {
            return Storage.Get<TR>(GetStorageKey(key));
        }

        public IEnumerable<KeyValuePair<T, TR>> EnumerableValues
        {
            get
            {
                // Nothing is cached here: each enumeration calls Storage.Get again for every key.
                foreach (var key in InnerKeys)
                {
                    yield return new KeyValuePair<T, TR>(key, Get(key));
                }
            }
        }
    }

    public abstract class EnumKeyGSI<T, TR, T1> : GridStorageItem<T, TR, T1>
        where T : struct
        where T1 : GridStorageKey, new()
        where TR : GridRowStorageItem
    {
        protected override int Count
        {
            get
            {
                // All enum elements are enumerated again on each read.
                return InnerKeys.Count();
            }
        }

        protected override IEnumerable<T> InnerKeys
        {
            get
            {
                return EnumExt.Elements<T>();
            }
        }

        protected override T1 GetStorageKey(T key)
        {
            // T1 needs a public constructor that takes the enum value, or Activator throws.
            return (T1)Activator.CreateInstance(typeof(T1), key);
        }

        protected override T1 GetStorageKey(string key)
        {
            // Enum.Parse accepts a member name or a numeric string and throws ArgumentException
            // for anything else.
            return GetStorageKey((T)Enum.Parse(typeof(T), key));
        }
    }
}
