/*
 * Shows the player's friends list and keeps it in step with the friends manager. Awake subscribes
 * ShowFriends to the manager's change delegate, asks the manager to refresh, and sets the Facebook
 * texts. It also fetches Facebook friends and sends their ids to the server, whose reply redraws
 * the list. ShowFriends rebuilds the rows in sorted order each time. OnDestroy removes the
 * subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Types;
using Obravel.Storage;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Common;
using Common.Operations;

public class FriendsListUI : MonoBehaviour {
	
    public GameObject noFriendsBlock;
	public GameObject friendItemPrefab;
    public UIDraggablePanel scrollView;
    public UIGrid grid;
    public UILabel fbLabel;
    public UILabel fbButtonLabel;
	void Awake () {
        // The subscription is made before the refresh request, so a change the manager reports
        // afterwards redraws the list.
        FriendsManager.Instance.infoChangedDelegate += ShowFriends;
		RefreshFriends();
        UpdateFacebookText();
        GetFbFriends();
	}

    void UpdateFacebookText()
    {
        if (CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook))
        {
            fbLabel.text = Language.Get("Screens:Friends.FBDescription.Invite");
            fbButtonLabel.text = Language.Get("Screens:Friends.FBButton.Invite");
        } else {
            fbLabel.text = Language.Get("Screens:Friends.FBDescription.Connect");
            fbButtonLabel.text = Language.Get("Screens:Friends.FBButton.Connect");
        }
    }

    void GetFbFriends()
    {
        FacebookHelper.Instance.GetFriends(delegate(string result)
        {
            // A null or empty result leaves the list untouched.
            if (!string.IsNullOrEmpty(result))
            {
                JSONObject jsonObject = new JSONObject(result, -2, false, false);
                List<string> ids = new List<string>();
            
                // Expects a "data" array and skips entries without an "id" field.
                foreach (JSONObject friend in jsonObject.GetField("data").list)
                {
                    if(friend.HasField("id"))
                    {
                        ids.Add(friend.GetField("id").str);
                    }
                }
                // No request is sent when no ids were found.
                if (ids.Count > 0)
                {
                    Operations.UpdateSocialFriendsOp.SendRequest(FriendsInfoChanged, new UpdateSocialFriendsRequest(ids.ToArray()),(returnCode) =>
                    {
                        OnUpdateSocialFriendsFail(returnCode);
                    });

                }
            }
        });
    }

    void OnDestroy()
    {
        // Unsubscribes so the manager does not call into a destroyed object.
        FriendsManager.Instance.infoChangedDelegate -= ShowFriends;
        
    }

    void OnUpdateSocialFriendsFail(short returnCode)
    {
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode, null);
    }

    void FriendsInfoChanged(UpdateSocialFriendsResponse response)
    {
        ShowFriends();
    }

	void ShowFriends()
	{
        AnimationHelper.ClearChildren(grid.transform);

		int i = 0;
		
		List<RelationResponseData> friends = FriendsManager.Instance.GetFriends();
        friends.Sort(SortFriends);
		foreach(RelationResponseData friend in friends)
		{
            GameObject item = UIManager.AddUIObjectScaled(friendItemPrefab, grid.gameObject);
			// Rows are spaced 100 units apart starting at 150, so the third row sits at -50.
			item.transform.localPosition = new Vector3(0, 150 - 100 * i, 0);
			FriendItem friendItem = item.GetComponent<FriendItem>();
            friendItem.listUI = this;
            friendItem.Set(friend);
            // i is incremented here, so after the loop it equals the number of rows.
            friendItem.name = string.Format("{0:D3}.{1}", i++, friendItem.gameObject.name);
		}
		
		noFriendsBlock.SetActive(i < 1);
	}

    int SortFriends(RelationResponseData d1, RelationResponseData d2)
    {
        // Online friends come first; after that a higher RelationType sorts earlier, for example 2
        // before 1, and then user names in ascending order.
        if (d1.Online && !d2.Online)
        {
            return -1;
        }
        if (d2.Online && !d1.Online)
        {
            return 1;
        }
        if (d1.RelationType != d2.RelationType)
        {
            return d2.RelationType - d1.RelationType;
        }
        return d1.UserName.CompareTo(d2.UserName);
    }

	public void RefreshFriends()
	{
        // The value passed is 3 × 60 = 180.
        FriendsManager.Instance.UpdateFriends(3f * 60);
	}

    void FBButtonCLicked()
    {
        
    }
    
    public void CloseClick()
    {
        gameObject.SetActive(false);
        // Destroying the object runs OnDestroy, which removes the delegate subscription.
        GameObject.Destroy(gameObject);
    }
}
