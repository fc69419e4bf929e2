/*
 * Resets the hero's global super-power flag once this aura object is destroyed.
 */
using UnityEngine;

public class HeroAura : MonoBehaviour {
	void OnDestroy(){
		Hero.HasSuperPower = false;
	}
}
