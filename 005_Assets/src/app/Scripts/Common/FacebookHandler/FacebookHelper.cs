using System;
using Facebook;
using Obravel.Logger;

// The game's helper over the Facebook SDK: sign-in, sharing a story, the friends list and invites
public class FacebookHelper
{
    private static FacebookHelper instance;

    public static FacebookHelper Instance
    {
        get { return instance ?? (instance = new FacebookHelper()); }
    }

    public bool IsLoggedIn
    {
        get { return FB.IsInitialized && FB.IsLoggedIn; }
    }

    public void Init()
    {
        FB.Init(() => Log.i("FacebookHelper: initialized, logged in {0}", IsLoggedIn));
    }

    public void Login(Action onComplete)
    {
        FB.Login("public_profile,user_friends,publish_actions", result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
                Log.w("FacebookHelper: login failed: {0}", result.Error);
            if (onComplete != null)
                onComplete();
        });
    }

    public void PostStory(string title, string caption, string description, Action<FBResult> onComplete)
    {
        FB.Feed(title, caption, description, result =>
        {
            if (onComplete != null)
                onComplete(result);
        });
    }

    public void GetFriends(Action<string> onComplete)
    {
        FB.API("/me/friends?fields=id,name", result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
                Log.w("FacebookHelper: friends request failed: {0}", result.Error);
            if (onComplete != null)
                onComplete(result.Text);
        });
    }

    public void GetUserInfoWithFb(string facebookId)
    {
        FB.API("/" + facebookId + "?fields=id,name", result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
                Log.w("FacebookHelper: user info {0} failed: {1}", facebookId, result.Error);
        });
    }

    public void InviteFriends()
    {
        FB.AppRequest("Elements: Epic Heroes", result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
                Log.w("FacebookHelper: invite failed: {0}", result.Error);
        });
    }
}
