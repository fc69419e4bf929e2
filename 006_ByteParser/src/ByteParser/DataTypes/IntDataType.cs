/*
 * Reads and writes an int as four little-endian bytes, with a default of 0. The text is parsed
 * with int.Parse, which throws on non-numeric or out-of-range input.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class IntDataType : CustomBaseDataTypeByValue<int> {
		protected override DataType TypeValue { get { return DataType.Int; } }
		protected override int DefaultObject { get { return 0; } }

		protected override int ReadData (BinaryReader reader) { return reader.ReadInt32 (); }
		protected override void WriteData (BinaryWriter writer, int data) { writer.Write (data); }
		protected override int CustomParse (string value) { return int.Parse (value); }
	}
}
