/*
 * When a collider with a Hero component enters the trigger, seven of ten random draws make
 * volumeLight flicker by fading its _TintColor alpha.
 */
using UnityEngine;

public class TriggerBlinkLight : MonoBehaviour {
	
	public GameObject volumeLight;
	
	private void OnTriggerEnter(Collider other) {
		
		if (other.gameObject.GetComponent<Hero>() != null) {
			if (Random.Range(0,10) < 7) {// => 70% chances
				BlinkLight();
			}
		}
		
	}
	
	private void BlinkLight() {
		if (volumeLight.renderer.material.HasProperty("_TintColor")) {
			// All six fades are queued at once with delays staggered by 0.1 s and alternate alpha
			// 0 and 1, so the light blinks three times over 0.6 s and ends fully opaque.
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 0.0f, "delay", 0.0f, "time", 0.1f));
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 1.0f, "delay", 0.1f, "time", 0.1f));
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 0.0f, "delay", 0.2f, "time", 0.1f));
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 1.0f, "delay", 0.3f, "time", 0.1f));
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 0.0f, "delay", 0.4f, "time", 0.1f));
			iTween.FadeTo(volumeLight, iTween.Hash("NamedColorValue", "_TintColor", "alpha", 1.0f, "delay", 0.5f, "time", 0.1f));
		}
	}
}
