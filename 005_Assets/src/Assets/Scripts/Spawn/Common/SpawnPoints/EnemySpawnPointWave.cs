/*
 * Holds extra layer names, exposed through the read-only Layers property, and declares a
 * parameterless delegate type.
 */
using Parameters;
using Obravel.Logger;
using UnityEngine;

public delegate void EnemincounterEvent();


public class EnemySpawnPointWave : MonoBehaviour
{
    public string[] additionalLayerNames;
    public string[] Layers
    {
        get { return additionalLayerNames; }
    }
    
}
