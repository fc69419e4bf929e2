/*
 * Downloads one banner image and shows it as a popup at most once per process, gated by tutorial
 * progress and a one-day snooze. Cache starts the download coroutine, and ShowInterstitial may be
 * called before or after the download finishes; whichever of the two runs last calls ShowBanner.
 * The static flags _needShow and _beShowed and the cached texture link these paths. The caller's
 * close callback goes to the popup, or is called at once when there is nothing to show.
 */
using System;
using System.Collections;
using Common.Types;
using Obravel.Common;
using Obravel.Extentions.Unity3d;
using UnityEngine;

public class ObravelBanner : MonoBehaviour, IBanner
{
    public const string bannerUrl = "https://banners.example/android-banner.png";

    private static ObravelBanner _instance;

    private System.Action _onCloseBanner;
    private static bool _needShow;
    private static bool _beShowed = false;

    /// <summary>
    /// Creates a persistent GameObject with this component on first access; a scene instance that
    /// ran Awake first is reused instead.
    /// </summary>
    public static ObravelBanner Instance
    {
        get
        {
            if (_instance == null)
            {
                var obj = new GameObject("ObravelBanner");
                _instance = obj.AddComponent<ObravelBanner>();

                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Cache texture.
    /// </summary>
    private Texture2D _cacheTexture2D;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    private bool _caching;

    IEnumerator ShowBannersFirst()
    {
        _cacheTexture2D = null;
        using (var www = new WWW(bannerUrl))
        {
            yield return www;

            // Set once the request completes, failed or not, so a later ShowInterstitial shows at
            // once instead of waiting; after a failure ShowBanner finds no texture and just runs
            // the close callback.
            _caching = true;

            // Catch error message
            if (www.error == null)
            {
                _cacheTexture2D = www.texture;
            }
            else
            {
                Obravel.Logger.Log.w("ShowBannersFirst {0}", www.error);
            }
        }

        if (_needShow)
        {
            ShowBanner();
        }
    }

    private void ShowBanner()
    {
        if (_cacheTexture2D != null)
        {
            _needShow = false;
            BannerPopups banner = PopUpController.OpenPopUp(Popups.BannerPopup, false, "Alert", true).GetComponent<BannerPopups>();
            banner.Set(string.Empty, _onCloseBanner);

            banner.transform.localPosition += new Vector3(0f, 0f, -115f);

            banner.bannerImage.mainTexture = _cacheTexture2D;
            banner.bannerImage.pivot = UIWidget.Pivot.Center;
            banner.bannerImage.MakePixelPerfect();

            // Dropping the texture means a second ShowBanner without a fresh Cache takes the
            // close-callback branch.
            _cacheTexture2D = null;
        }
        else
        {
            if (_onCloseBanner != null)
            {
                _onCloseBanner();
            }
        }
    }

    public void Cache()
    {
        // Skipped while a show request is still waiting for a texture.
        if (_needShow == false)
        {
            StartCoroutine(ShowBannersFirst());
        }
    }

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    /// <returns><c>true</c>, if interstitial was shown, <c>false</c> otherwise.</returns>
    /// <param name="onClose">callback on close interstitial</param>
    public bool ShowInterstitial(System.Action onClose)
    {
        // A refused request still calls onClose, so the caller's flow continues the same way as
        // after a closed banner.
        if (_beShowed || CanShow == false)
        {
            if (onClose != null)
            {
                onClose();
            }
            return false;
        }

        _onCloseBanner = onClose;
        _beShowed = true;
        _needShow = true;

        if (_caching)
        {
            ShowBanner();
        }

        return true;
    }

    /// <summary>
    /// Safe clear.
    /// </summary>
    public static void SafeClear()
    {
        if (_instance != null)
        {
            _instance.Clear();
        }
    }

    /// <summary>
    /// Clear.
    /// </summary>
    public void Clear()
    {
        _onCloseBanner = null;
    }

    public bool CanShow
    {
        get
        {
            // True only before the first show, once the tutorial flag is set, and when more than a
            // day of seconds has passed since DontShowToday; a snooze stamped 3600 seconds ago
            // keeps it false.
            return _beShowed == false && AccountState.Progress.Tutorial && CustomDate.Now - AccountState.DontShowToday > Obravel.Extentions.IntExt.SecondsInDay;
        }
    }

    public bool IsActive
    {
        get { return _onCloseBanner != null; }
    }
}
