using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blood splashes of the defeat screen: StartBlood shows them one after another.
/// </summary>
public class BloodGenerator : MonoBehaviour
{
    public List<GameObject> bloodSprites = new List<GameObject>();
    public float interval = 0.15f;

    public void StartBlood()
    {
        foreach (GameObject blood in bloodSprites)
        {
            if (blood != null)
            {
                blood.SetActive(false);
            }
        }
        StopCoroutine("ShowBlood");
        StartCoroutine("ShowBlood");
    }

    private IEnumerator ShowBlood()
    {
        foreach (GameObject blood in bloodSprites)
        {
            if (blood != null)
            {
                blood.SetActive(true);
            }
            yield return StartCoroutine(AnimationHelper.WaitRealTime(interval));
        }
    }
}
