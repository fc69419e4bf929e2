/*
 * Stores float arrays as a ushort count followed by that many 4-byte singles. The same arrays are
 * shown and parsed as comma-separated invariant-culture text.
 */
using System.IO;
using System.Text;

namespace Obravel.ByteParser.DataTypes {
	public class FloatArrayDataType : CustomBaseDataTypeByRef<float[]> {
		protected override DataType TypeValue { get { return DataType.FloatArray; } }
		protected override float[] DefaultObject { get { return new float[0]; } }

		protected override float[] ReadData (BinaryReader reader) {
			// The count is a UInt16, matching the ushort that WriteData writes first.
			var n = reader.ReadUInt16 ();
			var ret = new float[n];
			for (var i = 0; i < n; i++) ret[i] = reader.ReadSingle ();
			return ret;
		}

		protected override void WriteData (BinaryWriter writer, float[] data) {
			writer.Write ((ushort)data.Length);
			foreach (var dt in data) {
				var val = (float)dt;
				writer.Write (val);
			}
		}


		/// <summary>
		/// Compares element by element, because the base comparison of two distinct arrays with
		/// equal contents would report a change.
		/// </summary>
		protected override bool IsObjectsChanged (float[] oldObj, float[] newObj) {
			if (oldObj.Length != newObj.Length) return true;
			for (var i = 0; i < oldObj.Length; i++)
				if (!oldObj[i].Equals (newObj[i]))
					return true;
			return false;
		}

		protected override string ToViewString (float[] data) {
			// Null or empty shows as "0", which CustomParse reads back as the one-element array
			// {0}, not as an empty one.
			if (data == null || data.Length <= 0) return "0";
			var sb = new StringBuilder (data[0].ToString (System.Globalization.CultureInfo.InvariantCulture));
			for (var i = 1; i < data.Length; i++) sb.AppendFormat (System.Globalization.CultureInfo.InvariantCulture, ", {0}", data[i]);
			return sb.ToString ();
		}

		protected override float[] CustomParse (string value) {
			// Commas and spaces both separate values, and empty entries are dropped. So "1.5, 2"
			// gives {1.5f, 2f}, and an empty string gives an empty array.
			var arr = value.Split (new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var data = new float[arr.Length];
			for (var i = 0; i < arr.Length; i++) data[i] = float.Parse (arr[i], System.Globalization.CultureInfo.InvariantCulture);
			return data;
		}
	}
}
