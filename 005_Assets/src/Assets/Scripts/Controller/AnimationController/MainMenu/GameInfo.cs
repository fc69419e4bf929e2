/*
 * On start, sets the info panel's top buttons to shown or hidden by current language and fills a
 * label with the version text and an email line wrapped in color markup. SendEMail opens the
 * localized support value either as a mail link or as a plain URL.
 */
using Obravel.Logger;
using Common.Types;
using UnityEngine;
using Common;
public class GameInfo : MonoBehaviour
{
    public UILabel infoLabel;
    public GameObject topButtons;
    public GameObject contactUs;

	void Start ()
	{
        switch (Language.CurrentLanguage())
        {
            case LanguageCode.KO:
                topButtons.SetActive(true);
                break;

            case LanguageCode.ZH_CN:
            case LanguageCode.ZH_TW:
            case LanguageCode.JA:
                topButtons.SetActive(false);
                break;

            default:
                topButtons.SetActive(true);
                contactUs.transform.localPosition = Vector3.zero;
                break;
        }
        infoLabel.text = Language.GetFormatted("Screens:ObravelInfo.VersionText", CurrentBundleVersion.version) + 
            "\n[FBBC47]" + Language.Get("Obravel.Email") + "[-]";
    }

    void SendEMail()
    {
        string subjectLine = Language.Get("Obravel.SupportAddress");
        // A value containing "@" gets a mailto link with a fixed subject and an empty body, and
        // any other value is opened as given.
        Application.OpenURL(subjectLine.Contains("@") ? "mailto:" + subjectLine + "?subject=Elements: Epic Heroes&body=" : subjectLine);
    }
}
