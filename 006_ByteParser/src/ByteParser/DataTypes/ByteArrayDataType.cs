/*
 * Stores a byte array as a two-byte unsigned count followed by the raw bytes. It parses text
 * separated by commas or spaces and shows an array as a comma list.
 */
using System.IO;
using System.Text;

namespace Obravel.ByteParser.DataTypes {
	public class ByteArrayDataType : CustomBaseDataTypeByRef<byte[]> {
		protected override DataType TypeValue { get { return DataType.ByteArray; } }
		protected override byte[] DefaultObject { get { return new byte[0]; } }

		protected override byte[] ReadData (BinaryReader reader) {
			// The count comes first; if the stream ends partway through, the EndOfStreamException
			// reaches Methods.ToObject, which substitutes an empty array.
			var n = reader.ReadUInt16 ();
			var ret = new byte[n];
			for (var i = 0; i < n; i++) ret[i] = reader.ReadByte ();
			return ret;
		}

		protected override void WriteData (BinaryWriter writer, byte[] data) {
			writer.Write ((ushort)data.Length);
			foreach (var dt in data) writer.Write (dt);
		}

		/// <summary>
		/// The arrays are compared element by element, so two separate arrays of the same length
		/// and contents count as unchanged.
		/// </summary>
		protected override bool IsObjectsChanged (byte[] oldObj, byte[] newObj) {
			if (oldObj.Length != newObj.Length) return true;
			for (var i = 0; i < oldObj.Length; i++)
				if (!oldObj[i].Equals (newObj[i]))
					return true;
			return false;
		}

		protected override string ToViewString (byte[] data) {
			// A null or empty array shows as "0".
			if (data == null || data.Length <= 0) return "0";
			var sb = new StringBuilder (data[0].ToString ());
			for (var i = 1; i < data.Length; i++) sb.AppendFormat (", {0}", data[i]);
			return sb.ToString ();
		}

		protected override byte[] CustomParse (string value) {
			// Commas and spaces both split the text, and empty pieces are dropped, so "1, 2,,3"
			// parses to {1, 2, 3}.
			var arr = value.Split (new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var data = new byte[arr.Length];
			for (var i = 0; i < arr.Length; i++) data[i] = byte.Parse (arr[i]);
			return data;
		}
	}
}
