/*
 * Disables a destroyed object's collider and navmesh obstacle, then drops loot, either through an
 * attached LootGenerator or by throwing one random prefab from lootPrefabs at its position.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour
{		
	public LootGenerator lootGenerator;
	public BoxCollider bCollider;
	public NavMeshObstacle navMeshObstacle;
		
	public GameObject[] lootPrefabs;

	public virtual void CrashObject ()
	{		
		bCollider.enabled = false;
		navMeshObstacle.enabled = false;
		GenerateLoot ();		
	}

	public virtual void GenerateLoot ()
	{
		if (lootGenerator) {
			lootGenerator.GenerateLoot ();
		} else if (lootPrefabs.Length > 0) {
			LootGenerator.ThrowItem (lootPrefabs [Random.Range (0, lootPrefabs.Length)], transform.position);
		}
	}
}
