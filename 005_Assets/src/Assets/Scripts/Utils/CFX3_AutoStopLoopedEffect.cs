/*
 * Counts down effectDuration seconds from each enable. It then stops the particle system and its
 * children, and disables a CFX3_Demo_Translate on the same object if one is present. The stop
 * happens once per enable, because the timer stays at or below zero until OnEnable resets it.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	
	private float d;
	
	void OnEnable()
	{
		d = effectDuration;
	}

	void Update()
	{
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				particleSystem.Stop(true);

				CFX3_Demo_Translate demoTranslate = gameObject.GetComponent<CFX3_Demo_Translate>();
				if (demoTranslate != null)
				{
					demoTranslate.enabled = false;
				}
			}
		}
	}
}
