/*
 * Shows one tutorial step at a time in a scroll panel and records which scroll tutorials the
 * account has finished as bits in a progress mask. UpdateInfo fills in the title, the text and an
 * optional image from a TutorialStep and remembers that step. CloseScroll then advances the tips
 * list and runs the step's continue callback.
 */
using UnityEngine;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations.Disconnecting;
using Obravel.Common;
using Obravel.Common.Data.Error;

public class TutorialScroll : MonoBehaviour
{
    public class TutorialStep
    {
        public string title;
        public string text;
        public Texture2D image;
        public bool isFinished;
        public OnContinueButtonClicked onContinueButtonClicked;

        /// <summary>
        /// The image is loaded from Resources by name. A null name leaves it null, and UpdateInfo
        /// then hides the picture. The continue callback is not set here.
        /// </summary>
        public TutorialStep(string title, string text, string imageName)
        {
            this.title = title;
            this.text = text;
            this.isFinished = false;
            this.image = (imageName == null) ? null : (Texture2D)Resources.Load(imageName, typeof(Texture2D));
        }
    }

    public UILabel title;
    public UILabel description;
    public UITexture tutorialImage;
    public TipsList tipsDelegate;

    private TutorialStep currentStep;

    public static void MarkTutorialPassed(ScrollTutorials tutorial)
    {
        // Uses the enum's numeric value as the bit index and writes the returned mask back into
        // the account progress.
        AccountState.Progress.ScrollTutorials = CustomMask.SetBit(AccountState.Progress.ScrollTutorials, (int)tutorial);
    }

    public static bool IsTutorialPassed(ScrollTutorials tutorial)
    {
        return CustomMask.BitIsSet(AccountState.Progress.ScrollTutorials, (int)tutorial);
    }

    public void UpdateInfo(TutorialStep step)
    {
        this.title.text = step.title;

        this.description.text = step.text;

        this.currentStep = step;
        if (step.image != null)
        {
            this.tutorialImage.mainTexture = step.image;
            this.tutorialImage.MakePixelPerfect();

            this.tutorialImage.gameObject.SetActive(true);
        }
        else
        {
            this.tutorialImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// UpdateInfo must have run first, because currentStep is read here without a check. The tips
    /// list moves on before the step's callback runs.
    /// </summary>
    public void CloseScroll()
    {
        this.tipsDelegate.MoveNext();
        if (currentStep.onContinueButtonClicked != null)
            currentStep.onContinueButtonClicked();
    }
}
