/*
 * Plays the arrival side of a teleport as a timed coroutine. Do fades the screen, holds the hero
 * in place, switches the main camera to cinematic mode, and hides every hero character behind a
 * particle burst. A second later it shows the characters again, fades back, and restores the
 * camera and movement. TeleportFinished then walks the hero to a random arrival point and
 * re-enables the teleport's collider.
 */
using System;
using System.Collections;
using UnityEngine;

public class TeleportArriveScript : MonoBehaviour {
	public Teleport teleport;
	public ParticleSystem teleportEffectPrefab;
	public Transform[] heroPositionAfterTeleport;
	
	public virtual void PlayScript(){
		StartCoroutine(Do());
	}
	
	protected virtual IEnumerator Do(){
		CinematicCameraAction startCinematicCamera = new CinematicCameraAction(Camera.main, true, true);
		CinematicCameraAction stopCinematicCamera = new CinematicCameraAction(Camera.main, false, false);
		
		UIManager.Fade(false, true);
		Hero.Unit.ForceCurrentPosition();
		
		startCinematicCamera.Perform();
		
		foreach (BaseCharacter character in Hero.Characters)
        {
            character.gameObject.SetActive(false);
		
			// Each burst is parented under the dynamic object root and destroyed after 4 s, which
			// outlasts the 2.5 s of waits in this coroutine.
			ParticleSystem teleportEffect = Instantiate(teleportEffectPrefab, character.transform.position, Quaternion.Euler(-90f, 0f, 0f)) as ParticleSystem;
			teleportEffect.transform.parent = DynamicObjectController.DynamicObject;
			teleportEffect.Play();
			Destroy(teleportEffect.gameObject, 4.0f);
        }
		
		yield return new WaitForSeconds(1.0f);
        
        foreach (BaseCharacter character in Hero.Characters)
        {
            character.gameObject.SetActive(true);
        }

		yield return new WaitForSeconds(1.0f);
		
		UIManager.Fade(true, false);
		
		yield return new WaitForSeconds(0.5f);
		
		stopCinematicCamera.Perform();
		
		Hero.Unit.ForcePositionStop();
		
		yield return StartCoroutine(TeleportFinished());
	}
	
	protected virtual IEnumerator TeleportFinished() {
		if (heroPositionAfterTeleport.Length > 0) {
			Transform tran = heroPositionAfterTeleport[UnityEngine.Random.Range(0, heroPositionAfterTeleport.Length)];
			// Compares distances from the world origin rounded to whole units, not the positions
			// themselves; the hero is walked over only when those differ.
			if (Mathf.Round(Hero.Position.magnitude) != Mathf.Round(tran.position.magnitude)) {
				Hero.Unit.ForcePosition(tran);
				// Waits as if walking at 4 units per second, so 10 units takes 2.5 s; Hero.Unit is
				// checked again after the wait before the forced movement stops.
				yield return new WaitForSeconds(Vector3.Distance(Hero.Unit.transform.position, tran.position) / 4.0f);
				if (Hero.Unit != null) {
					Hero.Unit.ForcePositionStop();
				}
			}
		}
		// The collider is re-enabled last, after any forced walk has ended.
		if (teleport != null) {
			teleport.collider.enabled = true;
		}
	}
}
