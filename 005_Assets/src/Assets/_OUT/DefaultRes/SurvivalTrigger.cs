/*
 * When an enemy leaves the trigger with a non-default walkable mask, samples the navmesh within 1
 * unit of it; if that point lies only on the Default layer, the MobSpawn bit is flipped in its
 * mask and its state machine is told it left the mob mesh.
 */
using UnityEngine;

public class SurvivalTrigger : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {
        BaseEnemy enemy = other.gameObject.GetComponent<BaseEnemy>();
        if (enemy == null) return;

        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();

        const int defaultLayer = 1;
        if (agent.walkableMask != defaultLayer)
        {
            NavMeshHit navMeshHit = new NavMeshHit();
            if(enemy.navMeshAgent.enabled)
            {
                NavMesh.SamplePosition(enemy.transform.position, out navMeshHit, 1, enemy.navMeshAgent.walkableMask);
            }

            // If enemy steps on the mesh with default layer, change his walkableMask to default
            int defaultLayerNumber = NavMesh.GetNavMeshLayerFromName("Default");
            if (navMeshHit.mask == (1 << defaultLayerNumber))
            {
                int mobMeshLayer = NavMesh.GetNavMeshLayerFromName("MobSpawn");
                // XOR flips the bit, clearing MobSpawn when it is set.
                agent.walkableMask ^= (1 << (mobMeshLayer & 31));
                enemy.stateMachine.PushEvent(FiniteStateMachineList.EventID.OnExitFromMobMesh);
            }
        }
    }
}
