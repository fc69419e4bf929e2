/*
 * Makes a creep wander across the navmesh in a loop driven by Invoke timers. Start schedules Move
 * after 5 seconds, Move sends the agent to a reachable point and schedules Stay for its expected
 * arrival, and Stay idles before scheduling Move again. When the hero enters the trigger, pending
 * timers are cancelled and Move runs at once. isHeroNear is the state the trigger handlers share
 * with the loop.
 */
using System;
using UnityEngine;
using Common.BundleOperator;
using Obravel.Extentions;
using Obravel.Extentions.Unity3d;

public class CreepController : MonoBehaviour
{
    public Animation creepAnimation;
    protected NavMeshAgent creepNavAgent;
    protected float minLength = 1.4f;
    protected float maxLength = 4.5f;
    protected bool isHeroNear;
    protected float maxAngle = 70;
    protected float angle;
    protected float length;
    [SerializeField]
    private bool _haveRunAnimation2;

    protected virtual void Start()
    {
        creepNavAgent = GetComponent<NavMeshAgent>();

        Invoke("Move", 5);
    }

	protected virtual void Move()
    {
		var sounds = GetComponentInChildren<SoundEffects>();
		if(sounds != null)
		{
			sounds.PlaySFX("JumpSFX");
		}
        // Tries up to four points: tries 1–3 pick a random heading within ±70·i degrees of the
        // facing, with a minimum length of 1.68 at i=1 up to 2.24 at i=3; try 4 heads straight
        // back at maxLength.
        for (int i = 1; i < 5; i++)
        {
            if (i < 4)
            {
                angle = transform.eulerAngles.y + UnityEngine.Random.Range(-maxAngle * i, maxAngle * i);
                length = UnityEngine.Random.Range(minLength + i / 5f * minLength, maxLength);
            }
            else
            {
                angle = transform.eulerAngles.y + 180;
                length = maxLength;
            }
			
            // Sin for X and Cos for Z put the point on the flat plane, with 0 degrees along +Z.
            Vector3 point = transform.position + new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * length, 0, Mathf.Cos(angle * Mathf.Deg2Rad) * length);
            NavMeshHit navHit;
            int mask = 1 << NavMesh.GetNavMeshLayerFromName("Default") |
                1 << NavMesh.GetNavMeshLayerFromName("Door1") |
                    1 << NavMesh.GetNavMeshLayerFromName("Door");

            // A point is used only when the straight line to it hits no edge of the masked areas.
            if (!NavMesh.Raycast(transform.position, point, out navHit, mask))
            {
                creepNavAgent.SetDestination(point);

                // For example, 3 units at speed 3.5 gives about 0.86 seconds, and Stay waits 0.2
                // seconds more.
                float time = Vector3.Distance(transform.position, point) / creepNavAgent.speed;
                if (_haveRunAnimation2)
                {
                    creepAnimation.CrossFade(UnityEngine.Random.Range(0, 2) == 0 ? "run" : "run2");
                }
                else
                {
                    creepAnimation.CrossFade("run");
                }

                Invoke("Stay", time + 0.2f);
                return;
            }
        }

        // No try got through, so Move runs again after 2 seconds.
        Invoke("Move", 2);
    }

    protected virtual void Stay()
    {

        if (isHeroNear)
        {
            Move();
            return;
        }

        creepAnimation.CrossFade("idle");
        Invoke("Move", UnityEngine.Random.Range(2f, 10f));
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (Hero.instance != null && other.gameObject == Hero.instance.gameObject)
        {
            isHeroNear = true;
            // Cancelling both timers first keeps the loop from running twice.
            CancelInvoke("Move");
            CancelInvoke("Stay");
            Move();
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        if (Hero.instance != null && other.gameObject == Hero.instance.gameObject)
        {
            isHeroNear = false;
        }
    }
}
