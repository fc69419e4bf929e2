/*
 * Fixes the type-code parameter to DataType for handlers of value types.
 */
namespace Obravel.ByteParser.DataTypes {
	public abstract class CustomBaseDataTypeByValue<T> : BaseDataTypeByValue<T, DataType> where T : struct { }
}
