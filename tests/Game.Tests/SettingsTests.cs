using Common;
using Common.Types;
using UnityEngine;
using Xunit;

// The language list, the pause menu, the escape key (InputManager), the game info and the tips scroll.
public class SettingsTests : HostTest
{
    [Fact]
    public void LanguageListSwitchesTheShownTextsAndKeepsTheChoice()
    {
        EnterVillage();
        try
        {
            Tap("settingsButton OnClick", "wait 1", "001 OnClick", "wait 1");       // Русский: the confirm alert
            Assert.Contains("text: Switch the game to this language?", Tap("screen"));
            Tap("confirmButton OnClick", "wait 1");
            Assert.Equal(LanguageCode.ru, Language.CurrentLanguage());
            Assert.Equal("ru", PlayerPrefs.GetString("Language"));                   // for the next start
            string screen = Tap("screen");
            Assert.Contains("nameLabel: Маг", screen);                               // the village's signs and the party
            Assert.Contains("nameLabel: Weapon trader", screen);                     // no Russian row: the English text
            Assert.Contains("[b5d617]Воин[-]", screen);
            Tap("infoButton OnClick", "wait 1");
            Assert.Contains("Elements: Epic Heroes, версия", Tap("screen"));
            Tap("key Escape");
        }
        finally { Language.SwitchLanguage(LanguageCode.en); }
    }

    [Fact]
    public void EscapePausesAFightAndClosesThePauseMenuAndTheTipsScroll()
    {
        LogInAsNewPlayer();
        Host.LoadScene("MapScene");
        Tap("wait 2", "LevelForest1 OnClick", "wait 1", "MissionDetails(Clone) OnStart", "wait 5", "key Escape");
        Assert.True(PopUpController.IsAnyPopupActive());                             // the pause menu
        Assert.Equal(0f, Time.timeScale);
        Tap("key Escape");
        Assert.False(PopUpController.IsAnyPopupActive());
        Assert.Equal(1f, Time.timeScale);
        UIManager.ShowTutorial("Tutorial:MysteryBag.Title", "Tutorial:MysteryBag.Text", null);
        Assert.Equal(0f, Time.timeScale);
        Tap("exitButton OnClick");
        Assert.False(UIManager.IsTutorialScrollVisible());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeClosesTheAlertBeforeThePopupAndCancelKeepsTheLanguage()
    {
        LogInAsNewPlayer();
        Tap("settingsButton OnClick", "wait 1", "001 OnClick", "wait 1", "key Escape");
        Assert.DoesNotContain("Switch the game", Tap("screen"));
        Assert.True(PopUpController.IsAnyPopupActive());
        Tap("001 OnClick", "wait 1", "rejectButton OnClick", "key Escape");
        Assert.False(PopUpController.IsAnyPopupActive());
        Assert.Equal(LanguageCode.en, Language.CurrentLanguage());
    }

    [Fact]
    public void LanguageFallsBackToTheKeyAndRefusesLanguagesWithoutText()
    {
        Assert.Equal(new[] { LanguageCode.en, LanguageCode.ru }, Language.GetLanguageCodes());
        Assert.Equal("No.Such.Key", Language.Get("Screens:No.Such.Key"));
        Assert.Equal("Elements: Epic Heroes, version 1.2", Language.GetFormatted("Screens:ObravelInfo.VersionText", "1.2"));
        Assert.Equal("{0}, {1} level {2}", Language.GetFormatted("MainMenu.Login.DeviceAccountDetails", "one"));
        Assert.Equal("Language", Language.Get("Menu.ChangeLanguage.Title", "Screens"));
        Language.SwitchLanguage("de");                                               // no text file
        Language.SwitchLanguage("klingon");
        Assert.Equal(LanguageCode.en, Language.CurrentLanguage());
        Assert.True(Language.IsLanguageBanned(LanguageCode.de));
    }

    [Fact]
    public void RussianTakesTheEnglishTextOfAKeyItLacks()
    {
        try
        {
            Language.SwitchLanguage(LanguageCode.ru);
            Assert.Equal("Маг", Language.Get("NPC:NPC.1.Name"));
            Assert.Equal("Weapon trader", Language.Get("NPC.5.Name", "NPC"));                // not in ru.txt
            Assert.True(Language.Has("MainMenu.Login.DeviceButtonEnter"));
            Assert.Equal("No.Such.Key", Language.Get("Screens:No.Such.Key"));
        }
        finally { Language.SwitchLanguage(LanguageCode.en); }
    }
}
