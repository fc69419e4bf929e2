using System;
using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common;
using Obravel.Logger;
using Obravel.Operations;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void ByteParserRoundTripsEveryDataType()
    {
        var types = new List<BaseDataType> { BaseLibrary.Boolean, BaseLibrary.Byte, BaseLibrary.SByte, BaseLibrary.Short, BaseLibrary.UShort,
            BaseLibrary.Int, BaseLibrary.Float, BaseLibrary.String, BaseLibrary.ByteArray, BaseLibrary.ShortArray, BaseLibrary.IntArray, BaseLibrary.FloatArray };
        var data = new object[] { true, (byte)200, (sbyte)-5, (short)-300, (ushort)60000, 123456789, 1.5f, "Hello, мир",
            new byte[] { 1, 2, 3 }, new short[] { -1, 2 }, new[] { 7, -8 }, new[] { 0.25f, -2f } };

        var back = Methods.ToObjects(types, Methods.ToByteArray(types, data));

        Assert.Equal(data, back);
        // text form parses to the same values
        var parsed = Methods.ToObjects(types, Methods.ToByteArray(types, new[] { "1", "200", "-5", "-300", "60000", "123456789", "1.5", "Hello, мир", "1, 2, 3", "-1 2", "7,-8", "0.25, -2" }, out _));
        Assert.Equal(data, parsed);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");   // a decimal comma: the game data's text reads the same
        try { Methods.ToByteArray(new List<BaseDataType> { BaseLibrary.Float, BaseLibrary.FloatArray }, new[] { "0.5", "0.25, -2" }, out object[] read); Assert.Equal(new object[] { 0.5f, new[] { 0.25f, -2f } }, read); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        // a truncated stream gives the defaults for the missing values
        Assert.Equal(new object[] { (byte)7, 0 }, Methods.ToObjects(new List<BaseDataType> { BaseLibrary.Byte, BaseLibrary.Int }, new byte[] { 7 }));
    }

    class Message
    {
        [DataMember(Code = 1)] public int Id { get; set; }
        [DataMember(Code = 2, IsOptional = true)] public string Text { get; set; }
    }

    [Fact]
    public void ServerOperationMapperMapsBothWaysAndRefusesAMissingValue()
    {
        var dict = ServerOperationMapper.ToDictionary(new Message { Id = 5, Text = "hi" });
        Assert.Equal(5, dict[1]);
        Assert.Equal("hi", dict[2]);

        var back = ServerOperationMapper.Get<Message>(new Dictionary<byte, object> { { 1, 9 } });
        Assert.Equal(9, back.Id);
        Assert.Null(back.Text);

        var e = Assert.Throws<Exception>(() => ServerOperationMapper.Get<Message>(new Dictionary<byte, object> { { 2, "x" } }));
        Assert.Contains("Not optional value not found", e.Message);
    }

    class ListLog : ILog
    {
        public readonly List<string> Lines = new List<string>();
        public void LogDebug(string text) { Lines.Add("D " + text); }
        public void Log(string text) { Lines.Add("I " + text); }
        public void LogWarning(string text) { Lines.Add("W " + text); }
        public void LogError(string text) { Lines.Add("E " + text); }
    }

    [Fact]
    public void LogWritesOnlyTheLevelsSet()
    {
        var log = new ListLog();
        var level = Log.Level;
        Log.Logger = log;
        Log.Level = LogLevel.WarnError;
        Log.d("debug"); Log.i("info {0}", 1); Log.w("warn {0}", 2); Log.e("error");
        Log.Level = level;
        Assert.Equal(new[] { "W warn 2", "E error" }, log.Lines);
    }

    [Fact]
    public void CommonDateMaskAndRandom()
    {
        Assert.Equal(86400, CustomDate.SecondsSinceReferenceDate(new DateTime(2000, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
        Assert.Equal(new DateTime(2000, 1, 2, 0, 0, 0, DateTimeKind.Utc), CustomDate.DateTimeFromSeconds(86400));
        Assert.Equal(CustomDate.BeginOfNextDay - 1, CustomDate.EndOfDay);

        long mask = CustomMask.SetBit(0L, 40);
        Assert.True(CustomMask.BitIsSet(mask, 40));
        Assert.Equal(0L, CustomMask.UnsetBit(mask, 40));
        Assert.Equal(5, CustomMask.SetBit(1, 2));

        for (var i = 0; i < 100; i++)
        {
            var r = CustomRandom.RandomRange(3, 5);
            Assert.InRange(r, 3, 4);
            Assert.InRange(CustomRandom.RandomRange(2.0, 3.0), 2.0, 3.0);
        }
    }
}
