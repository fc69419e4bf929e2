/*
 * Sets the run-dust particle colour from the loaded scene name when the effect starts. The exact
 * name LevelWinter6 is checked first, because it also contains "Winter" and would otherwise take
 * the Winter tint. Castle and SyncArena scenes switch the dust off, and all other scenes get a
 * brown default. Each channel is divided by 255 to map 0–255 values into Unity's 0–1 range.
 */
using UnityEngine;
using static CustomNetwork;
using Obravel.Storage.Unity3d;
using Epic.Data.Common;

public class RunDustEffect : ParticleAnimationEffect
{

    protected override void Start()
    {
        base.Start();

        string level = Application.loadedLevelName;
        if (level.Equals("LevelWinter6"))
        {
            particleEffect.startColor = new Color(133 / 255f, 124 / 255f, 163 / 255f, 98 / 255f);
            //unique for this level - reduce hero's intensity so dust would be visible
            if (Hero.instance != null)
            {
                // Expects a child named OnlyLight on the hero. Its colour and intensity are
                // changed only in this scene.
                Light childLight = Hero.instance.transform.FindChild("OnlyLight").gameObject.GetComponent<Light>();
                childLight.color = new Color(1, 228 / 255f, 200 / 255f, 1);
                childLight.intensity = 0.8f;
            }
        }
        else if (level.Contains("Desert"))
        {
            particleEffect.startColor = new Color(1, 207 / 255f, 109 / 255f, 146 / 255f);
        }
        else if (level.Contains("Winter"))
        {
            particleEffect.startColor = new Color(198 / 255f, 204 / 255f, 221 / 255f, 1);
        }
        else if (level.Contains("Castle") || level.Contains("SyncArena"))
        {
            //unique for castle - no dust
            particleEffect.gameObject.SetActive(false);
        }
        else
        {
            particleEffect.startColor = new Color(73 / 255f, 44 / 255f, 4 / 255f, 175 / 255f);
        }
    }
}
