/*
 * Handles an sbyte as one two's-complement byte, so -1 is stored as 255. The default is 0, and
 * sbyte.Parse accepts -128 through 127.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class SByteDataType : CustomBaseDataTypeByValue<sbyte> {
		protected override DataType TypeValue { get { return DataType.SByte; } }
		protected override sbyte DefaultObject { get { return 0; } }

		protected override sbyte ReadData (BinaryReader reader) { return reader.ReadSByte (); }
		protected override void WriteData (BinaryWriter writer, sbyte data) { writer.Write (data); }
		protected override sbyte CustomParse (string value) { return sbyte.Parse (value); }
	}
}
