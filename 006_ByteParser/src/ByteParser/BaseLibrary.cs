/*
 * Holds one shared instance of each data type handler, so the description lists given to
 * Methods.ToObjects and Methods.ToByteArray can be built from these fields rather than from new
 * objects.
 */
using Obravel.ByteParser.DataTypes;

namespace Obravel.ByteParser {
	/// <summary>
	/// None of the handler classes shown has instance fields, so one instance can serve every list
	/// and every call.
	/// </summary>
	public class BaseLibrary {
		public static readonly BooleanDataType Boolean = new BooleanDataType ();
		public static readonly ByteDataType Byte = new ByteDataType ();
		public static readonly SByteDataType SByte = new SByteDataType ();
		public static readonly ShortDataType Short = new ShortDataType ();
		public static readonly UShortDataType UShort = new UShortDataType ();
		public static readonly IntDataType Int = new IntDataType ();
		public static readonly FloatDataType Float = new FloatDataType ();
		public static readonly StringDataType String = new StringDataType ();
		public static readonly ByteArrayDataType ByteArray = new ByteArrayDataType ();
		public static readonly ShortArrayDataType ShortArray = new ShortArrayDataType ();
		public static readonly IntArrayDataType IntArray = new IntArrayDataType ();
		public static readonly FloatArrayDataType FloatArray = new FloatArrayDataType ();
	}
}
