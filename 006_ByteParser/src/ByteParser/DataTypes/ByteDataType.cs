/*
 * Handles a single unsigned byte with a default of 0. The text goes through byte.Parse, which
 * accepts 0 through 255 and throws outside that range.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class ByteDataType : CustomBaseDataTypeByValue<byte> {
		protected override DataType TypeValue { get { return DataType.Byte; } }
		protected override byte DefaultObject { get { return 0; } }

		protected override byte ReadData (BinaryReader reader) { return reader.ReadByte (); }
		protected override void WriteData (BinaryWriter writer, byte data) { writer.Write (data); }
		protected override byte CustomParse (string value) { return byte.Parse (value); }
	}
}
