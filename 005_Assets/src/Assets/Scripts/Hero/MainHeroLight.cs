using UnityEngine;

/// <summary>The light that follows the main hero: it keeps its offset above lightTarget (the hero's weapon holder).</summary>
public class MainHeroLight : MonoBehaviour
{
    public Transform lightTarget;
    public Vector3 offset = new Vector3(0f, 3f, 0f);

    void LateUpdate()
    {
        if (lightTarget != null)
        {
            transform.position = lightTarget.position + offset;
        }
    }
}
