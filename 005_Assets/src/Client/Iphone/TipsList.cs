/*
 * Shows tutorial steps in a TutorialScroll one at a time and pauses the game while a step is on
 * screen. Perform shows the next step only after MoveNext has marked the current one finished.
 * CloseAll finishes every step and unpauses.
 */
using UnityEngine;

public class TipsList 
{
    private TutorialScroll tipsPanel;
    private TutorialScroll.TutorialStep[] dialogs;

    private int currentPhrase;
    private bool nextTip;
    
    public TipsList(TutorialScroll tutorialScroll, params TutorialScroll.TutorialStep[] dialogs)
    {
        this.dialogs = dialogs;
        
        tipsPanel = tutorialScroll;
        nextTip = true;
        // Starting at -1 makes the first Perform show step 0.
        currentPhrase = -1;
        
        AlertManager.HideHUDText();
    }

    public bool Perform()
    {
        TimeScaleManager.Pause(true);
        
        // Once the last step has been shown, no new step appears.
        if (currentPhrase < dialogs.Length - 1)
        {
            tipsPanel.tipsDelegate = this;
            
            if (nextTip)
            {
                nextTip = false;
                
                ++currentPhrase;
                tipsPanel.UpdateInfo(dialogs[currentPhrase]);

                tipsPanel.gameObject.SetActive(true);
            }
        }

        return true;
    }

    /// <summary>
    /// A step must have been shown first, since index -1 is out of range. If steps remain, the game
    /// stays paused and the panel stays open for the next Perform; after the last step both are
    /// released.
    /// </summary>
    public void MoveNext()
    {
        dialogs[currentPhrase].isFinished = true;
        
        bool hasNextPhrase = currentPhrase < dialogs.Length - 1;
        
        TimeScaleManager.Pause(hasNextPhrase);
        tipsPanel.gameObject.SetActive(hasNextPhrase);
        
        nextTip = true;
    }

    public void CloseAll()
    {
        foreach (TutorialScroll.TutorialStep dialog in dialogs)
        {
            dialog.isFinished = true;
        }
        
        TimeScaleManager.Pause(false);
        tipsPanel.gameObject.SetActive(false);
    }

}
