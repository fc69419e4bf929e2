/*
 * Uses BinaryWriter's length-prefixed string format, where the byte count is written in seven-bit
 * groups before the encoded characters. The default is the empty string, and parsing returns the
 * text unchanged.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class StringDataType : CustomBaseDataTypeByRef<string> {
		protected override DataType TypeValue { get { return DataType.String; } }
		protected override string DefaultObject { get { return string.Empty; } }

		protected override string ReadData (BinaryReader reader) { return reader.ReadString (); }
		protected override void WriteData (BinaryWriter writer, string data) { writer.Write (data); }

		/// <summary>
		/// Ordinal comparison treats any difference in character code, including case, as a change.
		/// </summary>
		protected override bool IsObjectsChanged (string oldObj, string newObj) { return string.CompareOrdinal (oldObj, newObj) != 0; }
		protected override string CustomParse (string value) { return value; }
	}
}
