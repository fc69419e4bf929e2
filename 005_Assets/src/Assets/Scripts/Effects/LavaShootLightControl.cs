/*
 * Drives one pooled lava light. SetValues places it and gives it a random upward velocity. Update
 * moves it under gravity while its intensity rises. Once it drops to height -1.25, it swaps start
 * particles for death particles, dims the light and later deactivates itself so the pool can reuse
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LavaShootLightControl : MonoBehaviour
{
    private Vector3 velosity;
    private float currIntensity;
    private bool onoff;

    public List<ParticleSystem> StartParticles = new List<ParticleSystem>();
    public List<ParticleSystem> DeathParticles = new List<ParticleSystem>();

    private void Start()
    {
    }

    public void SetValues(Vector3 pos)
    {
        transform.position = pos;
        // From a spawn at height 0, an upward speed of 9 under the 9.8 gravity below brings it
        // back to 0 after about 1.8 s; a speed of 16 takes about 3.3 s.
        velosity = new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(9.0f, 16.0f), Random.Range(-3.0f, 3.0f));
        light.intensity = 0.0f;
        currIntensity = Random.Range(5.2f, 5.5f);

        onoff = true;

        EffectAction(false, ref DeathParticles);
        EffectAction(true, ref StartParticles);
    }

    private void Update()
    {
        if (transform.position.y > -1.25f && onoff)
        {
            transform.position += velosity * Time.deltaTime;
            velosity += new Vector3(0.0f, -9.8f * Time.deltaTime, 0.0f);
            if (light.intensity < currIntensity)
            {
                // Intensity rises 0.2 per frame, so it can end up to 0.2 above the target.
                light.intensity += 0.2f;
            }
        }
        else if(onoff)
        {
            onoff = false;
            // Pins the light to the floor height before switching particle sets.
            transform.position = new Vector3(transform.position.x, -1.25f, transform.position.z);
            EffectAction(true, ref DeathParticles);
            EffectAction(false, ref StartParticles);
        }

        if (!onoff)
        {
            if (light.intensity > 0)
            {
                // Intensity falls 0.3 per frame; at zero or below, the Deactivate coroutine
                // disables the object four seconds later.
                light.intensity -= 0.3f;
            }
            else
            {
                StartCoroutine(Deactivate());
            }
        }
    }

    private IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(4.0f);
        gameObject.SetActive(false);
    }

    private void EffectAction(bool enable, ref List<ParticleSystem> effects)
    {
        foreach (var effect in effects)
        {
            effect.enableEmission = enable;
            if (enable) effect.Play(true);
        }
    }
}
