/*
 * Defines the contract that every handler meets, with values passed as object. A handler reads a
 * value from a BinaryReader, writes one to a BinaryWriter, parses one from text, checks and
 * compares values, and formats them for display.
 */
using System;
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public abstract class BaseDataType {
		public abstract byte Type { get; }

		public abstract object GetDefaultObject { get; }
		public abstract Type GetSourceType { get; }

		public abstract object ToObject (BinaryReader reader);
		public abstract void ToByteArray (BinaryWriter writer, object data);
		public abstract object Parse (string value);

		public abstract bool Validate (object data);
		public abstract bool IsObjectsChanged (object oldObj, object newObj);
		public abstract string ToViewString (object data);
	}
}
