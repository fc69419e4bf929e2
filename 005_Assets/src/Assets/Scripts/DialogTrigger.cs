/*
 * Shows a random NPC greeting when the hero enters this trigger collider. A static flag holds off
 * every trigger for one second after any greeting begins, while a per-instance flag blocks repeats
 * until the dialog's finish callback clears it.
 */
using Common.Types;
using UnityEngine;
using Common;

public class DialogTrigger : MonoBehaviour 
{
    /// <summary>
    /// Shared by all instances; EnableDialog restores it when invoked one second later.
    /// </summary>
    private static bool dialogGlobalAvailable = true;
    public NpcType npcType;
    public int maxPhraseCount=1;
    
    private bool dialogShowing;

    private NPCSignPanel sign;

	void Start () 
    {
        sign = transform.parent.GetComponentInChildren<NPCSignPanel>();
	}


    private void EnableDialog()
    {
        dialogGlobalAvailable = true;
    }

	void OnTriggerEnter(Collider other) 
    {
        if (Hero.instance != null && other.gameObject == Hero.instance.gameObject && !dialogShowing && dialogGlobalAvailable)
        {
            dialogShowing = true;
            dialogGlobalAvailable = false;
            Invoke("EnableDialog", 1);

            // Integer Random.Range excludes its upper bound, so maxPhraseCount 3 gives 0, 1 or 2.
            int phraseNum = Random.Range(0, maxPhraseCount);

            string id = string.Format("NPC:NPC.{0}.HelloMsg{1}", (int)npcType, phraseNum);
            
            GameObject signDialogObject = gameObject;
            if(sign != null)
            {
                signDialogObject = sign.DialogPanel.gameObject;
            }

            // Missing text only resets dialogShowing; the global lock still waits for
            // EnableDialog.
            if (!Language.Has(id)) { dialogShowing = false; return; }

            Dialog2.Create(this, false).AddTalker(signDialogObject, 1.5f).AddPhrase(0,id, 3).OnFinish(DialogFinished).Start();
            SoundEffects s = GetComponent<SoundEffects>();
            if (s != null)
            {
                s.PlaySFX("SpeechSFX");
            }
        }
    }

    void DialogFinished()
    {
        dialogShowing = false;
    }
}
