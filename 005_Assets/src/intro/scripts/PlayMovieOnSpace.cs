/*
 * Holds a serialized UI texture reference and has no behaviour.
 */
using UnityEngine;

public class PlayMovieOnSpace : MonoBehaviour
{
    [SerializeField]
    public UITexture texture;
}
