/*
 * Plays the staggered trail effects for the wizard's attack animations. StartAnimation maps an
 * animation name to a coroutine that switches three effect objects on and off in a short
 * overlapping sequence, and StopAnimation stops all coroutines and hides every effect. Names with
 * no match start nothing.
 */
using UnityEngine;
using System.Collections;

using System;
using Common;
using Obravel.CommonUnity3d;

public class WizardTrailEffects : BaseAnimationEffect {
	
	/// <summary>
	/// Three objects per attack: indices 0-2 for attack2, 3-5 for attack3 and 6-8 for attack4, so
	/// at least nine entries are needed.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// Same layout as effects, for giantattack1 to giantattack3; it also needs at least nine
	/// entries.
	/// </summary>
	public GameObject[] giantEffect;

	public override void StartAnimation(string name) {

		if (name.Equals("attack2")) {
			StartCoroutine("OnAttack2");
		}
		if (name.Equals("attack3")) {
			StartCoroutine("OnAttack3");
		}
		if (name.Equals("attack4")) {
			StartCoroutine("OnAttack4");
		}
		if (name.Equals("giantattack1")) {
			StartCoroutine("OnGiantAttack1");
		}
		if (name.Equals("giantattack2")) {
			StartCoroutine("OnGiantAttack2");
		}
		if (name.Equals("giantattack3")) {
			StartCoroutine("OnGiantAttack3");
		}

	}
	
	public override void StopAnimation(string name) {
		// Hiding every object is needed because a coroutine stopped partway through can leave some
		// effects active.
		StopAllCoroutines();
		foreach(GameObject effect in effects) {
			effect.SetActive(false);
		}
		
		foreach(GameObject effect in giantEffect) {
			effect.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each sequence shows A, then B, then swaps A for C, then hides B and C; here it runs 0.065 +
	/// 4 * 0.04 = 0.225 s.
	/// </summary>
	IEnumerator OnAttack2() {
		yield return  new WaitForSeconds(0.065f);
		effects[0].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[1].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[0].SetActive(false);
		effects[2].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[1].SetActive(false);
		yield return  new WaitForSeconds(0.04f);
		effects[2].SetActive(false);

	}
	
	IEnumerator OnAttack3() {
		yield return  new WaitForSeconds(0.2f);
		effects[3].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[4].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[3].SetActive(false);
		effects[5].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[4].SetActive(false);
		yield return  new WaitForSeconds(0.04f);
		effects[5].SetActive(false);
	}

	/// <summary>
	/// Its last two steps wait 0.06 s, so this runs 0.2 + 0.04 + 0.04 + 0.06 + 0.06 = 0.4 s.
	/// </summary>
	IEnumerator OnAttack4() {
		yield return  new WaitForSeconds(0.2f);
		effects[6].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[7].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		effects[6].SetActive(false);
		effects[8].SetActive(true);
		yield return  new WaitForSeconds(0.06f);
		effects[7].SetActive(false);
		yield return  new WaitForSeconds(0.06f);
		effects[8].SetActive(false);

	}

	IEnumerator OnGiantAttack1() {
		yield return  new WaitForSeconds(0.065f);
		giantEffect[0].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[1].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[0].SetActive(false);
		giantEffect[2].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[1].SetActive(false);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[2].SetActive(false);

	}
	
	/// <summary>
	/// Waits 0.25 s before it starts, longer than the normal attack3 sequence.
	/// </summary>
	IEnumerator OnGiantAttack2() {
		yield return  new WaitForSeconds(0.25f);
		giantEffect[3].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[4].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[3].SetActive(false);
		giantEffect[5].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[4].SetActive(false);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[5].SetActive(false);
	}
	
	IEnumerator OnGiantAttack3() {
		yield return  new WaitForSeconds(0.2f);
		giantEffect[6].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[7].SetActive(true);
		yield return  new WaitForSeconds(0.04f);
		giantEffect[6].SetActive(false);
		giantEffect[8].SetActive(true);
		yield return  new WaitForSeconds(0.06f);
		giantEffect[7].SetActive(false);
		yield return  new WaitForSeconds(0.06f);
		giantEffect[8].SetActive(false);
	}
}
