/*
 * Stores a short array as a two-byte unsigned count followed by two-byte little-endian values, so
 * {1, -1} is written as 02 00 01 00 FF FF. The text is split on commas and spaces.
 */
using System.IO;
using System.Text;

namespace Obravel.ByteParser.DataTypes {
	public class ShortArrayDataType : CustomBaseDataTypeByRef<short[]> {
		protected override DataType TypeValue { get { return DataType.ShortArray; } }
		protected override short[] DefaultObject { get { return new short[0]; } }

		protected override short[] ReadData (BinaryReader reader) {
			// If the buffer ends before the count or after only some elements, the read throws,
			// and the caller substitutes an empty array.
			var n = reader.ReadUInt16 ();
			var ret = new short[n];
			for (var i = 0; i < n; i++) ret[i] = reader.ReadInt16 ();
			return ret;
		}

		protected override void WriteData (BinaryWriter writer, short[] data) {
			writer.Write ((ushort)data.Length);
			foreach (var dt in data) writer.Write (dt);
		}

		/// <summary>
		/// Arrays of equal length are compared by position, so the same values in a different order
		/// count as changed.
		/// </summary>
		protected override bool IsObjectsChanged (short[] oldObj, short[] newObj) {
			if (oldObj.Length != newObj.Length) return true;
			for (var i = 0; i < oldObj.Length; i++)
				if (!oldObj[i].Equals (newObj[i]))
					return true;
			return false;
		}

		protected override string ToViewString (short[] data) {
			// A null or empty array displays as "0"; otherwise the first value is followed by ", "
			// and each later value.
			if (data == null || data.Length <= 0) return "0";
			var sb = new StringBuilder (data[0].ToString ());
			for (var i = 1; i < data.Length; i++) sb.AppendFormat (", {0}", data[i]);
			return sb.ToString ();
		}

		protected override short[] CustomParse (string value) {
			// Each piece goes through short.Parse, so "40000" throws OverflowException.
			var arr = value.Split (new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var data = new short[arr.Length];
			for (var i = 0; i < arr.Length; i++) data[i] = short.Parse (arr[i]);
			return data;
		}
	}
}
