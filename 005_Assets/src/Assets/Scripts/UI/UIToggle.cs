/*
 * Hides a list of objects on one click and restores them on the next. The first click records each
 * object's active state before deactivating it. The second puts those recorded states back, so
 * objects that were already hidden stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public List<GameObject> uiObects;
    private bool[] initialValues;
    private bool isSwitch;


    void Awake()
    {
        isSwitch = false;
    }

    public void OnClick()
    {
        if (!isSwitch)
        {
            initialValues = new bool[uiObects.Count];
            for (int i = 0; i < uiObects.Count; i++)
            {
                initialValues[i] = uiObects[i].activeSelf;
                uiObects[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < uiObects.Count; i++)
            {
                uiObects[i].SetActive(initialValues[i]);
            }
        }
        isSwitch = !isSwitch;
    }


}
