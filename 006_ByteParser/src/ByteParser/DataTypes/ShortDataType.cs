/*
 * Handles a short as two little-endian bytes, so 258 is written as byte 2 then byte 1. The default
 * is 0, and the text goes through short.Parse.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class ShortDataType : CustomBaseDataTypeByValue<short> {
		protected override DataType TypeValue { get { return DataType.Short; } }
		protected override short DefaultObject { get { return 0; } }

		protected override short ReadData (BinaryReader reader) { return reader.ReadInt16 (); }
		protected override void WriteData (BinaryWriter writer, short data) { writer.Write (data); }
		protected override short CustomParse (string value) { return short.Parse (value); }
	}
}
