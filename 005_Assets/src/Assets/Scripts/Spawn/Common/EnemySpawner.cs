/*
 * Base spawner that instantiates enemy prefabs under a shared "Mobs" object, sets their level,
 * checks their NavMesh layer and counts them. An enemy can appear immediately, after a one-second
 * birth effect, or with a jump from its spawn point to a random ground point found by raycast.
 * SpawnAllEnemies registers OnEnemyDeath with the notification center. Each death of a tracked
 * enemy raises dead, and when dead reaches shouldSpawn, onAllEnemiesDied fires and the counters
 * reset. Subclasses set shouldSpawn and call the base SpawnAllEnemies before spawning.
 */
using System.Collections;
using System.Collections.Generic;
using Obravel.Logger;
using UnityEngine;
 
public delegate void OnEnemySpawned(BaseEnemy enemy);
public delegate void OnEnemyDied(BaseEnemy enemy);
public delegate void OnAllEnemiesDied();

public class EnemySpawner : MonoBehaviour 
{
    /// <summary>
    /// Static and shared by every spawner: any SpawnAllEnemies sets it, and any spawner whose
    /// deaths reach its target clears it.
    /// </summary>
    public static bool isWorking;

    /// <summary>
    /// Looked up or created on demand by Parent and then cached for all spawners.
    /// </summary>
    protected static GameObject mobsParent;
    public static GameObject defaultBirthEffectPrefab;

    public OnEnemySpawned onEnemySpawned;
    public OnEnemyDied onEnemyDied;
    public OnAllEnemiesDied onAllEnemiesDied;

    public GameObject birthEffectPrefab;

    /// <summary>
    /// spawned counts instantiations, shouldSpawn is the target that subclasses set, and dead
    /// counts tracked deaths; OnEnemyDeath resets only dead and shouldSpawn.
    /// </summary>
    protected int spawned;
    protected int shouldSpawn;
    protected int dead;
    
    [HideInInspector]
    public List<GameObject> spawnedEnemies = new List<GameObject>();

    /// <summary>
    /// Each jump offset axis gets a magnitude from 0.3 to 1.3 with a random sign; jump_velocity is
    /// in units per second.
    /// </summary>
    static float spawn_min_distance = 0.3f;
    static float spawn_max_distance = 1.0f;
    static float jump_velocity = 2.5f;

    protected static Transform Parent
    {
        get {
            // Reuses an existing scene object named "Mobs" if there is one, so every spawner's
            // enemies share one parent.
            if (mobsParent == null)
                mobsParent =
                    GameObject.Find("Mobs") == null 
                        ? new GameObject("Mobs") 
                        : GameObject.Find("Mobs");

            return mobsParent.transform;
        }
    }

    public int Spawned 
    {
        get { return spawned; }
    }

    public int ShouldSpawn 
    {
        get { return shouldSpawn; }
    }

    public int Dead 
    {
        get { return dead; }
    }
    public virtual int recalculateSpawns() { return shouldSpawn; }


    public bool AreAllDead()
    {
        return dead == shouldSpawn;
    }

    public bool AreAllSpawned()
    {
        return spawned == shouldSpawn;
    }

    // Use this for initialization
    protected virtual void Awake() 
    {
        // Loaded once into the static field and reused by later spawners that have no effect
        // assigned.
        if (!defaultBirthEffectPrefab)
            defaultBirthEffectPrefab = (GameObject)Resources.Load("MobBirthEffect");

        if (!birthEffectPrefab)
            birthEffectPrefab = defaultBirthEffectPrefab;
    }

    protected virtual int GetEnemyLevel(BaseEnemy enemy)
    {
        // Dungeons use one global mob level, while other modes look up the level per mob type.
        return AccountState.isDungeon ? LevelDungeonGameManager.MobLevel : InfoGameManager.current.details.GetLevel(enemy.mobType);
    }

    public virtual BaseEnemy InstantiateImmediately(GameObject enemyPrefab, Transform spawnPoint, Quaternion rotation, GameObject spawnPointObject = null)
    {
        return InstantiateImmediately(enemyPrefab, spawnPoint.position, rotation, spawnPointObject);
    }

