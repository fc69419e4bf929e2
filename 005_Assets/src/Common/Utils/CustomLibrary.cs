using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Types;
using Obravel.ByteParser.DataTypes;

namespace Common.Utils.Parser.DataTypes
{
    // Type codes of the game's own data types, after Obravel.ByteParser.DataType's
    public enum CustomDataType : byte
    {
        Hero = 0x20,
        Quality = 0x21,
        ItemShop = 0x22,
        MobArray = 0x23,
        Promotion = 0x24,
        BaseItemIdLevelArray = 0x25,
        Bag = 0x26,
        Amount = 0x27
    }

    public class CustomLibrary
    {
        public static readonly EnumDataType<HeroType> Hero = new EnumDataType<HeroType>(CustomDataType.Hero);
        public static readonly EnumDataType<QualityType> Quality = new EnumDataType<QualityType>(CustomDataType.Quality);
        public static readonly EnumDataType<ItemShopType> ItemShop = new EnumDataType<ItemShopType>(CustomDataType.ItemShop);
        public static readonly EnumArrayDataType<MobType> MobArray = new EnumArrayDataType<MobType>(CustomDataType.MobArray);
        public static readonly EnumDataType<PromotionType> Promotion = new EnumDataType<PromotionType>(CustomDataType.Promotion);
        public static readonly BaseItemIdLevelArrayDataType BaseItemIdLevelArray = new BaseItemIdLevelArrayDataType();
        public static readonly EnumDataType<BagType> Bag = new EnumDataType<BagType>(CustomDataType.Bag);
        public static readonly EnumDataType<AmountType> Amount = new EnumDataType<AmountType>(CustomDataType.Amount);
    }

    // An enum written as its underlying integer
    public class EnumDataType<T> : BaseDataTypeByValue<T, CustomDataType> where T : struct
    {
        private readonly CustomDataType _type;

        public EnumDataType(CustomDataType type) { _type = type; }

        protected override CustomDataType TypeValue { get { return _type; } }
        protected override T DefaultObject { get { return default(T); } }

        protected override T ReadData(BinaryReader reader) { return (T)Enum.ToObject(typeof(T), EnumValue.Read(reader, typeof(T))); }
        protected override void WriteData(BinaryWriter writer, T data) { EnumValue.Write(writer, data); }
        protected override T CustomParse(string value) { return (T)Enum.Parse(typeof(T), value.Trim()); }
    }

    // An array of enums: ushort count, then the values
    public class EnumArrayDataType<T> : BaseDataTypeByRef<T[], CustomDataType> where T : struct
    {
        private readonly CustomDataType _type;

        public EnumArrayDataType(CustomDataType type) { _type = type; }

        protected override CustomDataType TypeValue { get { return _type; } }
        protected override T[] DefaultObject { get { return new T[0]; } }

        protected override T[] ReadData(BinaryReader reader)
        {
            var ret = new T[reader.ReadUInt16()];
            for (var i = 0; i < ret.Length; i++) ret[i] = (T)Enum.ToObject(typeof(T), EnumValue.Read(reader, typeof(T)));
            return ret;
        }

        protected override void WriteData(BinaryWriter writer, T[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var dt in data) EnumValue.Write(writer, dt);
        }

        protected override bool IsObjectsChanged(T[] oldObj, T[] newObj) { return !oldObj.SequenceEqual(newObj); }
        protected override string ToViewString(T[] data) { return string.Join(", ", data); }

        protected override T[] CustomParse(string value)
        {
            var arr = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return arr.Select(x => (T)Enum.Parse(typeof(T), x)).ToArray();
        }
    }

    // ushort count, then BaseItemId and Level as ints; as text "id,level|id,level"
    public class BaseItemIdLevelArrayDataType : BaseDataTypeByRef<BaseItemIdLevel[], CustomDataType>
    {
        protected override CustomDataType TypeValue { get { return CustomDataType.BaseItemIdLevelArray; } }
        protected override BaseItemIdLevel[] DefaultObject { get { return new BaseItemIdLevel[0]; } }

        protected override BaseItemIdLevel[] ReadData(BinaryReader reader)
        {
            var ret = new BaseItemIdLevel[reader.ReadUInt16()];
            for (var i = 0; i < ret.Length; i++) ret[i] = new BaseItemIdLevel(reader.ReadInt32(), reader.ReadInt32());
            return ret;
        }

        protected override void WriteData(BinaryWriter writer, BaseItemIdLevel[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var dt in data)
            {
                writer.Write(dt.BaseItemId);
                writer.Write(dt.Level);
            }
        }

        protected override bool IsObjectsChanged(BaseItemIdLevel[] oldObj, BaseItemIdLevel[] newObj) { return !oldObj.SequenceEqual(newObj); }
        protected override string ToViewString(BaseItemIdLevel[] data) { return string.Join("|", data); }

        protected override BaseItemIdLevel[] CustomParse(string value)
        {
            var arr = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            return arr.Select(x => new BaseItemIdLevel(x.Trim())).ToArray();
        }
    }

    static class EnumValue
    {
        public static object Read(BinaryReader reader, Type enumType)
        {
            switch (Type.GetTypeCode(Enum.GetUnderlyingType(enumType)))
            {
                case TypeCode.Byte: return reader.ReadByte();
                case TypeCode.SByte: return reader.ReadSByte();
                case TypeCode.Int16: return reader.ReadInt16();
                case TypeCode.UInt16: return reader.ReadUInt16();
                case TypeCode.Int64: return reader.ReadInt64();
                default: return reader.ReadInt32();
            }
        }

        public static void Write(BinaryWriter writer, object value)
        {
            switch (Type.GetTypeCode(Enum.GetUnderlyingType(value.GetType())))
            {
                case TypeCode.Byte: writer.Write(Convert.ToByte(value)); break;
                case TypeCode.SByte: writer.Write(Convert.ToSByte(value)); break;
                case TypeCode.Int16: writer.Write(Convert.ToInt16(value)); break;
                case TypeCode.UInt16: writer.Write(Convert.ToUInt16(value)); break;
                case TypeCode.Int64: writer.Write(Convert.ToInt64(value)); break;
                default: writer.Write(Convert.ToInt32(value)); break;
            }
        }
    }
}
