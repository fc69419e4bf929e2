/*
 * Stores an int array as a two-byte unsigned count followed by four-byte little-endian values, so
 * {1, 2} is written as 02 00 01 00 00 00 02 00 00 00. The text is split on commas and spaces.
 */
using System.IO;
using System.Text;

namespace Obravel.ByteParser.DataTypes {
	public class IntArrayDataType : CustomBaseDataTypeByRef<int[]> {
		protected override DataType TypeValue { get { return DataType.IntArray; } }
		protected override int[] DefaultObject { get { return new int[0]; } }

		protected override int[] ReadData (BinaryReader reader) {
			// A missing count or element throws EndOfStreamException, and Methods.ToObject then
			// returns an empty array for the whole field.
			var n = reader.ReadUInt16 ();
			var ret = new int[n];
			for (var i = 0; i < n; i++) ret[i] = reader.ReadInt32 ();
			return ret;
		}

		protected override void WriteData (BinaryWriter writer, int[] data) {
			writer.Write ((ushort)data.Length);
			foreach (var dt in data) writer.Write (dt);
		}

		/// <summary>
		/// The check stops at the first differing element; a difference in length counts as changed
		/// before any element is read.
		/// </summary>
		protected override bool IsObjectsChanged (int[] oldObj, int[] newObj) {
			if (oldObj.Length != newObj.Length) return true;
			for (var i = 0; i < oldObj.Length; i++)
				if (!oldObj[i].Equals (newObj[i]))
					return true;
			return false;
		}

		protected override string ToViewString (int[] data) {
			// A null or empty array displays as "0"; otherwise the values are joined with ", ".
			if (data == null || data.Length <= 0) return "0";
			var sb = new StringBuilder (data[0].ToString ());
			for (var i = 1; i < data.Length; i++) sb.AppendFormat (", {0}", data[i]);
			return sb.ToString ();
		}

		protected override int[] CustomParse (string value) {
			// Each piece goes through int.Parse, so "5, x" throws FormatException and no array is
			// returned.
			var arr = value.Split (new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var data = new int[arr.Length];
			for (var i = 0; i < arr.Length; i++) data[i] = int.Parse (arr[i]);
			return data;
		}
	}
}
