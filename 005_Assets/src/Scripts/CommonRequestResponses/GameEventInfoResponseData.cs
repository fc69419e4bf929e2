/*
 * Turns a list of received byte-keyed dictionaries into game event entries, each with an ID, user,
 * level, party name, position and value; only the private Deserialize fills the privately set
 * properties.
 */
using Common.Operations;
using System;
using System.Collections.Generic;
using Obravel.Logger;

public class GameEventInfoResponseData : AbstractResponseData
{
    public GameEventInfoResponseData()
    {
    }

    public long GameEventId { get; private set; }

    public long UserId { get; private set; }

    public int MaxLevel { get; private set; }

    public string PartyName { get; private set; }

    public int Position { get; private set; }

    public int EventValue { get; private set; }

    /// <summary>
    /// Each key must be present and boxed as exactly long, long, int, string, int and int; a
    /// missing key or another boxed type throws and aborts the whole list.
    /// </summary>
    private static GameEventInfoResponseData Deserialize(Dictionary<byte, object> dictionary)
    {
        return new GameEventInfoResponseData()
        {
            GameEventId = (System.Int64)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_ID],
            UserId = (System.Int64)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_UserId],
            MaxLevel = (int)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_MaxLevel],
            PartyName = (string)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_PartyName],
            Position = (int)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_Position],
            EventValue = (int)dictionary[(byte)CustomOperationParameterCode.GameEventInfo_Value]
        };
    }

    public static List<GameEventInfoResponseData> DeserializeMany(List<Dictionary<byte, object>> value)
    {
        var result = new List<GameEventInfoResponseData>();
        // Keeps the input order; an empty list gives an empty result.
        foreach (var item in value)
        {
            result.Add(Deserialize(item));
        }
        return result;
    }

    public override string ToString()
    {
        return string.Format("GameEventInfo: gameEventId={0}, userId={1}, maxLevel={2}, partyName={3}, position={4}, eventValue={5}",
                            GameEventId, UserId, MaxLevel, PartyName, Position, EventValue);
    }
}
