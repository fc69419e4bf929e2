using UnityEngine;

/// <summary>Turns its object round an axis (an NPC doll on a screen).</summary>
public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

    void Update()
    {
        transform.Rotate(rotationsPerSecond * 360f * Time.deltaTime);
    }
}
