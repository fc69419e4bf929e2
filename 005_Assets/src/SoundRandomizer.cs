/*
 * Plays a randomly chosen clip from audioClip over and over, at random intervals between delayMin
 * and delayMax seconds, with random pitch and volume on each play. It can also fire a particle
 * system offset in time from the sound. Start picks the first play time. Update checks that time
 * each frame, plays the sound and the particles, and schedules the next play.
 */
using UnityEngine;

public class SoundRandomizer : MonoBehaviour
{
    public bool playClipOnStart = true;

    public AudioClip[] audioClip;
    public float volume = 1f;
    public float pitch = 1f;
    public bool delayOnStart;
    public float delayMin;
    public float delayMax;
    public float volumeRandom;
    public float pitchRandom;
    public ParticleSystem AssociatedParticles;
    public float AssociatedParticlesDelay;
    private float nextPlayTime;

    void Start()
    {
        if (playClipOnStart)
        {
            if (delayOnStart)
            {
                // The first play falls at a random moment between delayMin and delayMax seconds
                // after the start.
                nextPlayTime = Time.time + Random.Range(delayMin, delayMax);

            }
            else
            {
                nextPlayTime = Time.time;

            }
        }
    }

    void PlayParticles()
    {
        if (AssociatedParticles != null)
            AssociatedParticles.Play();
    }

    void PlaySound()
    {
        if (audio.enabled && !EffectsManager.muteSound && audioClip != null && audioClip.Length > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // inside the array.
            AudioClip clip = audioClip[Random.Range(0, audioClip.Length)];
            // For example, pitch 1 with pitchRandom 0.1 gives a pitch between 0.9 and 1.1.
            audio.pitch = pitch + Random.Range(-pitchRandom, pitchRandom);
            audio.PlayOneShot(clip, (volume + Random.Range(-volumeRandom, volumeRandom)));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > nextPlayTime)
        {
            // The sign of the delay picks the order. With 0.3, the sound plays now and the
            // particles follow 0.3 s later. With -0.5, the particles play now and the sound
            // follows 0.5 s later.
            if (AssociatedParticlesDelay >= 0)
            {
                Invoke("PlayParticles", AssociatedParticlesDelay);
                PlaySound();
            }
            else
            {
                PlayParticles();
                Invoke("PlaySound", -AssociatedParticlesDelay);

            }
            nextPlayTime = Time.time + Random.Range(delayMin, delayMax);
        }
    }
}
