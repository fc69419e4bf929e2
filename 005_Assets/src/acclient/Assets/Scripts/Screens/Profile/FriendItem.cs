/*
 * Shows one friend row with the name and a coloured online or offline status. The stored relation
 * data and friend id are used by the profile, remove and message buttons. Removing asks for
 * confirmation first. A change of avatar texture asks the owning list to refresh. A profile
 * picture callback updates the avatar only when its id matches this friend's Facebook id.
 */
using System;
using UnityEngine;
using Common.Types;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Common;

public class FriendItem : MonoBehaviour {
    public UILabel textLabel;
    public UILabel titleLabel;
    public GameObject socialBlock;
    public UILabel socialName;
    public UISprite socialIcon;
    public WebTexture avatarIcon;
    [HideInInspector]
    public FriendsListUI listUI;
    
    private long friendId;
    private RelationResponseData data;
        
	void Awake () 
    {
        // Registered once, so every avatar texture change makes listUI refresh.
        avatarIcon.onTextureUpdate = OnTextureUpdate;
	}

	void OnDestroy()
	{

	}
	
    public void Set(RelationResponseData data)
    {
		titleLabel.text = data.UserName;
		textLabel.text = data.Online 
			? "[77bb2d]" + Language.Get ("General:General.Online") + "[-]" 
				: "[f75047]" +  Language.Get ("General:General.Offline") + "[-]";
        this.data = data;
        friendId = data.UserId;
        CheckRelation(data.RelationType);
    }

    void CheckRelation(byte relation)
    {
    }

	void GetUserInfoWithFb(string facebookId)
	{
		FacebookHelper.Instance.GetUserInfoWithFb(facebookId);
	}

    void ProfileButtonClick()
    {
        UIManager.Instance.ShowProfile(friendId);
    }

    void RemoveButtonClick()
    {
        // RemoveFriend runs only if the dialog is confirmed. The displayed name is used as the
        // friend's name.
        AlertManager.ShowAlertOkCancel(Language.Get("Screens:Friends.RemoveFriendConfirm.Title"), Language.GetFormatted("Screens:Friends.RemoveFriendConfirm.Message", titleLabel.text), RemoveFriend);
    }

	void RemoveFriend()
	{
		FriendsManager.Instance.ChangeRelation(friendId, titleLabel.text, RelationType.Removed);
	}

    void MessageButtonClick()
    {
        UIManager.Instance.ShowPrivateMessageWindow(data.UserId, data.UserName);
    }

	void OnProfilePictureArrived(string userId, string pictureURL)
	{
		// Callbacks for other users are ignored; the match uses the Facebook id that
		// FriendsManager holds for friendId.
		if (userId.Equals(FriendsManager.Instance.GetFacebookId(friendId)))
		{
			avatarIcon.UpdateSprite(pictureURL);
		}
	}

    private void OnTextureUpdate() 
    {
        listUI.RefreshFriends();
    }
}
