/*
 * Plays the mage's portal animation on StartTeleport and, one second after the PortalEnd event,
 * switches to idle.
 */
using UnityEngine;

public class MageController : MonoBehaviour
{
    private BaseUnitAnimationRunner animationRunner;

    public GameObject dialogTrigger;

    public void StartTeleport()
    {
        // The runner is fetched only here, so OnAnimationEvent and PlayIdleAnimation rely on
        // StartTeleport having run first.
        animationRunner = gameObject.GetComponentInChildren<BaseUnitAnimationRunner>();
        animationRunner.RefreshAnimation();
        animationRunner.onAnimationEvent += OnAnimationEvent;
        animationRunner.Play("portal");        
    }

    private void OnAnimationEvent(string eventName)
    {
        if(eventName == "PortalEnd")
        {
            Invoke("PlayIdleAnimation", 1);
        }
    }
    
    private void PlayIdleAnimation()
    {
        animationRunner.Play("idle");
    }
}
