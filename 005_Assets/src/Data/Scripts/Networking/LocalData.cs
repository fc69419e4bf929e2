using System;
using System.Collections.Generic;
using System.IO;
using Common.Operations.RequestAndResponse;
using Obravel.Common;
using Obravel.Logger;
using UnityEngine;

/// <summary>
/// The account's progress kept on the device and mirrored on the server (GetClientData / UpdateClientData).
/// Values live under LocalDataKeys; the binary form is: byte count, then for each value a byte key and an int (little endian).
/// Home tutorial steps and rescued NPCs are bits of the Quests value; Tutorial and DefeatCount belong to the device only.
/// </summary>
public class LocalData
{
    public enum LocalDataKeys : byte
    {
        Upgrades,
        Quests,
        CraftTutorial,
        ForestTutorial,
        HomeTutorial,
        ScrollTutorials,
        WelcomeNewShowed,
        WelcomeNewCreateTime,
        SocialConnectBonusReceived,
        FacebookFriendsRequested,
        ForestLocationEnd,
        DesertLocationEnd,
        SwampLocationEnd,
    }

    // bits of LocalDataKeys.Quests
    enum QuestBit
    {
        HomeTutorialArrivalDialog,
        HomeTutorialInventory,
        HomeTutorialPurchase,
        HomeTutorialTeleport,
        FamilyRescued,
        ArenaMasterRescued,
        PartyManagerRescued,
        WeaponSmithRescued,
    }

    const string PrefsKey = "LocalData";

    static LocalData instance;

