// Unity's part of scene MainMenu: what the scene file holds besides its root scripts: the menu's section
// objects, the four hero models
// the menu turns to (found by name, each with its model, collider, HeroRotate and SelectHeroAnimator) and the emoticon labels and
// attribute block of the login and hero sections. It is the first game script of the scene, so its Awake
// runs before the menu's.
using UnityEngine;

public class MainMenuSceneLayout : MonoBehaviour
{
    void Awake()
    {
        foreach (string model in new[] { "SelectAxeMan", "SelectSwordMan", "SelectArcher", "SelectWizard" })
        {
            GameObject hero = new GameObject(model);
            hero.AddComponent<CapsuleCollider>();
            new GameObject(model + "Model").transform.parent = hero.transform;
            hero.AddComponent<HeroRotate>();
            hero.AddComponent<SelectHeroAnimator>();
        }
        // the menu's sections are the objects that carry them
        ChooseHeroMenu menu = (ChooseHeroMenu)FindObjectOfType(typeof(ChooseHeroMenu));
        LoginSection login = (LoginSection)FindObjectOfType(typeof(LoginSection));
        EnterNameSection enterName = (EnterNameSection)FindObjectOfType(typeof(EnterNameSection));
        if (menu != null && login != null) menu.loginSection = login.gameObject;
        if (menu != null && enterName != null) menu.enterNameScreen = enterName.gameObject;
        if (login != null) login.loginFacebookHint = Label("loginFacebookHint", login.gameObject);
        UIHeroUnlockDetails unlock = (UIHeroUnlockDetails)FindObjectOfType(typeof(UIHeroUnlockDetails));
        UIHeroDetails heroDetails = (UIHeroDetails)FindObjectOfType(typeof(UIHeroDetails));
        SelectHeroSection select = (SelectHeroSection)FindObjectOfType(typeof(SelectHeroSection));
        // the hero details are parts of the leader section
        if (select != null && unlock != null) unlock.transform.parent = select.transform;
        if (select != null && heroDetails != null) heroDetails.transform.parent = select.transform;
        if (unlock != null) unlock.labelCostUnlock = Label("labelCostUnlock", unlock.gameObject);
        UIHeroDetails details = (UIHeroDetails)FindObjectOfType(typeof(UIHeroDetails));
        if (details != null)
        {
            GameObject block = new GameObject("attributesBlock");
            block.transform.parent = details.transform;
            details.attributesBlock = block.AddComponent<UIAttributesBlock>();
            foreach (string field in new[] { "elementLabel", "attackTypeLabel", "levelLabel", "experienceLabel", "attackLabel", "defenceLabel", "hpLabel", "mpLabel" })
            {
                GameObject label = new GameObject(field);
                label.transform.parent = block.transform;
                typeof(UIAttributesBlock).GetField(field).SetValue(details.attributesBlock, label.AddComponent<UILabel>());
            }
        }
    }

    static EmoticonsLabel Label(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.AddComponent<UILabel>();
        return g.AddComponent<EmoticonsLabel>();
    }
}
