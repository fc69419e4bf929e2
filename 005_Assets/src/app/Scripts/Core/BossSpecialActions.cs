/*
 * Plays a start animation on a door the first time a hero enters the trigger, and an end animation
 * when EndAction is called.
 */
using UnityEngine;

public class BossSpecialActions : MonoBehaviour 
{

    public Animation specialBossDoorAnimation;
    public string startActionAnimationName;
    public string endActionAnimationName;
    /// <summary>
    /// Latches on the first hero entry, so later entries do nothing; a direct StartAction call
    /// ignores it.
    /// </summary>
    bool triggered;

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Hero>() != null && !triggered)
        {
            triggered = true;
            StartAction();
        }
    }

    public void StartAction()
    {
        if (specialBossDoorAnimation != null)
        {
            specialBossDoorAnimation.Play(startActionAnimationName);
        }
    }

    public void EndAction()
    {
        if (specialBossDoorAnimation != null)
        {
            specialBossDoorAnimation.Play(endActionAnimationName);
        }
    }

}
