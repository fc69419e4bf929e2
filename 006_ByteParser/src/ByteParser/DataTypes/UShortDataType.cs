/*
 * Handles an unsigned short as two little-endian bytes with a default of 0. ushort.Parse accepts 0
 * through 65535 and throws OverflowException outside that range.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class UShortDataType : CustomBaseDataTypeByValue<ushort> {
		protected override DataType TypeValue { get { return DataType.UShort; } }
		protected override ushort DefaultObject { get { return 0; } }

		protected override ushort ReadData (BinaryReader reader) { return reader.ReadUInt16 (); }
		protected override void WriteData (BinaryWriter writer, ushort data) { writer.Write (data); }
		protected override ushort CustomParse (string value) { return ushort.Parse (value); }
	}
}
