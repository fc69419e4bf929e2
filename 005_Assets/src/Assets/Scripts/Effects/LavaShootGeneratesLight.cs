/*
 * Keeps a pool of light objects, one for each particle this object's particle system can hold.
 * Each frame it launches the next pooled light from the position of every particle born during
 * that frame.
 */
using UnityEngine;

public class LavaShootGeneratesLight : MonoBehaviour
{
    public GameObject dynLightPrefab;

    private int MaxParticles;
    private ParticleSystem.Particle[] particles;
    private GameObject[] lights;
    private int nextLight;

    private void Start()
    {
        MaxParticles = particleSystem.maxParticles;
        particles = new ParticleSystem.Particle[MaxParticles];
        lights = new GameObject[MaxParticles];

        for (var i = 0; i < MaxParticles; ++i)
        {
            lights[i] = (GameObject)Instantiate(dynLightPrefab);
            lights[i].SetActive(false);
            lights[i].name = "LavaLight" + i;
        }
    }

    private void Update()
    {
        var count = particleSystem.GetParticles(particles);
        for (var i = 0; i < count; i++)
        {
            // A particle's age is its start lifetime minus its remaining lifetime, so an age under
            // one frame time means it was emitted this frame.
            if (particles[i].startLifetime - particles[i].lifetime < Time.deltaTime)
            {
                lights[nextLight].SetActive(true);
                lights[nextLight].GetComponent<LavaShootLightControl>().SetValues(particles[i].position);

                nextLight++;
                // Ring index: with 3 slots it runs 0, 1, 2, 0, so a light still in flight is
                // restarted at the new spot.
                if (nextLight == MaxParticles) nextLight = 0;
            }
        }
    }
}
