/*
 * When the toggle becomes checked, this button makes its quest list rebuild its slots one
 * fixed-update step later.
 */
using UnityEngine;
using System.Collections;

public class QuestFilterButton : MonoBehaviour {
    public QuestList container;

    void OnActivate(bool isChecked) {
        // Unchecking does nothing.
        if (isChecked) {
            StartCoroutine(DoFilter());
        }
    }

    IEnumerator DoFilter() {
        // Waits one physics step before rebuilding the list.
        yield return new WaitForFixedUpdate();
        container.Filter(Common.Types.SlotType.None);

    }
}
