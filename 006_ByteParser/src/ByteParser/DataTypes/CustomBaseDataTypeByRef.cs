/*
 * Fixes the type-code parameter to DataType for handlers of reference types.
 */
namespace Obravel.ByteParser.DataTypes {
	public abstract class CustomBaseDataTypeByRef<T> : BaseDataTypeByRef<T, DataType> where T : class { }
}
