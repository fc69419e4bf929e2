/*
 * Configures a result entry: it shows the craft level and fades the image, plus the amount label
 * when set, with alpha tweens.
 */
using UnityEngine;


public class ResultItem : MonoBehaviour
{
    public UIDragPanelContents pContents;
    public UISprite image;
    public GameObject labelBlock;
    public UILabel amount;

    public GameObject craftBlock;
    public UILabel craftLabel;

    public void SetCraftLevels(int level)
    {
        craftBlock.SetActive(true);
        craftLabel.text = level.ToString();
    }

    public void TweenA(float _from, float to, float time)
    {
        TweenAlpha ta=UITweener.Begin<TweenAlpha>(image.gameObject,  time);
        ta.from = _from;
        ta.to = to;
        if (amount != null)
        {
            TweenAlpha amTA=UITweener.Begin<TweenAlpha>(amount.gameObject, time);
            amTA.from = _from;
            amTA.to = to;
        }
    }

    /// <summary>
    /// Reverses the tweens that TweenA started; before any TweenAlpha exists on the image,
    /// GetComponent returns null and Toggle throws.
    /// </summary>
    public void ToggleTween()
    {
        TweenAlpha ta = image.GetComponent<TweenAlpha>();
        ta.Toggle();
        if (amount != null)
        {
            TweenAlpha amTA = amount.GetComponent<TweenAlpha>();
            amTA.Toggle();
        }
    }
}
