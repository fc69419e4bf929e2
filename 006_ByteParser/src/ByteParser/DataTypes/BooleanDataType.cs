/*
 * Stores a bool as one byte, 1 for true and 0 for false, with false as the default.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class BooleanDataType : CustomBaseDataTypeByValue<bool> {
		protected override DataType TypeValue { get { return DataType.Bool; } }
		protected override bool DefaultObject { get { return false; } }

		/// <summary>
		/// Any nonzero byte reads as true, so a stored 2 also becomes true.
		/// </summary>
		protected override bool ReadData (BinaryReader reader) { return reader.ReadByte () != 0; }
		protected override void WriteData (BinaryWriter writer, bool data) { writer.Write (data ? (byte)1 : (byte)0); }
		/// <summary>
		/// The text must be a byte number: "1" gives true, "0" or "2" give false, and "true" throws
		/// FormatException.
		/// </summary>
		protected override bool CustomParse (string value) { return byte.Parse (value) == 1; }
	}
}
