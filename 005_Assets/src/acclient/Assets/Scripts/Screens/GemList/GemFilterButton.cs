/*
 * Ties a checkbox to one element type. When NGUI reports it checked, the button waits for the next
 * fixed update and then asks gemList to filter by that type. SetChecked finds the checkbox lazily
 * and sets both its initial and current state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.ByteParser;
using Obravel.Logger;
using Obravel.Storage;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;

public class GemFilterButton : MonoBehaviour
{
    public GemList gemList;
    public Element type;
    public UICheckbox checkbox;
    
    public void SetChecked(bool value)
    {
        if (checkbox == null)
        {
            checkbox = gameObject.GetComponent<UICheckbox>();
        }
        // Both fields are set so the value holds whether or not the checkbox has initialised yet.
        checkbox.startsChecked = value;
        checkbox.isChecked = value;
    }

    void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            StartCoroutine(DoFilter());
        }
    }

    IEnumerator DoFilter()
    {
        yield return new WaitForFixedUpdate();
        gemList.Filter(type);
    }
}
