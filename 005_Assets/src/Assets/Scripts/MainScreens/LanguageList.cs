/*
 * Builds the language picker: LanguageList creates one LangItem per code from
 * Language.GetLanguageCodes, ordered by a fixed preference list, and each LangItem draws its own
 * button. Codes outside the preference list go after the listed ones and are ordered among
 * themselves by their numeric value. A LangItem picks its banner sprite from the code, highlights
 * the current language, tries to load a matching font for its label, and on click asks for
 * confirmation before switching.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;
using System;
using Common;

public class LangItem : MonoBehaviour 
{
    public UISprite banner;
    public UILabel langLabel;
    public UISprite background;

    /// <summary>
    /// Set only through SetLanguage, which must run before Setup or OnClick give meaningful
    /// results.
    /// </summary>
    private LanguageCode itemLanguage;

    public void SetLanguage(LanguageCode code)
    {
        itemLanguage = code;
        Setup();
    }

    public void Setup()
    {
        // Sprite name comes from the lower-cased enum name, so LanguageCode.ja gives "button_ja".
        banner.spriteName = "button_" + itemLanguage.ToString().ToLower();
        background.spriteName = IsCurrentLanguage() ? "items_color_bg" : "items_grey_bg";

        // A font is swapped only when the label's font has a replacement; its path-stripped name
        // is looked up for this language, and on a failed lookup the label keeps its font.
        UIFont lfont = langLabel.font.replacement;
        if (lfont != null)
        {
            string lfontname = FontLoader.StripFontNameFromPath(lfont.name);
            lfont = FontLoader.LoadFontForLanguage(itemLanguage, lfontname);
            if (lfont != null)
            {
                langLabel.font = lfont;
            }
        }

        // Label text key is "Language." plus the code, e.g. "Language.de".
        langLabel.text = Language.Get("Language." + itemLanguage);
    }

    protected void OnClick()
    {
        // Clicking the language already in use does nothing, and a banned language only shows an
        // alert.
        if (IsCurrentLanguage())
            return;

        if (Language.IsLanguageBanned(itemLanguage))
        {
            AlertManager.ShowAlertLang("Screens:Menu.ChangeLanguage.Banned");
            return;
        }

        AlertManager.ShowAlertOkCancelLang("Screens:Menu.ChangeLanguage.Title",
            "Screens:Menu.ChangeLanguage.Message", ConfirmSwitch);
    }

    /// <summary>
    /// Callback for the confirm dialog: switches the language first, then refreshes news, then
    /// opens the LangMenu popup.
    /// </summary>
    private void ConfirmSwitch()
    {
        Language.SwitchLanguage(itemLanguage);
        MessageService.Instance.UpdateNews();
        PopUpController.OpenPopUp(Popups.LangMenu, false, "GUI", true);
    }

    protected bool IsCurrentLanguage()
    {
        return (itemLanguage == Language.CurrentLanguage());
    }
}

public class LanguageList : MonoBehaviour 
{
    /// <summary>
    /// Rank given to codes missing from sortOrder; it must exceed the list length (12) so those
    /// codes sort last.
    /// </summary>
    private const int MAX_INDEX = 1000;

    public UIDraggablePanel dPanel;
    public UIGrid langList;
    public GameObject langItemPrefab;

    private List<LanguageCode> sortOrder;

    public LanguageList()
    {
        // The order of these Adds is the display order.
        List<LanguageCode> _sortOrder = new List<LanguageCode>();
        _sortOrder.Add(LanguageCode.en);
        _sortOrder.Add(LanguageCode.ja);
        _sortOrder.Add(LanguageCode.de);
        _sortOrder.Add(LanguageCode.it);
        _sortOrder.Add(LanguageCode.pt);
        _sortOrder.Add(LanguageCode.br);
        _sortOrder.Add(LanguageCode.ru);
        _sortOrder.Add(LanguageCode.ko);
        _sortOrder.Add(LanguageCode.fr);
        _sortOrder.Add(LanguageCode.es);
        _sortOrder.Add(LanguageCode.mx);
        _sortOrder.Add(LanguageCode.cn);
        sortOrder = _sortOrder;
    }

    void Start()
    {
		dPanel.ResetPosition();
        List<LanguageCode> languages = new List<LanguageCode>(Language.GetLanguageCodes());
        languages.Sort(CompareLanguages);

        int i = 0;

        foreach (var l in languages)
        {
            var obj = NGUITools.AddChild(langList.gameObject, langItemPrefab);
            // Names are zero-padded to three digits ("000", "001", ...), so alphabetical name
            // order matches this list order below 1000 items.
            obj.name = String.Format("{0:D3}", i);
            ++i;

            LangItem li = obj.GetComponent<LangItem>();
            li.SetLanguage(l);
        }

        // The grid is repositioned after all children exist, and the panel reset again so the
        // scroll starts from the rebuilt content.
        langList.Reposition();
		dPanel.ResetPosition();
	}

    private int CompareLanguages(LanguageCode current, LanguageCode other)
    {
        if (current == other)
        {
            return 0;
        }
        else
        {
            // Example: en is index 0 and fr is 8, so the result is -8 and en comes first; a listed
            // code against an unlisted one gives its index minus 1000, so the listed code comes
            // first.
            int index1 = sortOrder.IndexOf(current);
            int index2 = sortOrder.IndexOf(other);
            if (index1 == -1)
            {
                index1 = MAX_INDEX;
            }
            if (index2 == -1)
            {
                index2 = MAX_INDEX;
            }
            if (index1 == MAX_INDEX && index2 == MAX_INDEX)
            {
                // Only when both codes are unlisted does their numeric enum value decide the
                // order.
                return (byte)current - (byte)other;
            }
            else
            {
                return index1 - index2;
            }
        }
    }
}
