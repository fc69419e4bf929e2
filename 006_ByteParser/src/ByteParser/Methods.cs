/*
 * Converts between byte buffers and object arrays using a list of handlers. ToObjects reads one
 * value per handler in list order, and ToByteArray writes the values in that same order, so both
 * sides need the same list. Create and Add build lists of type codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obravel.ByteParser.DataTypes;

namespace Obravel.ByteParser {
	public static class Methods {
		public static List<DataType> Create (params DataType[] types) {
			return new List<DataType> (types);
		}

		/// <summary>
		/// Appends to the given list and returns that same list, so calls can be chained.
		/// </summary>
		public static List<DataType> Add (List<DataType> description, params DataType[] types) {
			Array.ForEach (types, x => description.Add (x));
			return description;
		}

		public static object[] ToObjects (this IList<BaseDataType> description, byte[] bytes) {
			var data = new object[description.Count];
			bytes = bytes ?? new byte[0];
			// With no handlers and no bytes, the method returns the empty result without creating
			// a reader; bytes past the last handler are ignored.
			if (description.Count == 0 && bytes.Length == 0) return data;

			using (var reader = new BinaryReader (new MemoryStream (bytes))) {
				for (var i = 0; i < description.Count; i++)
					data[i] = ToObject (description[i], reader);
			}
			return data;
		}

		/// <summary>
		/// A handler that runs out of bytes yields its default. For {Int, Short} and four bytes,
		/// the result is the int followed by 0.
		/// </summary>
		static object ToObject (BaseDataType dataType, BinaryReader reader) {
			try {
				return dataType.ToObject (reader);
			} catch (EndOfStreamException) {
				return dataType.GetDefaultObject;
			}
		}

		public static byte[] ToByteArray (IList<BaseDataType> description, string[] data, out object[] objData) {
			objData = new object[data.Length];
			// Each string is parsed by the handler at the same index, and the parsed values are
			// handed back through objData.
			for (var i = 0; i < data.Length; i++) objData[i] = description[i].Parse (data[i]);
			return ToByteArray (description, objData);
		}

		public static byte[] ToByteArray (this IList<BaseDataType> description, object[] data) {
			using (var ms = new MemoryStream ()) {
				using (var writer = new BinaryWriter (ms)) {
					for (var i = 0; i < description.Count; i++) {
						try {
							description[i].ToByteArray (writer, data[i]);
						} catch (Exception ex) {
							// Rewraps any handler failure with the whole handler list, the failing
							// index, its handler and its value, and keeps the original exception
							// as the inner exception.
							throw new Exception (string.Format ("DataTypes[{0}], description[{1}]={2}, data[{1}]={3}", string.Join (", ", description.Select (x => x.ToString ()).ToArray ()), i, description[i], data[i]), ex);
						}
					}
				}
				// Disposing the writer flushes it and closes the stream, and MemoryStream.ToArray
				// still returns the contents after it is closed.
				return ms.ToArray ();
			}
		}
	}
}
