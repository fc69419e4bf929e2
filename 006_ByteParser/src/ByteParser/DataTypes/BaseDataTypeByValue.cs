/*
 * Connects the object-typed contract to typed value handlers. Each public override casts or boxes
 * its value and forwards it to a protected member typed as T. A subclass supplies only the
 * default, the type code T1, and the reading, writing and parsing of T.
 */
using System;
using System.IO;

namespace Obravel.ByteParser.DataTypes {
	public abstract class BaseDataTypeByValue<T, T1> : BaseDataType where T : struct where T1 : struct, IComparable {
		protected abstract T DefaultObject { get; }
		protected abstract T1 TypeValue { get; }

		/// <summary>
		/// Convert.ToByte takes the enum's numeric value, so DataType.Int yields 2; a code above
		/// 255 would throw OverflowException.
		/// </summary>
		public override byte Type { get { return Convert.ToByte (TypeValue); } }
		public override object GetDefaultObject { get { return DefaultObject; } }
		public override Type GetSourceType { get { return typeof (T); } }

		protected abstract T ReadData (BinaryReader reader);
		protected abstract void WriteData (BinaryWriter writer, T data);
		protected abstract T CustomParse (string value);

		public override object ToObject (BinaryReader reader) { return ReadData (reader); }

		/// <summary>
		/// The unboxing cast needs a boxed T of exactly this type; a boxed value of any other type
		/// throws InvalidCastException.
		/// </summary>
		public override void ToByteArray (BinaryWriter writer, object data) { WriteData (writer, (T)data); }

		public override object Parse (string value) { return CustomParse (value); }

		public override bool Validate (object data) { return data is T; }

		/// <summary>
		/// The default uses value equality, so equal numbers count as unchanged even when they are
		/// boxed separately.
		/// </summary>
		protected virtual bool IsObjectsChanged (T oldObj, T newObj) { return !oldObj.Equals (newObj); }
		public override bool IsObjectsChanged (object oldObj, object newObj) { return IsObjectsChanged ((T)oldObj, (T)newObj); }

		public override string ToViewString (object data) { return data.ToString (); }
	}
}
