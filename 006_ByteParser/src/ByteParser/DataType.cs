/*
 * Type codes; a handler's Type property returns its member's numeric value as a byte, so String
 * gives 6.
 */
namespace Obravel.ByteParser {
	public enum DataType {
		Byte = 0x00,
		Bool = 0x01,
		Int = 0x02,
		Float = 0x03,
		ByteArray = 0x04,
		IntArray = 0x05,
		String = 0x06,
		FloatArray = 0x07,
		Short = 0x08,
		SByte = 0x09,
		UShort = 0x0A,
		ShortArray = 0x0B
	}
}
