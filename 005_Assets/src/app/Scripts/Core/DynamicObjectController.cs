/*
 * Lazily creates a root object named Dynamic and returns its transform, creating a new one once
 * the old one is destroyed.
 */
using UnityEngine;

public class DynamicObjectController
{
    private static GameObject _dynamicObject;

    public static Transform DynamicObject
    {
        get
        {
            if (_dynamicObject == null)
            {
                _dynamicObject = new GameObject("Dynamic");
            }
            return _dynamicObject.transform;
        }
    }
}
