/*
 * Spins the object each frame by axis times rate degrees per second, scaled by frame time.
 */
using Obravel.Logger;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 axis = Vector3.zero;

    public float rate;

    private void Update()
    {
        base.transform.Rotate(this.axis * Time.deltaTime * this.rate);
    }
}
