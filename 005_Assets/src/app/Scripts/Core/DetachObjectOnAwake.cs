/*
 * On awake, moves the named child to a fixed world point with the configured rotation, unparents
 * it and destroys it five seconds later.
 */
using UnityEngine;

public class DetachObjectOnAwake : MonoBehaviour {

    public Vector3 objectRotation;
    public string objectName;

	void Awake()
	{
        GameObject att = gameObject.transform.FindChild(objectName).gameObject;
	    att.transform.position = new Vector3(0, -0.4f, 0);
        att.transform.rotation = Quaternion.Euler(objectRotation);
        att.transform.parent = null;
        Destroy(att, 5);
	}
}
