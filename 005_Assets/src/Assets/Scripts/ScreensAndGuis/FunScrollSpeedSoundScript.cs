/*
 * Turns this object's AudioSource on only while the parent BaseUnit is in the Click state.
 */
using UnityEngine;

public class FunScrollSpeedSoundScript : MonoBehaviour 
{
	private BaseUnit unit;
	
	#region UnityMethods
	
	private void Start()
	{
		unit = transform.parent.GetComponent<BaseUnit>();
	}
	
	private void Update()
	{
		audio.enabled = unit != null && unit.InState(FiniteStateMachineList.StateId.Click);
	}
	
	#endregion	
}
