/*
 * Holds one game event read from a server parameter dictionary: its id, kind, start and end times,
 * and optional JSON info. Activity is judged against CustomDate.Now. The required level is looked
 * up from the event kind through GameEventHelper on each access.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Helpers;
using Common.Types;
using Obravel.Common;

public class GameEventResponseData : AbstractResponseData
{
    public GameEventResponseData()
    {
    }

    public long Id { get; set; }
    public GameEventType GameEventType { get; set; }
    public int Created { get; set; }
    public int Finished { get; set; }
    public GameEventInfoData Data { get; set; }

    public bool IsActive
    {
        get
        {
            // Both bounds are strict. With Created=100 and Finished=200, Now=100 is not active and
            // Now=150 is. Now=200 is still active, because IsEnded needs Finished to be below Now.
            return CustomDate.Now > Created && !this.IsEnded;
        }
    }

    public bool IsEnded
    {
        get
        {
            return this.Finished < CustomDate.Now;
        }
    }

    public int RequiredLevel
    {
        get
        {
            var gameEvent = GameEventHelper.GetGameEvent(this.GameEventType);
            return gameEvent.RequiredLevel;
        }
    }

    #region methods

    #region Properties

    public string Title
    {
        get
        {
            return Language.Get("Events.EventTitle." + this.GameEventType, "Screens");
            
        }
    }

    #endregion

    public static GameEventResponseData Deserialize(Dictionary<byte, object> dictionary)
    {
        // Required keys are read with the indexer and throw if absent. The kind is unboxed as a
        // byte before the enum conversion, since unboxing needs the exact stored type.
        var data = new GameEventResponseData {
            Id = (long) dictionary[(byte) 132],
            GameEventType = (GameEventType) (byte) dictionary[(byte) ParameterCode.GameEventKind],
            Created = (int) dictionary[(byte) ParameterCode.Created],
            Finished = (int) dictionary[(byte) ParameterCode.Finished],
        };

        // Data stays null when the info key is missing or holds an empty string.
        if (dictionary.ContainsKey((byte) ParameterCode.Info)) {
            string jsonData = (string) dictionary[(byte) ParameterCode.Info];
            if (!string.IsNullOrEmpty(jsonData)) {
                data.Data = new GameEventInfoData(jsonData);
            }
        }

        return data;
    }

    public static List<GameEventResponseData> DeserializeMany(List<Dictionary<byte, object>> value)
    {
        var list = new List<GameEventResponseData>();

        foreach (var item in value) {
            list.Add(Deserialize(item));
        }

        return list;
    }

    #endregion



    #region Object overrides

    public override string ToString()
    {
        return string.Format("GameEvent: Id={0}, GameEventType={1}, Created={2}, Finished={3}",
            this.Id, this.GameEventType, this.Created, this.Finished);
    }

    #endregion

    public bool IsCurrentUserMetLevelRequirements()
    {
        return this.RequiredLevel <= AccountState.MaxCharacterLevel;
    }
}
