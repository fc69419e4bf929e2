using UnityEngine;

public class footSteps : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	
	}
	
	// Update is called once per frame, emit the ring vector from the character orientation
	void Update () {
		particleSystem.startRotation = transform.eulerAngles.y*Mathf.Deg2Rad;	
	}
}
