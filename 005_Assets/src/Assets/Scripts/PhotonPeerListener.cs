using System;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using ExitGames.Client.Photon;
using Obravel.Logger;

/// <summary>
/// The transport under CustomNetwork: sends the game's custom operations through PUN's peer
/// and passes the game server's responses and events on; after each response applies the
/// changed account properties the server reports.
/// </summary>
public class PhotonPeerListener
{
    static PhotonPeerListener instance;

    public static PhotonPeerListener Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PhotonPeerListener();
            }
            return instance;
        }
    }

    public event Action<OperationResponse> onResponse;
    public event Action<EventData> onEvent;

    /// <summary>Requests sent and not answered yet.</summary>
    public int IsSended { get; private set; }

    PhotonPeerListener()
    {
        PhotonNetwork.networkingPeer.OnCustomOperationResponse += OnOperationResponse;
        PhotonNetwork.networkingPeer.OnCustomEvent += OnEvent;
    }

    public bool SendRequest(byte code, Dictionary<byte, object> parameters, bool encrypt)
    {
        bool sent = PhotonNetwork.networkingPeer.OpCustom(code, parameters, true, 0, encrypt);
        if (sent)
        {
            IsSended++;
        }
        else
        {
            Log.w("[PhotonPeerListener] Request {0} not sent", code);
        }
        return sent;
    }

    void OnOperationResponse(OperationResponse response)
    {
        if (IsSended > 0) IsSended--;
        if (onResponse != null) onResponse(response);
    }

    void OnEvent(EventData eventData)
    {
        if (onEvent != null) onEvent(eventData);
    }

    /// <summary>Applies what the server changed on the account while it handled an operation.</summary>
    public void UpdateChangedProperties(ChangePropertiesDTO changes)
    {
        if (changes == null) return;

        var user = AccountState.UserInfo;
        if (changes.ChangeGold.HasValue || changes.ChangeCrystal.HasValue || changes.ChangeTeeth.HasValue)
        {
            // the changes are signed: what the server paid in, then what it took (Funds themselves are never negative)
            int gold = changes.ChangeGold ?? 0, crystal = changes.ChangeCrystal ?? 0, teeth = changes.ChangeTeeth ?? 0;
            user.Funds = user.Funds + new Common.Types.Funds(Math.Max(gold, 0), Math.Max(crystal, 0), Math.Max(teeth, 0))
                - new Common.Types.Funds(Math.Max(-gold, 0), Math.Max(-crystal, 0), Math.Max(-teeth, 0));
        }
        if (changes.ChangeReputation.HasValue)
        {
            user.ReputationAmount += changes.ChangeReputation.Value;
        }
        if (changes.FinishLevelCode.HasValue)
        {
            AccountState.RandomSeed = changes.FinishLevelCode.Value;
        }
        if (changes.ChangeHeroExp != null)
        {
            foreach (var pair in changes.ChangeHeroExp)
            {
                var hero = AccountState.GetHeroView(pair.Key) as HeroData;
                if (hero != null)
                {
                    hero.Exp = hero.Exp + pair.Value;
                }
            }
        }

        bool questsChanged = false;
        if (changes.DeletedQuests != null)
        {
            foreach (var id in changes.DeletedQuests)
            {
                AccountState.ServerQuests.RemoveAll(q => q.Id == id);
            }
            questsChanged = true;
        }
        if (changes.UpdatedQuests != null)
        {
            foreach (var data in changes.UpdatedQuests)
            {
                var quest = Epic.Data.Common.QuestModel.BaseQuest.Create(QuestResponseData.Deserialize(data));
                int index = AccountState.ServerQuests.FindIndex(q => q.Id == quest.Id);
                if (index >= 0) AccountState.ServerQuests[index] = quest; else AccountState.ServerQuests.Add(quest);
            }
            questsChanged = true;
        }
        if (changes.CreatedQuests != null)
        {
            foreach (var data in changes.CreatedQuests)
            {
                AccountState.ServerQuests.Add(Epic.Data.Common.QuestModel.BaseQuest.Create(QuestResponseData.Deserialize(data)));
            }
            questsChanged = true;
        }
        if (questsChanged)
        {
            DelegateNotificationCenter.DefaultCenter.PostNotification((UnityEngine.Component)null, DelegateNotificationCenter.NotificationID.OnQuestUpdate);
        }
    }
}
