/*
 * Handles a single float, stored as a 4-byte single with a default of 0. Its text is parsed with
 * the invariant culture, so "1.5" reads the same under any current culture.
 */
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public class FloatDataType : CustomBaseDataTypeByValue<float> {
		protected override DataType TypeValue { get { return DataType.Float; } }
		protected override float DefaultObject { get { return 0; } }

		protected override float ReadData (BinaryReader reader) { return reader.ReadSingle (); }
		protected override void WriteData (BinaryWriter writer, float data) { writer.Write (data); }
		/// <summary>
		/// float.Parse throws FormatException on text that is not a number.
		/// </summary>
		protected override float CustomParse (string value) { return float.Parse (value, System.Globalization.CultureInfo.InvariantCulture); }
	}
}
