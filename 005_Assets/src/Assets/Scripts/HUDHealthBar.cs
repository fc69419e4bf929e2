/*
 * Attaches no behaviour; its only method, Start, is empty.
 */
using UnityEngine;

public class HUDHealthBar : MonoBehaviour {

	void Start () {
	
	}
}
