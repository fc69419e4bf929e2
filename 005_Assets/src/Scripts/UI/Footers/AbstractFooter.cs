using UnityEngine;
using static NPC;

/// <summary>
/// Abstract footer, included two buttons by default.
/// </summary>
public abstract class AbstractFooter : MonoBehaviour
{
    public UILabel counterLevel;

    public GameObject buyButton;
    public GameObject buyButtonDisabled;

    /// <summary>
    /// Process screen appear event
    /// </summary>
    /// <param name="screen">Appearing screen</param>
    public abstract void OnScreenAppear(NPC.ScreenNames screen);
    /// <summary>
    /// Process button click
    /// </summary>
    protected abstract void OnClickBuy();
    
    protected virtual void Start()
    {
        UpdateFooterStats();
    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void Update()
    {
        UpdateFooterStats();
    }

    /// <summary>
    /// Do nothing by default. Override to implement logic here.
    /// </summary>
    protected virtual void UpdateFooterStats()
    {
    }
}
