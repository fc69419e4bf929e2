/*
 * Maps objects to and from byte-keyed dictionaries by reflection. Properties tagged with
 * DataMemberAttribute carry a byte Code. GetCachedProperties scans a type's public properties once
 * and keeps the tagged ones in a static cache. SetObjectFromDictionary copies values by code onto
 * those properties, turning object arrays into lists where the property type asks for it.
 * ToDictionary reads them back. Requests, responses and DTOs all pass through here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Obravel.Operations
{
    // Note: dont delete this attributes!

    [AttributeUsage(AttributeTargets.Property)]
    public class ObjectDataMemberAttributeBase : System.Attribute
    {
        /// <summary>
        /// Code is the dictionary key for the property; IsOptional lets SetObjectFromDictionary
        /// skip a missing key instead of throwing.
        /// </summary>
        public byte Code { get; set; }

        public bool IsOptional { get; set; }
    }

    /// <summary>
    /// GetCachedProperties searches for this sealed type only, so a property tagged with the base
    /// attribute alone is not mapped.
    /// </summary>
    public sealed class DataMemberAttribute : ObjectDataMemberAttributeBase { }

    public static class ServerOperationMapper
    {
        private class CachedProperty
        {
            public ObjectDataMemberAttributeBase Attribute;
            public PropertyInfo PropertyInfo;
        }

        /// <summary>
        /// Filled lazily, one entry per runtime type, and entries are never removed.
        /// </summary>
        static readonly Dictionary<Type, IList<CachedProperty>> Cache = new Dictionary<Type, IList<CachedProperty>>();

        private static IList<CachedProperty> GetCachedProperties(Type objType)
        {
            // Reflection runs only on the first call per type. A type with no tagged properties
            // caches an empty list.
            if (!Cache.ContainsKey(objType))
            {
                var cachedProperties = new List<CachedProperty>();

                foreach (var p in objType.GetProperties())
                {
                    if (System.Attribute.GetCustomAttribute(p, typeof(DataMemberAttribute)) is DataMemberAttribute attr)
                        cachedProperties.Add(new CachedProperty { Attribute = attr, PropertyInfo = p });
                }

                Cache[objType] = cachedProperties;
            }

            return Cache[objType];
        }

        /// <summary>
        /// Activator.CreateInstance&lt;T&gt; needs a public parameterless constructor on T.
        /// </summary>
        public static T Get<T>(Dictionary<byte, object> data)
        {
            var obj = Activator.CreateInstance<T>();
            SetObjectFromDictionary(data, obj);
            return obj;
        }

        public static void SetObjectFromDictionary<T>(Dictionary<byte, object> data, T t)
        {
            // The runtime type of t decides the properties, not T, which is what lets base-class
            // constructors fill subclass members.
            foreach (var cachedProp in GetCachedProperties(t.GetType()))
            {
                var code = cachedProp.Attribute.Code;
                if (cachedProp.PropertyInfo == null)
                    throw new Exception($"Error: property [code = {code}]");

                if (data.TryGetValue(code, out var val))
                {
                    try
                    {
                        // Arrays are converted by property type. An object[] of two dictionaries
                        // becomes a List<Dictionary<byte, object>> of two, and a non-dictionary
                        // element throws InvalidCastException, which is wrapped below.
                        // List<object> gets a copied list, and any other property type gets the
                        // raw array.
                        if (val is object[] objArr)
                        {
                            var genType = cachedProp.PropertyInfo.PropertyType;
                            if(genType == typeof(List<Dictionary<byte, object>>) )
                            {
                                var retVal = new List<Dictionary<byte, object>>(objArr.Length);
                                foreach (var o in objArr)
                                {
                                    retVal.Add((Dictionary<byte, object>)o);
                                }

                                cachedProp.PropertyInfo.SetValue(t, retVal, null);
                            }
                            else if(genType == typeof(List<object>) )
                            {
                                var v = new List<object>(objArr);
                                cachedProp.PropertyInfo.SetValue(t, v, null);
                            }
                            else
                            {
                                cachedProp.PropertyInfo.SetValue(t, objArr, null);

                            }
                        }
                        else
                        {
                            // Values are set without conversion, so a boxed int for a long
                            // property makes SetValue throw, and the error is rethrown with the
                            // code and both type names.
                            cachedProp.PropertyInfo.SetValue(t, val, null);
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"Error: property [code = {code}, type = {cachedProp.PropertyInfo.PropertyType.Name}], value [type = {val.GetType().Name}]", e);
                    }
                }
                else
                {
                    // A missing key is fatal unless the attribute marks the property optional.
                    if (!cachedProp.Attribute.IsOptional)
                        throw new Exception($"Not optional value not found! Code = {cachedProp.Attribute.Code} Property = {cachedProp.PropertyInfo.Name}, Type = {typeof(T).Name}");
                }
            }
        }

        public static Dictionary<byte, object> ToDictionary<T>(T data)
        {
            // A null object maps to an empty dictionary rather than throwing.
            if (data == null)
                return new Dictionary<byte, object>();

            var cachedProperties = GetCachedProperties(data.GetType());

            var res = new Dictionary<byte, object>(cachedProperties.Count);

            foreach (var cachedProp in cachedProperties)
            {
                // Every tagged property is written, null values included. Two properties sharing a
                // Code make Add throw ArgumentException.
                res.Add(cachedProp.Attribute.Code, cachedProp.PropertyInfo.GetValue(data, null));
            }
            return res;
        }
    }

}
