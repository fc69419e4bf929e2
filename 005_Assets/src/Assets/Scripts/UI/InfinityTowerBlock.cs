/*
 * Tower countdown label with timer icon. The label blinks through its TweenColor, and stopping the
 * blink resets it to the tween's start color.
 */
using UnityEngine;

public class InfinityTowerBlock : MonoBehaviour {

    public UILabel timeLabel;
 
    public GameObject timerIcon; 
    
    private TweenColor tweenColor;

    private void Awake()
    {
        tweenColor = timeLabel.GetComponent<TweenColor>();
    }

    /// <summary>
    /// Acts on the label and icon of UIManager.TheMainUI.TowerStats, not on this instance's fields.
    /// </summary>
    public void Visible(bool visible)
    {
        UIManager.TheMainUI.TowerStats.timeLabel.enabled = visible;
        UIManager.TheMainUI.TowerStats.timerIcon.SetActive(visible);
    }
    
    public void BlinkEffect(bool active)
    {
        if (tweenColor != null)
        {
            tweenColor.enabled = active;
            if (!active)
            {
                timeLabel.color = tweenColor.from;
            }
        }
    }
}
