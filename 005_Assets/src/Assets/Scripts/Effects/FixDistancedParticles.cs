/*
 * Clears this object's particle system at the end of its first frame, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class FixDistancedParticles : MonoBehaviour {

	void Start () {
		StartCoroutine ("ClearAfterFrame");
	}

	IEnumerator ClearAfterFrame() {
		yield return new WaitForEndOfFrame ();
		particleSystem.Clear ();
	}

}
