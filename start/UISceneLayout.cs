// Unity's part of the screens of a scene: what the scene file holds and the scene table cannot say — the main
// camera beside the alert camera, and the buttons placed on the screen with their inspector values
// (the popup each OpenPopUpButton opens). It is the first script of its scene.
using UnityEngine;

public class UISceneLayout : MonoBehaviour
{
    void Awake()
    {
        if (Camera.main == null)
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
        }
        // the popups of this scene lay their own background (no dark shroud is set)
        PopUpController popups = FindObjectOfType(typeof(PopUpController)) as PopUpController;
        if (popups != null) popups.darkShroud = null;
        AddButton<OpenPopUpButton>("settingsButton").popupType = Popups.LangMenu;
        AddButton<OpenPopUpButton>("infoButton").popupType = Popups.GameInfo;
        AddButton<PauseButton>("pauseButton");
        AddButton<ClosePopup>("closePopupButton");
        AddButton<LanguageButton>("languageButton");
        GameObject version = new GameObject("versionLabel");
        version.AddComponent<UILabel>();
        version.AddComponent<VersionLabel>().vLabel = version.GetComponent<UILabel>();
    }

    static T AddButton<T>(string name) where T : Component
    {
        GameObject button = new GameObject(name);
        NGUITools.AddChild(button).AddComponent<UILabel>();
        button.AddComponent<OnClickSound>();
        return button.AddComponent<T>();
    }
}

// Unity's part of scene Intro: the logos fade in through a TweenAlpha each (set on them in the scene).
public class IntroSceneLayout : MonoBehaviour
{
    void Awake()
    {
        IntroScript intro = FindObjectOfType(typeof(IntroScript)) as IntroScript;
        if (intro == null) return;
        foreach (UITexture logo in new[] { intro.logo, intro.logoTroopers })
            if (logo != null && logo.GetComponent<TweenAlpha>() == null) logo.gameObject.AddComponent<TweenAlpha>();
    }
}
