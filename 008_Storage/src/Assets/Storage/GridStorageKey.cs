/*
 * Base keys for grid rows, built from a byte sequence. The parameterless form gives an empty
 * sequence, which reads back as Key 0.
 */
namespace Obravel.Storage
{
    public abstract class GridStorageKey : StorageKey
    {
        protected GridStorageKey() : base(new byte[0])
        {
        }

        protected GridStorageKey(params byte[] bytes)
            : base(bytes)
        {
        }

        /// <summary>
        /// Defaults to one byte, and subclasses may override it.
        /// </summary>
        public virtual byte GridPrimaryKeyLength
        {
            get { return 1; }
        }
    }

    public abstract class GridStorageKey<T> : GridStorageKey
        where T : struct
    {
        protected GridStorageKey()
        {
        }

        protected GridStorageKey(params byte[] bytes)
            : base(bytes)
        {
        }
    }
}
