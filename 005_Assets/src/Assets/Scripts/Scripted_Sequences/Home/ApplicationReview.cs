using UnityEngine;

/// <summary>
///     Asks the player once to rate the game in the store, after the hero has come home from a few missions.
/// </summary>
public static class ApplicationReview
{
    private const string ReviewShownKey = "ApplicationReviewShown";
    private const string StoreUrl = "market://details?id=com.obravel.elements";

    public static void CheckReviewAlertNeedShow(bool condition)
    {
        if (!condition || PlayerPrefs.GetInt(ReviewShownKey, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(ReviewShownKey, 1);
        PlayerPrefs.Save();
        AlertManager.ShowAlertOkCancelLang("Review.Title", "Review.Message", OpenStore);
    }

    private static void OpenStore()
    {
        Application.OpenURL(StoreUrl);
    }
}
