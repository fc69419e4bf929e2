/*
 * Destroys its object once the child particle system's duration plus start lifetime has passed.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {
	void Start () {
	    ParticleSystem sys = gameObject.GetComponentInChildren<ParticleSystem>();
        Destroy(gameObject, sys.duration+sys.startLifetime);
	}
}
