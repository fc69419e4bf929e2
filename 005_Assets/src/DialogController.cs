/*
 * Runs an NPC dialog the first time the hero enters the trigger. The hero is first moved to
 * dialogPosition and turned toward the talker. The dialog starts after the estimated walking time.
 * When the dialog finishes, the hero is released, a teleport effect plays at the talker, and the
 * talker is destroyed once the effect ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class DialogController : MonoBehaviour
{
	public int phraseCount = 5;
	public string npcName = "TimedMission";
	public ParticleSystem teleportEffectPrefab;
	public GameObject talker;
	public Transform dialogPosition;

	/// <summary>
	/// Cleared on the first hero entry, so each instance starts its dialog only once.
	/// </summary>
	protected bool once = true;

	protected virtual void OnTriggerEnter(Collider other)
	{		
		if(other.gameObject == Hero.instance.gameObject && once) {
			once = false;
			Hero.Unit.ForcePosition(dialogPosition);
			Hero.Unit.LookAt(talker);
			// The delay is distance divided by agent speed, so it roughly matches the hero's
			// arrival; for example, 6 units at speed 3 gives 2 seconds.
			Invoke("StartDialog", Vector3.Distance(Hero.Position, dialogPosition.position) / Hero.Unit.navMeshAgent.speed);				
		}
	}
			
	protected virtual void StartDialog ()
	{
		Dialog2 dialog = Dialog2.Create(this, false);
		dialog.AddTalker(talker.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f);

		// Phrase keys put the index second, for example NPC:TimedMission.Phrase.0 through
		// NPC:TimedMission.Phrase.4 with the default five phrases.
		for(int i = 0; i < phraseCount; ++ i)
			dialog.AddPhrase(0, string.Format("NPC:{1}.Phrase.{0}", i, npcName), 0);
			
		dialog.OnFinish(delegate() { 			
			StartCoroutine(EndDialogAction());
		});			
		
		dialog.Start();		
	}
	
	protected virtual IEnumerator EndDialogAction ()
	{
		Hero.Unit.ForcePositionStop();
		OnEndDialogAdditionalAction();
		ParticleSystem effect = Instantiate(teleportEffectPrefab, talker.transform.position, Quaternion.Euler(new Vector3(-90f, 0, 0))) as ParticleSystem;
        effect.Play ();	

		// Both the effect and the talker are destroyed only after this wait.
		float delay = effect.duration;		
		yield return new WaitForSeconds (delay);

		Destroy (effect.gameObject);
		Destroy(talker);
    }

    /// <summary>
    /// Hook for subclasses that runs after the hero is released and before the teleport effect
    /// spawns.
    /// </summary>
    protected virtual void OnEndDialogAdditionalAction()
    {

    }
}