    public virtual BaseEnemy InstantiateImmediately(GameObject enemyPrefab, Vector3 spawnPosition, Quaternion rotation, GameObject spawnPointObject = null)
    {
        var enemyObject = (GameObject)Instantiate(enemyPrefab, spawnPosition, rotation);

        // The order below matters: parent and level are set and the NavMesh is checked before the
        // counters move and onEnemySpawned fires, so listeners receive a configured enemy.
        enemyObject.transform.parent = Parent;

        var enemy = enemyObject.GetComponent<BaseEnemy>();

        enemy.SetLevel(GetEnemyLevel(enemy));

        CheckNavMeshLayer(enemyObject);

        spawned++;
        spawnedEnemies.Add(enemyObject);

        if (onEnemySpawned != null)
            onEnemySpawned(enemy);

        return enemy;
    }

    public IEnumerator InstantiateEnemy(GameObject enemyPrefab, Vector3 spawnPosition, GameObject spawnPointObject = null)
    {
        // The overloads nest coroutines, so a caller that yields on one waits through the birth
        // effect and the spawn.
        yield return StartCoroutine(InstantiateEnemy(enemyPrefab, spawnPosition, Quaternion.identity, spawnPointObject));
    }

    public IEnumerator InstantiateEnemy(GameObject enemyPrefab, Transform spawnPoint, GameObject spawnPointObject = null)
    {
        yield return StartCoroutine(InstantiateEnemy(enemyPrefab, spawnPoint.position, spawnPoint.rotation, spawnPointObject));
    }

    public IEnumerator InstantiateEnemy(GameObject enemyPrefab, Vector3 spawnPosition, Quaternion rotation, GameObject spawnPointObject = null)
    {
        // The enemy exists only after the one-second effect, so spawned lags by that second.
        yield return StartCoroutine(PlayBirthEffect(spawnPosition));

        InstantiateImmediately(enemyPrefab, spawnPosition, rotation, spawnPointObject);
    }

    System.Collections.IEnumerator PlayBirthEffect(Vector3 spawnPosition)
    {
        // Parented under DynamicObjectController.DynamicObject and removed through its
        // SpawnEnemyEffect component after one second.
        var birthEffect = Instantiate(birthEffectPrefab, spawnPosition, Quaternion.identity) as GameObject;
        birthEffect.transform.parent = DynamicObjectController.DynamicObject;

        yield return new WaitForSeconds(1.0f);

        birthEffect.GetComponent<SpawnEnemyEffect>().DestroyEffect();
    }

    public IEnumerator InstantiateEnemyWithJump(GameObject enemyPrefab, Transform spawnPoint, GameObject spawnPointObject = null)
    {
        return InstantiateEnemyWithJump(enemyPrefab, spawnPoint.position, spawnPointObject);
    }

    public IEnumerator InstantiateEnemyWithJump(GameObject enemyPrefab,  Vector3 spawnPosition, GameObject spawnPointObject = null)
    {
        var destPos = GetSpawnPosition(spawnPosition);

        // Vector3.zero is the no-ground result of GetSpawnPosition; in that case the enemy spawns
        // in place without a jump.
        if (destPos == Vector3.zero)
        {
            yield return StartCoroutine(InstantiateEnemy(enemyPrefab, spawnPosition, Quaternion.identity));
            yield break;
        }
     
        yield return StartCoroutine(PlayBirthEffect(spawnPosition));

        var enemy = InstantiateImmediately(enemyPrefab, spawnPosition, Quaternion.identity, spawnPointObject);

        // The agent and the enemy script stop driving the transform so that iTween owns the motion
        // until OnBirthJumpComplete turns them back on.
        enemy.navMeshAgent.updatePosition = false;
        enemy.navMeshAgent.updateRotation = false;
        enemy.enabled = false;

        enemy.transform.rotation = Quaternion.LookRotation(destPos - spawnPosition);
        var distance = (spawnPosition - destPos).magnitude;
        // For example, a distance of 1.3 at 2.5 units per second gives a 0.52-second jump.
        var time = distance / jump_velocity;
                                        
        // The apex sits halfway across and distance / 1.4 above the start, so a 1.4-unit jump
        // peaks 1 unit up.
        var midPoint = new Vector3((destPos.x + spawnPosition.x) / 2, spawnPosition.y + distance / 1.4f, (destPos.z + spawnPosition.z) / 2);
        var points = new Vector3[] {
            spawnPosition,
            midPoint,
            destPos
        }; 

        // iTween calls OnBirthJumpComplete by name on this spawner's GameObject and passes the
        // enemy, so the method name must match that string.
        iTween.MoveTo(enemy.gameObject, iTween.Hash(
            "path", points, 
            "movetopath", false,                                      
            "time", time, 
            "easetype", iTween.EaseType.linear,
            "oncompletetarget", gameObject,
            "oncomplete", "OnBirthJumpComplete",
            "oncompleteparams", enemy
        ));        
    }

