/*
 * Runs a one-off rescue scene that drives a PlayMaker state machine on the same object. If the
 * forest tutorial is already done, Awake removes the scene at once. Otherwise the hero entering
 * the trigger sends "OnTriggerEnter" to the state machine, StartDialog builds and starts the
 * conversation, and its end sends "DialogFinished". StartFinishRescue then teleports the persons
 * away, frees the hero, syncs progress and destroys the scene.
 */
using UnityEngine;

public class RescueScript : MonoBehaviour
{
    public string propertyKey;
    public GameObject[] persons;
    public int[] talkerNumber;
    public Transform dialogPosition;
    public ParticleSystem teleportEffectPrefab;
    private PlayMakerFSM playMakerFSM;
    private float defaultHeroSpeed = 4.0f;

    void Awake()
    {
        // Destroy is deferred to the end of the frame, so the loop over persons still runs after
        // the object's own Destroy call.
        if (AccountState.Progress.ForestTutorial)
        {
            Destroy(this.gameObject);
            for (int i = 0; i < persons.Length; i++)
            {
                Destroy(persons[i]);
            }
            return;
        }
        playMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == Hero.Unit.gameObject)
        {
            playMakerFSM.Fsm.Event("OnTriggerEnter");
        }
    }

    public void StartDialog()
    {
        Hero.Unit.ForcePosition(dialogPosition);
        Hero.Unit.LookAt(persons[0]);
        Statistics.AddFlurryEvent("ForestTutorial.Step." + propertyKey);
        // Talker index 0 is the hero and person k is index k+1, so every talkerNumber entry must
        // lie between 0 and persons.Length.
        Dialog2 dialog = Dialog2.Create(this).AddTalker(Hero.Unit.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f);
        foreach (var person in persons)
        {
            dialog.AddTalker(person.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f);
        }
        // One flag per talker index. The first phrase of each talker plays a speech sound. For
        // example, with talkerNumber {0,1,0,2}, phrases 0, 1 and 3 get sounds and phrase 2 does
        // not.
        bool[] phrasePersonCorrect = new bool[persons.Length + 1];
        for (int i = 0; i < talkerNumber.Length; i++)
        {
            if (!phrasePersonCorrect[talkerNumber[i]])
            {
                // The key uses the phrase's position i, so talkerNumber index 2 reads
                // "NPC:<propertyKey>.Phrase2".
                dialog.AddPhrase(new Dialog2.Phrase(talkerNumber[i], string.Format("NPC:{0}.Phrase{1}", propertyKey, i), 0.0f, new DialogAction[] {
                    talkerNumber[i] == 0
                        ? Hero.Unit.PlaySoundAction("SpeechSFX")
                        : SoundEffects.PlaySoundAction("SpeechSFX", persons[talkerNumber[i]-1].GetComponent<SoundEffects>())
                }));
                phrasePersonCorrect[talkerNumber[i]] = true;
            }
            else
            {
                dialog.AddPhrase(talkerNumber[i], string.Format("NPC:{0}.Phrase{1}", propertyKey, i));
            }
        }
        dialog.OnFinish(() =>
        {
            playMakerFSM.Fsm.Event("DialogFinished");
        });
        StartCoroutine("LetDialogBegin", dialog);
    }

    private System.Collections.IEnumerator LetDialogBegin(Dialog2 dialog)
    {
        // The wait is distance divided by defaultHeroSpeed, so 8 units away gives 2 seconds.
        yield return new WaitForSeconds(Vector3.Distance(dialogPosition.position, Hero.Unit.transform.position) / defaultHeroSpeed);
        dialog.Start();
    }

    public void StartFinishRescue()
    {
        StartCoroutine("FinishRescueAction");
    }

    private System.Collections.IEnumerator FinishRescueAction()
    {
        ParticleSystem effect = null;
        float delay = 1.0f;
        foreach (var person in persons)
        {
            effect = Instantiate(teleportEffectPrefab, person.transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as ParticleSystem;
            effect.transform.parent = DynamicObjectController.DynamicObject;
            effect.Play();
            // Each pass overwrites delay, so the wait uses the last effect's duration. With no
            // persons it stays at 1 second.
            delay = effect.duration;
            // The effect lives for startDelay + duration + startLifetime, so its last particles
            // finish before removal.
            Destroy(effect.gameObject, (effect.startLifetime + effect.duration + effect.startDelay));
        }
         yield return new WaitForSeconds(delay);
        for (int i = 0; i < persons.Length; i++)
        {
            Destroy(persons[i]);
        }
         Hero.Unit.ForcePositionStop();
        AccountState.Progress.SynchronizeWithServer();
        Destroy(this.gameObject);
    }
}
