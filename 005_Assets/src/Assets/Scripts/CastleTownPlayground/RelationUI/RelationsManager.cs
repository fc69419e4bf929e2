/*
 * Keeps a client-side cache of the user's relations, keyed by user id, and tells listeners through
 * infoChangedDelegate whenever the cache may have changed. UpdateFriends throttles list requests
 * with a static timestamp, and SetFriendsList rebuilds the cache from each server list. The query
 * methods classify cached entries by RelationType. ChangeRelation stores the pending record in one
 * field and sends both a message and the change request. On success, RelationChanged writes
 * whichever record ChangeRelation stored last into the cache.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Common;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Common;

/// <summary>
/// Lazily created singleton: the first read of Instance constructs it, with no locking.
/// </summary>
public class FriendsManager {

    /// <summary>
    /// Keyed by UserId, so a later entry with the same id overwrites an earlier one.
    /// </summary>
    private Dictionary<long, RelationResponseData> relationsDict = new Dictionary<long, RelationResponseData>();
    private RelationResponseData changingData;
    /// <summary>
    /// Static, so the throttle window is shared by every caller. It is compared with CustomDate.Now
    /// in the same units as minUpdateDelay.
    /// </summary>
    private static int lastSyncTime = 0;
    public int limitInGameFriends = 50;
    public FriendsInfoChanged infoChangedDelegate;
    private static FriendsManager instance = null;
    public static FriendsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FriendsManager();
            }
            return instance;
        }
    }

    public void UpdateFriends(float minUpdateDelay)
    {
        // Example: lastSyncTime 100 and delay 60. A call at 150 sends nothing and only notifies
        // listeners with the cached data, while a call at 160 sends. The timestamp is set when the
        // request is sent, so a failed request still holds off the next send until the delay
        // passes.
        if (CustomDate.Now - lastSyncTime >= minUpdateDelay)
        {
            Operations.RelationListOp.SendRequest(FriendsListRequested, new RelationListRequest(), FriendsListFail);
            lastSyncTime = CustomDate.Now;
        }
        else
        {
            if (infoChangedDelegate != null)
            {
                infoChangedDelegate();
            }
        }
    }

    void FriendsListFail(short returnCode)
    {
        Log.w("Friend list request failed. Return code - " + returnCode);
    }

    void HideFakeAlert()
    {
        AlertManager.HideAlert();
    }

    void FriendsListRequested(RelationListResponse response)
    {
        List<Dictionary<byte, object>> list = response.Relations;
        SetFriendsList(list);
    }

    public void SetFriendsList(IList<Dictionary<byte, object>> friendsList)
    {
        // A null list keeps the old cache and fires no notification, while an empty list clears
        // the cache.
        if (friendsList == null)
        {
            return;
        }

        // Replaced rather than merged, so users missing from the new list drop out of the cache.
        relationsDict = new Dictionary<long, RelationResponseData>();

        foreach (var fDict in friendsList)
        {
            RelationResponseData relation = RelationResponseData.Deserialize(fDict);
            relationsDict[relation.UserId] = relation;
        }

        if (infoChangedDelegate != null)
        {
            infoChangedDelegate();
        }
    }

    /// <summary>
    /// Counts both in-game Friend and FbFriend entries.
    /// </summary>
    public List<RelationResponseData> GetFriends()
    {
	    List<RelationResponseData> list = new List<RelationResponseData>();

        foreach (var relation in relationsDict.Values)
        {
            if (IsFriend(relation.UserId))
            {
                list.Add(relation);
            }
        }

	    return list;
    }

    public int GetInGameFriendsCount()
    {
        int count = 0;
        foreach (var relation in relationsDict.Values)
        {
            if (IsInGameFriend(relation.UserId))
            {
                ++count;
            }
        }

        return count;
    }

    public int GetFacebookFriendCount()
    {
        int count = 0;
        foreach (var relation in relationsDict.Values)
        {
            RelationType type = GetRelation(relation.UserId);
            if (type == RelationType.FbFriend)
            {
                ++count;
            }
        }

        return count;
    }

    public bool IsFriend(long userId)
    {
        RelationType type = GetRelation(userId);
        return type == RelationType.Friend || type == RelationType.FbFriend;
    }

    public bool IsInGameFriend(long userId)
    {
        RelationType type = GetRelation(userId);
        return type == RelationType.Friend;
    }

    /// <summary>
    /// Returns the SocialId only for FbFriend entries, and null for any other or unknown user.
    /// </summary>
    public string GetFacebookId(long userId)
    {
        if (GetRelation(userId) == RelationType.FbFriend)
        {
            return relationsDict[userId].SocialId;
        }
        return null;
    }

    /// <summary>
    /// Unknown user ids map to None, and the stored byte is cast directly to RelationType.
    /// </summary>
    public RelationType GetRelation(long userId)
    {
        RelationResponseData relation;
        if (relationsDict != null && relationsDict.TryGetValue(userId, out relation))
        {
            return (RelationType)relation.RelationType;
        }
        else
        {
            return RelationType.None;
        }
    }

    public void ChangeRelation(long userId, string name, RelationType newRelation)
    {
        // Kept until the response arrives, because the success handler applies this record.
        changingData = new RelationResponseData
        {
            UserId = userId,
            UserName = name,
            RelationType = (byte) newRelation
        };
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.REQUEST, "User {0} change relation for user {1} to relation {2}.", AccountState.UserInfo.Id, userId, newRelation.ToString());

        // The loading alert is hidden in RelationChanged or OnRelationFail. A failed message send
        // shows its own error instead.
        AlertManager.ShowLoadingAlert(null, 30);

        // The two requests are independent, so the result of the message does not affect the
        // relation change.
        Operations.SendMessageOp.SendRequest(OnSendMessage, new SendMessageRequest(userId, Language.Get("Social:Messages.AddToFriendMessage")), OnSendMessageFail);
        Operations.ChangeRelationOp.SendRequest(RelationChanged, new ChangeRelationRequest(userId, (byte) newRelation), OnRelationFail);
    }

    void OnSendMessageFail(short returnCode)
    {
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode, null);
    }

    void OnSendMessage(SendMessageResponse response)
    {
        Log.i("OnSendMessage {0}", response.ToString());
    }

    void OnRelationFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Change relation failed.", returnCode);
    }

    void RelationChanged(ChangeRelationResponse response)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Change relation success.");

        // Adds or overwrites the cached entry without fetching the list again.
        relationsDict[changingData.UserId] = changingData;

        if (infoChangedDelegate != null)
        {
            infoChangedDelegate();
        }

        // The alert texts are chosen by the new relation type. Any other type shows no alert.
        if (changingData.RelationType == (byte) RelationType.Friend)
        {
            AlertManager.ShowAlert(Language.Get("Screens:Friends.RemoveFriend.Title"), Language.GetFormatted("Screens:Friends.RemoveFriend.Message", changingData.UserName));
        }
        else if (changingData.RelationType == (byte) RelationType.LiveRequest || changingData.RelationType == (byte) RelationType.LiveRequestReversed)
        {
            AlertManager.ShowAlert(Language.Get("Screens:Friends.AddFriend.Title"), Language.GetFormatted("Screens:Friends.AddFriend.Message", changingData.UserName));
        }
    }

}
