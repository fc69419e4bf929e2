/*
 * Starts an elevator ride when the player's own hero stays inside this trigger for 0.75 seconds
 * and no level change is already running. At that point the hero is snapped to the elevator's
 * position and the level-choice popup opens. Leaving the trigger earlier cancels the pending
 * start.
 */
using UnityEngine;
using System.Collections;
using Epic.Data.Common;
using Common.Operations.RequestAndResponse;
using Common.Types;


public class ElevatorTrigger : MonoBehaviour
{
	public GameObject chooseLevelUIPrefab;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == Hero.instance.gameObject && !Elevator.changingLevel)
		{
            if (AccountState.IsCastleOff)
            {
                AlertManager.ShowAlertLang("Errors:CastleOffFeature");
                return;
            }

			// Started by name so that OnTriggerExit can stop it with the same string.
			StartCoroutine("StartElevator");
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == Hero.instance.gameObject)
		{
			StopCoroutine("StartElevator");
		}
	}
	
	IEnumerator StartElevator()
	{
		yield return new WaitForSeconds(0.75f);
        Hero.Unit.ForcePosition(Elevator.Instance.elevatorPosition);
        PopUpController.OpenPopUp(Popups.ChooseLevel, false, "GUI", true);
    }

}
