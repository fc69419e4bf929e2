/*
 * Wraps Unity Ads and a server-side reward check. The first instance to wake becomes the static
 * active one and initializes the ads SDK. Show stores one close callback and plays an ad, and that
 * callback runs once with the result, including when no ad is ready. RequstTransaction asks the
 * server for a transaction and grants the returned items only when its id differs from the one
 * saved in PlayerPrefs, reporting through a separate one-shot callback.
 */
using System;
using Obravel.Logger;
using UnityEngine;
using UnityEngine.Advertisements;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using System.Collections.Generic;
using Common;
using Common.Operations;

public class UnityAdsInitializer : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to run Awake. While it is null, Show reports false at once
    /// and IsReady returns false.
    /// </summary>
    private static UnityAdsInitializer _active;
    /// <summary>
    /// Holds a single pending callback, so calling Show again before the first ad closes replaces
    /// it and the first caller is never notified.
    /// </summary>
    private Action<bool> _onClose;
    private const string DEFAULT_ZONE_NAME = "rewardedVideoZone";
    private const string appId = "YOUR_UNITY_ADS_GAME_ID";

    void Awake()
    {
        if (_active == null)
        {
            _active = this;
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(appId, false);
            }
            else
            {
                Log.w("Unity Ads: Platform not supported");
            }
        }
    }

    public static void Show(Action<bool> onClose, string zone = DEFAULT_ZONE_NAME)
    {
        if (_active == null)
        {
            if (onClose != null)
                onClose(false);
            return;
        }

		_active._onClose = onClose;
		_active.ShowAd(zone);
    }

    public static bool IsReady(string zone = DEFAULT_ZONE_NAME)
    {
        if (_active == null)
        {
            Log.i("UnityAdsInitializer not activated");
            return false;
        }
        
        return Advertisement.isReady(zone);
    }

    public void ShowAd(string zone = DEFAULT_ZONE_NAME)
    {
        // An empty zone name becomes null before both the readiness check and the Show call.
        if (String.Equals(zone, string.Empty))
            zone = null;

        if (Advertisement.isReady(zone))
        {
            var options = new ShowOptions
            {
                resultCallback = AdCallbackhandler,
                gamerSid = AccountState.UserInfo.Id.ToString()
            };
            Advertisement.Show(zone,options);
        }
        else
        {
            // Ad not ready
            Close(false);
        }
    }

    /// <summary>
    /// Invokes the pending callback at most once and clears it, so any later call does nothing.
    /// </summary>
    void Close(bool complete)
    {
        if (_onClose != null)
        {
            _onClose(complete);
            _onClose = null;
        }
    }

    /// <summary>
    /// Only Finished counts as complete; Skipped and Failed both report false.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        // Log the result of the callback
        switch (result)
        {
            case ShowResult.Finished:
                Log.i("Ad Finished. Rewarding player...");
                Close(true);
                break;
            case ShowResult.Skipped:
                Log.i("Ad skipped. Son, I am dissapointed in you");
                Close(false);
                break;
            case ShowResult.Failed:
                Log.i("I swear this has never happened to me before");
                Close(false);
                break;
        }
    }

    System.Collections.IEnumerator WaitForAd()
    {
        var currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;
        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;

        Close(true);
    }

    /// <summary>
    /// Keeps the last handled transaction id across sessions; before anything is stored it reads as
    /// "Empty".
    /// </summary>
    static string LastTransactionId
    {
        get { return PlayerPrefs.GetString("LastTransactionId", "Empty"); }
        set { PlayerPrefs.SetString("LastTransactionId", value); }
    }
    /// <summary>
    /// One-shot callback for the transaction request, kept apart from the ad's _onClose.
    /// </summary>
    private static Action<bool> _onCompete;

    /// <summary>
    /// The server answer arrives in OnCompleteFyber or OnFailFyber, and both finish through
    /// OnComplete.
    /// </summary>
    public static void RequstTransaction(Action<bool> onComplete)
    {
        _onCompete = onComplete;
        Operations.FyberTransactionOp.SendRequest(OnCompleteFyber, new FyberTransactionRequest(), OnFailFyber);
    }

    private static void OnFailFyber(short returnCode)
    {
        Log.i("[UnityAdsInitializer] OnFailFyber returnCode {0} by LastRequest {1}", (CustomErrorCode)returnCode, LastTransactionId);
        OnComplete(false);
    }

    private static void OnCompleteFyber(FyberTransactionResponce response)
    {
        Log.i("[UnityAdsInitializer] OnCompleteFyber  by LastRequest  {0} {1}", response.TransactionId, LastTransactionId);
        // The alert is hidden before the id check, so it closes whether or not a reward follows.
        AlertManager.HideAlert();
        // A repeated id counts as already rewarded. With stored "T1", a response "T1" grants
        // nothing and reports false, while "T2" is saved and granted.
        if (LastTransactionId != response.TransactionId)
        {
            LastTransactionId = response.TransactionId;
            // The new id is saved and true is reported even when no items came back.
            if (response.Items != null && response.Items.Count > 0)
            {
                var items = ItemResponseData.DeserializeToGameItems(response.Items);
                // Only the first item's id is logged, although every item is added and shown.
                Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE,
                    "UnityAds reward itemId {0}. transactionId {1}",
                    items[0].baseItemID,
                    response.TransactionId);
                AccountState.AddGeneratedItems(items, ExperienceType.None);
                AlertManager.ShowItemsAlert(items, null, Language.Get("Screens:FreeCrystal.Title"),
                    Language.Get("Screens:Alert.VideoRewardMessage"),
                    Language.Get("Screens:Alert.Gift.Success.Message"), OnClickSound.SoundType.Crystal);
            }
            OnComplete(true);
        }
        else
        {
            OnComplete(false);
        }
    }

    private static void OnComplete(bool b)
    {
        if (_onCompete != null)
        {
            _onCompete(b);
            _onCompete = null;
        } 
    }
}
