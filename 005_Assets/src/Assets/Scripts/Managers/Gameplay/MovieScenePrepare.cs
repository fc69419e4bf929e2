/*
 * Sets the static BaseEnemy movie-mode flag when this object awakes.
 */
using UnityEngine;
using Common.Types;
using Obravel.Logger;

public class MovieScenePrepare : MonoBehaviour 
{
    void Awake()
    {
        BaseEnemy.movieMode = true;
    }
}
