using Common;
using Common.Types;
using UnityEngine;

/// <summary>MainMenu's main screen: the leader's profile, the Play/Change/Logout buttons and the social bonus hint.</summary>
public class StartMenuSectionUI : MonoBehaviour
{
    public UILabel partyNameLabel;
    public UILabel heroLabel;
    public UILabel fundsLabel;
    public GameObject socialBonusSection;
    public UILabel socialBonusLabel;

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void UpdateProfile()
    {
        var hero = AccountState.CurrentHero;
        if (partyNameLabel != null) partyNameLabel.text = AccountState.UserInfo.PartyName;
        if (heroLabel != null && hero != null) heroLabel.text = hero.Type.Name() + " " + Language.Get("General.Level") + " " + hero.Level;
        if (fundsLabel != null) fundsLabel.text = AccountState.UserInfo.Funds.ToPriceStr();
    }

    public void UpdateSocialBonusSection()
    {
        bool show = !CredentialsManager.Instance.SocialBonusReceived;
        if (socialBonusSection != null) socialBonusSection.SetActive(show);
        if (socialBonusLabel != null) socialBonusLabel.text = SocialHelper.SocialConnectFunds().ToPriceStr();
    }
}
