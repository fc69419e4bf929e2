/*
 * Base for stored items that are decoded from bytes by the inherited binder. It adds field names
 * that are cached on first read, the storage version stamped on load, and a text dump that pairs
 * each name with its decoded value.
 */
using System.Text;
using Obravel.Extentions;

namespace Obravel.Storage
{
    public abstract class BaseStorageItem : DataTypesToBytesBinder
    {
        private string[] _description;
        protected abstract string[] DescriptionSource { get; }

        public string[] Descriptions
        {
            get
            {
                return _description ?? (_description = DescriptionSource);
            }
        }

        public int Version { get; private set; }

        public void Init(byte[] bytes, int version)
        {
            Init(bytes);
            Version = version;
        }

        /// <summary>
        /// Names and values are paired by index, so DescriptionSource and BaseDataTypesSource must
        /// list the fields in the same order.
        /// </summary>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            for (var i = 0; i < DescriptionSource.Length; i++)
            {
                buffer.AppendFormat(@"""{0}"" = {1}; ", DescriptionSource[i], base.GetObject(i, BaseDataTypesSource[i]));
            }
            return buffer.ToString();
        }
    }
}
