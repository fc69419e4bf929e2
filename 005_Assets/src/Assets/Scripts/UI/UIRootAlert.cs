/*
 * Feeds the input manager once per frame while this component is enabled.
 */
using UnityEngine;

public class UIRootAlert : MonoBehaviour
{
    void Update()
    {
        InputManager.ProcessInput();
    }
}
