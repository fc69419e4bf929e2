/*
 * Closes a level's doors while living enemies remain and opens them once none are left. Awake
 * collects particle systems under each door's "BlackWallFx" children and turns their emission off.
 * After the hero is initialized, CheckDoors polls every 0.1 seconds and calls DoorsAction only
 * when the state must flip. DoorsAction sets the door layer for the hero, the hero's out-of-combat
 * flag, the effects and the delayed path arrow.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DoorController : MonoBehaviour
{
    public List<GameObject> doors;

    private bool doorsAreBusy;
    /// <summary>
    /// Starting true means the first poll that finds an enemy closes the doors.
    /// </summary>
    private bool doorsOpen = true;
    private List<ParticleSystem> doorEffects = new List<ParticleSystem>();


    
    void Awake()
    {
        InfoGameManager.onHeroInitialized += OnHeroInitialized;
        foreach (var door in doors)
            AddDoorEffects(door);
    }

    /// <summary>
    /// AddDoor to open and close list .
    /// </summary>
    public void AddDoor(GameObject door)
    {
        doors.Add(door);
    }

    /// <summary>
    /// Add door effects. Searching for children "BlackWallFx" for door objects.
    /// </summary>
    /// <param name="doorObject"></param>
    public void AddDoorEffects( GameObject doorObject)
    {
      // Passing true includes inactive children, so effects under disabled objects are collected
      // too.
      var doorsTransform =  doorObject.GetComponentsInChildren<Transform>(true);

      foreach (var child in doorsTransform)
      {
          if (child.name.Equals("BlackWallFx"))
          {
              var effects =  child.GetComponentsInChildren<ParticleSystem>(true);
              doorEffects.AddRange(effects);

              foreach (var particleSystem in effects )
                  particleSystem.enableEmission = false;
          }
      }
    }

    void OnHeroInitialized(BaseUnit heroUnit)
    {
        Hero.AllowLayer("Door", doorsOpen);
        // Cancelling first keeps a repeated initialization from starting a second polling loop.
        CancelInvoke("CheckDoors");
        InvokeRepeating("CheckDoors", 0, 0.1f);
    }

    void CheckDoors()
    {
        if (doorsAreBusy) return;

        // A working spawner counts as an enemy, so the doors stay closed while it runs.
        bool enemyFinded = EnemySpawner.isWorking;

        if (!enemyFinded)
            foreach (var unit in UnitCollection.GetUnitByType(UnitType.Enemy))
            {
                // Dead units and Pilon units do not keep the doors closed.
                if (unit is BaseEnemy && !unit.IsDead && !(unit is Pilon))
                {
                    enemyFinded = true;
                    break;
                }
            }
        //Animation action for doors in level
        if (enemyFinded && doorsOpen)
        {
            doorsAreBusy = true;
            DoorsAction(false);
        }

        if (!enemyFinded && !doorsOpen)
        {
            doorsAreBusy = true;
            DoorsAction(true);
        }
    }

    private float ShowArrowDelay {
        get {
            if (AccountState.isDungeon)
                return 20.0f;
            else
                return 3.0f;
        }
    }
    
    private IEnumerator ShowArrow()
    {
        yield return new WaitForSeconds(ShowArrowDelay);
        PathShower.ShowArrow();
    }
    private void DoorsAction(bool open)
    {
        //TurnOnEffect
        doorsOpen = open;
        // Stopping by name drops an arrow still waiting from an earlier opening; this needs the
        // coroutine to have been started by name.
        StopCoroutine ("ShowArrow");
        if (open)
        {
            StartCoroutine ("ShowArrow");
        } else {
            PathShower.HideArrow();
        }
        foreach (var doorEffect in doorEffects)
        {
            // In a dungeon, effects more than 45 units from the hero stay dark even when the doors
            // close; at a distance of 50, emission is false.
            bool farFromHero = AccountState.isDungeon && Hero.Unit != null && Vector3.Distance(Hero.Unit.transform.position, doorEffect.transform.position) > 45;
            doorEffect.enableEmission =  !open && !farFromHero;
        }
        if(Hero.instance != null) Hero.instance.isOutOfCombat = open;
        Hero.AllowLayer("Door", open);
        doorsAreBusy = false;
    }

    void OnDestroy() {

        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
    }

}
