/*
 * The first time a hero enters, tells the receiver to start the tutorial dialog.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour 
{
	public GameObject receiver;
	
	bool once;

	void OnTriggerEnter(Collider other)
	{
		if(!once && other.gameObject.GetComponent<Hero>() != null)
		{
			once = true;
			receiver.SendMessage("StartTutorialDialog");
		}
	}
}
