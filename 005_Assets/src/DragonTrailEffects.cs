/*
 * Runs trail effects for the specialMelee1 animation: starting it runs a coroutine that, 1.8 s in,
 * turns the first three effects on and off in 0.06 s steps. Stopping any animation hides every
 * effect.
 */
using UnityEngine;
using System.Collections;

public class DragonTrailEffects : BaseAnimationEffect
{
	public GameObject[] effects;

	[ExecuteInEditMode]
	protected override void Start()
	{
		base.Start();
	}

	public override void StartAnimation(string name)
	{
		if(name.Equals("specialMelee1"))
		{
			StartCoroutine("OnSpecialMelee1");
		}
	}
	
	public override void StopAnimation(string name)
	{
		if(name.Equals("specialMelee1"))
		{
			// Stopping by name matches the string used in StartCoroutine.
			StopCoroutine("OnSpecialMelee1");
		}

		foreach(GameObject o in effects)
		{
			o.SetActive(false);
		}
	}
		
	/// <summary>
	/// Uses effects 0 to 2, so the array needs at least three entries.
	/// </summary>
	IEnumerator OnSpecialMelee1()
	{
		yield return new WaitForSeconds(1.8f);
		
		effects[0].SetActive(true);
		yield return new WaitForSeconds(0.06f);

		effects[1].SetActive(true);
		yield return new WaitForSeconds(0.06f);

		effects[0].SetActive(false);
		effects[2].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		
		effects[1].SetActive(false);
		yield return new WaitForSeconds(0.06f);

		foreach(GameObject o in effects)
		{
			o.SetActive(false);
		}
	}
}
