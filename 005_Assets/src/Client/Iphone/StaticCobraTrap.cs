/*
 * A static trap that also flashes a highlight object when started.
 */
using System.Collections;
using UnityEngine;

public class StaticCobraTrap : StaticTrap
{
    public GameObject highlightEffectObject;

    public override void StartTrap(float duration)
    {
        base.StartTrap(duration);
        StartCoroutine(ShowHighlightEffect(0.8f, highlightEffectObject));
    }
    
    /// <summary>
    /// Raises the _TintColor alpha by the frame time until it reaches 1, which takes about one
    /// second from zero. It then holds for delayToHide and lowers the alpha the same way. An alpha
    /// that is already 1 skips the fade-in. The effect object needs a Renderer.
    /// </summary>
    private IEnumerator ShowHighlightEffect(float delayToHide, GameObject effect)
    {
        var rend = effect.GetComponent<Renderer>();
        var col = rend.material.GetColor("_TintColor");
        while (col.a < 1)
        {
            col.a += Time.deltaTime;
            rend.material.SetColor("_TintColor", col);
            yield return new WaitForEndOfFrame();
        }
        
        yield return new WaitForSeconds(delayToHide);
        while (col.a > 0)
        {
            col.a -= Time.deltaTime;
            rend.material.SetColor("_TintColor", col);
            yield return new WaitForEndOfFrame();
        }
    }
}