    public static LocalData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalData();
                instance.Load();
            }
            return instance;
        }
    }

    readonly SortedDictionary<LocalDataKeys, int> values = new SortedDictionary<LocalDataKeys, int>();

    public bool RecievedFirstSyncFromServer { get; set; }

    #region Keys

    public static int IntForKey(LocalDataKeys key, int defaultValue)
    {
        int value;
        return Instance.values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void AddValueForKey(LocalDataKeys key, int value)
    {
        Instance.values[key] = value;
        Instance.Save();
    }

    static bool BoolForKey(LocalDataKeys key)
    {
        return IntForKey(key, 0) != 0;
    }

    static void SetBool(LocalDataKeys key, bool value)
    {
        AddValueForKey(key, value ? 1 : 0);
    }

    static bool QuestFlag(QuestBit bit)
    {
        return CustomMask.BitIsSet(IntForKey(LocalDataKeys.Quests, 0), (int)bit);
    }

    static void SetQuestFlag(QuestBit bit, bool value)
    {
        int mask = IntForKey(LocalDataKeys.Quests, 0);
        AddValueForKey(LocalDataKeys.Quests, value ? mask | (1 << (int)bit) : mask & ~(1 << (int)bit));
    }

    #endregion

    #region Progress

    public bool Tutorial
    {
        get { return PlayerPrefs.GetInt("Progress.Tutorial", 0) != 0; }
        set { PlayerPrefs.SetInt("Progress.Tutorial", value ? 1 : 0); }
    }

    public int DefeatCount
    {
        get { return PlayerPrefs.GetInt("Progress.DefeatCount", 0); }
        set { PlayerPrefs.SetInt("Progress.DefeatCount", value); }
    }

    public bool ForestTutorial { get { return BoolForKey(LocalDataKeys.ForestTutorial); } set { SetBool(LocalDataKeys.ForestTutorial, value); } }
    public bool HomeTutorial { get { return BoolForKey(LocalDataKeys.HomeTutorial); } set { SetBool(LocalDataKeys.HomeTutorial, value); } }
    public bool CraftTutorial { get { return BoolForKey(LocalDataKeys.CraftTutorial); } set { SetBool(LocalDataKeys.CraftTutorial, value); } }
    public int ScrollTutorials { get { return IntForKey(LocalDataKeys.ScrollTutorials, 0); } set { AddValueForKey(LocalDataKeys.ScrollTutorials, value); } }
    public bool WelcomeNewShowed { get { return BoolForKey(LocalDataKeys.WelcomeNewShowed); } set { SetBool(LocalDataKeys.WelcomeNewShowed, value); } }
    public int WelcomeNewCreateTime { get { return IntForKey(LocalDataKeys.WelcomeNewCreateTime, 0); } set { AddValueForKey(LocalDataKeys.WelcomeNewCreateTime, value); } }
    public bool ForestLocationCleared { get { return BoolForKey(LocalDataKeys.ForestLocationEnd); } set { SetBool(LocalDataKeys.ForestLocationEnd, value); } }
    public bool DesertLocationCleared { get { return BoolForKey(LocalDataKeys.DesertLocationEnd); } set { SetBool(LocalDataKeys.DesertLocationEnd, value); } }
    public bool SwampLocationCleared { get { return BoolForKey(LocalDataKeys.SwampLocationEnd); } set { SetBool(LocalDataKeys.SwampLocationEnd, value); } }

    public bool HomeTutorialArrivalDialog { get { return QuestFlag(QuestBit.HomeTutorialArrivalDialog); } set { SetQuestFlag(QuestBit.HomeTutorialArrivalDialog, value); } }
    public bool HomeTutorialInventory { get { return QuestFlag(QuestBit.HomeTutorialInventory); } set { SetQuestFlag(QuestBit.HomeTutorialInventory, value); } }
    public bool HomeTutorialPurchase { get { return QuestFlag(QuestBit.HomeTutorialPurchase); } set { SetQuestFlag(QuestBit.HomeTutorialPurchase, value); } }
    public bool HomeTutorialTeleport { get { return QuestFlag(QuestBit.HomeTutorialTeleport); } set { SetQuestFlag(QuestBit.HomeTutorialTeleport, value); } }
    public bool FamilyRescued { get { return QuestFlag(QuestBit.FamilyRescued); } set { SetQuestFlag(QuestBit.FamilyRescued, value); } }
    public bool ArenaMasterRescued { get { return QuestFlag(QuestBit.ArenaMasterRescued); } set { SetQuestFlag(QuestBit.ArenaMasterRescued, value); } }
    public bool PartyManagerRescued { get { return QuestFlag(QuestBit.PartyManagerRescued); } set { SetQuestFlag(QuestBit.PartyManagerRescued, value); } }
    public bool WeaponSmithRescued { get { return QuestFlag(QuestBit.WeaponSmithRescued); } set { SetQuestFlag(QuestBit.WeaponSmithRescued, value); } }

    #endregion

    #region Server synchronisation

    /// <summary>Sends the local progress to the server.</summary>
    public void SynchronizeWithServer()
    {
        Save();
        if (!PhotonNetwork.connected)
        {
            Log.i("[LocalData] Not connected, progress kept locally");
            return;
        }
        CustomNetwork.Operations.UpdateClientDataOp.SendRequest(OnUpdated, new ClientDataRequest(ToBinaryData(), GetHashCode()), OnUpdateFail);
    }

    void OnUpdated(ClientDataResponse response)
    {
        Log.i("[LocalData] Progress synchronized, hash {0}", response.ClientDataHash);
    }

    void OnUpdateFail(short returnCode)
    {
        Log.w("[LocalData] Progress synchronization failed {0}", returnCode);
    }

    /// <summary>Takes the server's copy when it differs from ours.</summary>
    public void UpdateLocalData(byte[] clientData, int hash)
    {
        RecievedFirstSyncFromServer = true;
        if (clientData == null || clientData.Length == 0 || hash == GetHashCode())
        {
            return;
        }
        FromBinaryData(clientData);
        Save();
    }

    public byte[] ToBinaryData()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write((byte)values.Count);
            foreach (var pair in values)
            {
                writer.Write((byte)pair.Key);
                writer.Write(pair.Value);
            }
            writer.Flush();
            return stream.ToArray();
        }
    }

    void FromBinaryData(byte[] data)
    {
        values.Clear();
        try
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                int count = reader.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    var key = (LocalDataKeys)reader.ReadByte();
                    values[key] = reader.ReadInt32();
                }
            }
        }
        catch (EndOfStreamException)
        {
            Log.e("[LocalData] Client data is cut short");
        }
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 17;
            foreach (var pair in values)
            {
                hash = hash * 31 + (int)pair.Key;
                hash = hash * 31 + pair.Value;
            }
            return hash;
        }
    }

    #endregion

    #region Persistence

    void Load()
    {
        string stored = PlayerPrefs.GetString(PrefsKey, string.Empty);
        if (!string.IsNullOrEmpty(stored))
        {
            FromBinaryData(Convert.FromBase64String(stored));
        }
    }

    void Save()
    {
        PlayerPrefs.SetString(PrefsKey, Convert.ToBase64String(ToBinaryData()));
    }

    public void Clear()
    {
        values.Clear();
        Save();
        PlayerPrefs.DeleteKey("Progress.Tutorial");
        PlayerPrefs.DeleteKey("Progress.DefeatCount");
    }

    #endregion
}