    void OnBirthJumpComplete(BaseEnemy enemy)
    {
        enemy.navMeshAgent.updatePosition = true;
        enemy.navMeshAgent.updateRotation = true;
        enemy.enabled = true;
    }

    private static Vector3 GetSpawnPosition(Vector3 startPosition)
    {
        // For example, u = 0.5 gives 0.3 + 0.5 = 0.8 units on that axis, positive or negative on a
        // coin flip.
        var x = (spawn_min_distance + Random.Range(0.0f, 1.0f) * spawn_max_distance) * (Random.Range(0.0f, 1.0f) > 0.5f ? 1 : -1);
        var z = (spawn_min_distance + Random.Range(0.0f, 1.0f) * spawn_max_distance) * (Random.Range(0.0f, 1.0f) > 0.5f ? 1 : -1);

        // Casts straight down from 100 units above the offset point, hitting only layer 8.
        var ray = new Ray(new Vector3(startPosition.x + x, startPosition.y + 100, startPosition.z + z), new Vector3(0, -1, 0));
        RaycastHit hit;

        var navLayerMask = 1 << 8;

        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, navLayerMask))
        {
            return hit.point;
        }
        return Vector3.zero;
    }

    public virtual  void SpawnAllEnemies()
    {
        isWorking = true;
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
    }

    public virtual  void StopSpawn()
    {
        // Marks every enemy as spawned so AreAllSpawned holds; enemies already alive stay.
        spawned = shouldSpawn;
    }

    protected virtual void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        // Ignores deaths of enemies that this spawner did not create, and all deaths while its
        // GameObject is inactive.
        if (!gameObject.activeSelf || !spawnedEnemies.Contains(notification.sender.gameObject))
            return;

        if (spawnedEnemies.Contains(notification.sender.gameObject))
        {
            if (onEnemyDied != null)
            {
                // Finds the stored GameObject that matches the sender so the BaseEnemy passed to
                // onEnemyDied comes from the tracked object.
                foreach (var enemy in spawnedEnemies)
                {
                    if (enemy == notification.sender.gameObject)
                    {
                        onEnemyDied(enemy.GetComponent<BaseEnemy>());   
                        break;
                    }    
                }
                
            }

            spawnedEnemies.Remove(notification.sender.gameObject);        
            dead++;
        }
       
        // Resets dead and shouldSpawn so the spawner can count a later round; the death observer
        // stays registered.
        if (Dead >= ShouldSpawn)
        {
            dead = 0;
            shouldSpawn = 0;

            isWorking = false;
            if (onAllEnemiesDied != null)
                onAllEnemiesDied();
        }
    }

    protected void CheckNavMeshLayer(GameObject enemyObject)
    {
        var enemy = enemyObject.GetComponent<BaseEnemy>();
        // Pilon units skip the NavMesh check entirely.
        if (enemy.type == UnitType.Pilon)
            return;

          NavMeshHit hit;
          hit = new NavMeshHit();
        // Looks for NavMesh within 5 units; if the agent is disabled no sample is taken, hit.mask
        // stays 0 and the else branch below runs.
        if (enemy.navMeshAgent.enabled && !NavMesh.SamplePosition(enemy.transform.position, out hit, 5.0f, enemy.navMeshAgent.walkableMask))
        {
            Log.e("Fail CheckNavMeshLayer {0}", enemy.name);
        }

        var navMeshDefaultLayer = NavMesh.GetNavMeshLayerFromName("Default");    
        // If the nearest NavMesh is exactly the Default layer, the agent is limited to Default;
        // otherwise the state machine gets OnSpawnAtMobNavMesh.
        if (hit.mask == (1 << navMeshDefaultLayer)){
            enemy.navMeshAgent.walkableMask = 1 << navMeshDefaultLayer;
        }
        else if(enemy.type != UnitType.Pilon){
            enemy.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnSpawnAtMobNavMesh);
        }
    }
}
