/*
 * Shows a timeout overlay that shrinks from scale 3000 to 30 over effectTime seconds; when the
 * shrink finishes, the hero dies unless EndEffect destroyed the overlay first.
 */
using UnityEngine;

public class TimeoutEffect : MonoBehaviour {

    public GameObject effectPrefab;
    private GameObject effectObject;
    private float effectTime = 1;

    public void StartEffect()
    {
        effectObject = UIManager.AddUIObjectScaled(effectPrefab, UIManager.TheMainUI.gameObject);
        
        Transform effectTransform = effectObject.transform;
        Vector3 pos = effectTransform.localPosition;
        effectTransform.localPosition = new Vector3(pos.x, pos.y, -3);
        effectTransform.localScale = new Vector3(3000, 3000, 1);

        // iTween calls FinishEffect by name on this object, so renaming that method breaks the
        // timeout.
        iTween.ScaleTo(effectObject, iTween.Hash("scale", new Vector3(30,30,1), "time", effectTime, "oncompletetarget", gameObject, "oncomplete", "FinishEffect")); 

    }

    public void EndEffect()
    {
        Destroy(effectObject);
    }

    private void FinishEffect()
    {
        // After EndEffect, Unity treats the destroyed overlay as null, so a cancelled timeout
        // spares the hero.
        if (effectObject == null) return;
        Hero.Unit.Suicide();
    }

}
