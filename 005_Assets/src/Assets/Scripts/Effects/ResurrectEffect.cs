/*
 * Plays every particle system on this object and its children, then destroys the object once the
 * root system and its start sound have both finished. For example, 3.5 s of particles and a 1 s
 * delay plus a 4 s clip give 5 s.
 */
using UnityEngine;

public class ResurrectEffect : MonoBehaviour, IEffect
{

    public void PlayEffect()
    {
        ParticleSystem root = GetComponent<ParticleSystem>();
        var childs = GetComponentsInChildren<ParticleSystem>();
        foreach (var ps in childs)
        {
            ps.Play();
        }

        float audioDelay = 0f;
        SoundOnStart soundOnStart = GetComponent<SoundOnStart>();

        if (soundOnStart != null && soundOnStart.audioClip != null)
        {
            audioDelay = soundOnStart.delay + soundOnStart.audioClip.length;
        }

        Destroy(gameObject, Mathf.Max(root.startDelay + root.startLifetime + root.duration, audioDelay));
    }
}
