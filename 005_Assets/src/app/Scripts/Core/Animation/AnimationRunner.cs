/*
 * Plays named clips on the attached legacy Animation component and forwards animation events to
 * another object through SendMessage.
 */
using Obravel.Logger;
using UnityEngine;

public class AnimationRunner : MonoBehaviour
{
    public GameObject eventsDelegate;

    public float len = 0.2f;


    private void FadeAnimation(string animationName)
    {
        // A clip that is already playing is not restarted, except the hit reactions, which replay
        // on every call.
        if((animationName != "got_hit") 
            && (animationName != "gothit0")
            && (animationName != "gothit1")
            && (animation.IsPlaying(animationName)))
            return;

        if (animationName == "fastspecialattack")
        {
            animation["fastspecialattack"].speed = 2f;
        }

        // Looks the state up by name, so an unknown clip is logged as an error instead of played.
        foreach (AnimationState state in animation)
			if (state.name == animationName) {
			    animation.Play(animationName);
			    return;
			}

        Log.e("Failed to play " + animationName + " at " + gameObject.name);
    }

    private void FadeQueuedAnimation(string animationName)
    {
        foreach (AnimationState state in animation)
            if (state.name == animationName)
            {
                 // Queues a crossfade as long as the clip itself, which starts after the current
                 // animations end.
                 animation.CrossFadeQueued(animationName, state.clip.length);
                break;
            }
    }

    private void StopAnimation()
    {
    }


    void OnAnimationEvent(string eventName)
    {
        if (eventsDelegate)
        {
            // DontRequireReceiver keeps this silent when nothing on the delegate handles
            // OnAnimationEvent.
            eventsDelegate.SendMessage ("OnAnimationEvent", eventName, SendMessageOptions.DontRequireReceiver);
        }
    }

}
