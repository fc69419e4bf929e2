/*
 * Runs the forest arena tutorial, unless the account's progress already records it as done, in
 * which case Awake removes both this object and the arena master. Otherwise a PlayMaker state
 * machine drives the steps. The hero entering the trigger sends it OnTriggerEnter.
 * StartTutorialDialog pins the hero in place and plays the master's dialog. The end of the dialog
 * sends DialogFinished back and shows the abilities block. StartFinishTutorial plays a teleport
 * effect, removes the master, releases the hero and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class ForestTutorialScript : MonoBehaviour 
{
	public ParticleSystem teleportEffectPrefab;
	public GameObject arenaMaster;
	public Transform tutorialDialogPosition;

	private PlayMakerFSM playMakerFSM;

	#region UnityMethods

	private void Awake()
	{
		if(AccountState.Progress.ForestTutorial)
		{
			// The arena master is a separate object, so it has to be destroyed explicitly along
			// with this one.
			Destroy(this.gameObject);
			Destroy(arenaMaster);
			
			return;
		}
		else
		{
			playMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the hero's own collider advances the machine; party members and other colliders are
		// ignored.
		if (other.gameObject == Hero.Unit.gameObject)
		{
			playMakerFSM.Fsm.Event("OnTriggerEnter");
		}
	}

	#endregion

	#region Methods

	public void StartTutorialDialog()
	{
		// Pins the hero at the dialog spot; ForcePositionStop in FinishTutorial releases the hero.
		Hero.Unit.ForcePosition(tutorialDialogPosition);
		Hero.Unit.LookAt(arenaMaster);

		DialogAction otherTalkerSpeechSFX = new DialogAction(() =>
		                                    {
			SoundEffects soundEffects = Hero.Unit.GetComponentInChildren<SoundEffects>();
			if(soundEffects != null)
			{
				soundEffects.PlaySFX("SpeechSFX");
			}
		});

		Statistics.AddFlurryEvent("ForestTutorial.Step.SkillMaster");
		arenaMaster.GetComponent<SoundEffects>().PlaySFX("SpeechSFX");
		// Talker index 0 is the arena master and 1 is the hero. Phrases 0–4 are the master's, and
		// the hero's closing phrase 5 plays the hero's speech sound.
		Dialog2.Create(this).
			AddTalker(arenaMaster.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f).
			AddTalker(Hero.Unit.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f).
			AddPhrase(0, "NPC:ForestTutorial.Dialog.Phrase0", 0).
			AddPhrase(0, "NPC:ForestTutorial.Dialog.Phrase1", 0).
			AddPhrase(0, "NPC:ForestTutorial.Dialog.Phrase2", 0).
			AddPhrase(0, "NPC:ForestTutorial.Dialog.Phrase3", 0).
			AddPhrase(0, "NPC:ForestTutorial.Dialog.Phrase4", 0).
			AddPhrase(new Dialog2.Phrase(1, "NPC:ForestTutorial.Dialog.Phrase5", 0, new DialogAction[]
			                            {
				otherTalkerSpeechSFX
			})).
			OnFinish(()=>
			         {
				playMakerFSM.Fsm.Event("DialogFinished");
				UIManager.TheMainUI.abilitiesBlock.SetActive(true);
			}).
			Start();
	}

	public void StartFinishTutorial()
	{
		// Started by name, so renaming the coroutine breaks this call silently.
		StartCoroutine("FinishTutorial");
	}

	#endregion

	#region Coroutines

	private IEnumerator FinishTutorial()
	{
		// Spawned at the master's position and rotated -90 degrees about X.
		var effect = Instantiate(teleportEffectPrefab, arenaMaster.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as ParticleSystem;
		effect.transform.parent = DynamicObjectController.DynamicObject;
		effect.Play();
		// Destroyed after the full particle lifetime. For example, a 1 s startLifetime, 2 s
		// duration and 0.5 s startDelay remove the effect after 3.5 s.
		Destroy(effect.gameObject, effect.startLifetime + effect.duration + effect.startDelay);
		// Waits only for the emission duration, so the master disappears while its particles are
		// still fading.
		yield return new WaitForSeconds(effect.duration);
		Destroy(arenaMaster);
		Hero.Unit.ForcePositionStop();
		Destroy(this.gameObject);
	}

	#endregion
}
