/*
 * Runs the spawn-point spawning when an object on the "Hero" layer enters the trigger, only the
 * first time when once is true.
 */
using Parameters;
using Obravel.Logger;
using UnityEngine;

public class SpawnPointsEnemyTriggerSpawner : SpawnPointsEnemySpawner
{
    private bool _showed;
    public bool once = true;

    public void Start()
    {
        base.Start();
        _showed = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        // Parsed as (once && _showed) || not on the Hero layer.
        if (once && _showed || other.gameObject.layer != LayerMask.NameToLayer("Hero"))
            return;

        _showed = true;
        SpawnAllEnemies();
    }

}
