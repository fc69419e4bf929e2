/*
 * Fills a map flag label with text, an optional sign, an arrow and a hero avatar. Hiding the
 * avatar moves the sign to the center, and showing a hero again restores the sign's earlier
 * offset.
 */
using UnityEngine;
using Common.Types;

public class FlagLabel : MonoBehaviour
{
    public UILabel label;
    public GameObject signObject;
    public GameObject arrowObject;
    public UISprite heroAvatar;
    private float previourSignX;

    public void SetLabel(string text, bool isSign, bool isArrow, HeroType hero)
    {
        label.text = text;
        ShowSign(isSign);
        ShowHero(hero);
        ShowArrow(isArrow);
    }

    public void ShowHero(HeroType hero)
    {
        heroAvatar.gameObject.SetActive(hero != HeroType.Any);
        // Sprite names are 1-based: a HeroType whose byte value is 0 maps to char1.
        heroAvatar.spriteName = "char" + ((byte) hero + 1);
        heroAvatar.MakePixelPerfect();

        // The old sign x is saved before centering so that a later hero can put it back; a saved
        // value of 0 skips the restore.
        if (hero == HeroType.Any)
        {
            Vector3 localPos = signObject.transform.localPosition;
            previourSignX = localPos.x;
            localPos.x = 0;
            signObject.transform.localPosition = localPos;
        }
        else if (previourSignX != 0)
        {
            Vector3 localPos = signObject.transform.localPosition;
            localPos.x = previourSignX;
            signObject.transform.localPosition = localPos;
        }
    }

    public void ShowSign(bool show)
    {
        signObject.SetActive(show);
    }

    public void ShowArrow(bool show)
    {
        arrowObject.SetActive(show);
    }
}
