/*
 * Creates one dialog block under each listed person on start, resets the block's panel to local
 * zero, and moves the block onto the person's DialogPosition child.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogInit : MonoBehaviour
{
    public GameObject dialogBlockPrefab;
    public List<GameObject> persons;

	private void Start ()
    {   
	    foreach (var person in persons)
	    {
	        var blockGo = NGUITools.AddChild(person, dialogBlockPrefab);
            blockGo.GetComponent<DialogBlock>().DialogPanel.transform.localPosition = Vector3.zero;
	        blockGo.transform.position = person.transform.FindChild("DialogPosition").position;
	    }
    }
}
