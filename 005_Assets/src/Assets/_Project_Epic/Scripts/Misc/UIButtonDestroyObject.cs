/*
 * Destroys the assigned target object when this object receives a click.
 */
using UnityEngine;

public class UIButtonDestroyObject : MonoBehaviour
{

    public GameObject target;

    void OnClick()
    {
        Destroy(target);
    }
}
