/*
 * Makes the crow creep take off and land once each time the hero enters its trigger. Entering the
 * trigger calls Stay, which starts the flight coroutine only when none is running. isFlying stays
 * true for the whole flight, so repeat entries during a flight are ignored.
 */
using UnityEngine;
using System.Collections;

public class CreepCrowController : CreepController
{
    private bool isFlying;

    public string idleAnimationName = "idle";

    protected override void Start()
    {
        creepAnimation.Play(idleAnimationName);
    }

    protected override void Stay()
    {
        // Without the isFlying check, a second hero entry mid-flight would start an overlapping
        // coroutine that restarts the clips.
        if(isHeroNear && !isFlying)
        {
            Move();
        }
    }

    protected override void Move()
    {
        StartCoroutine(FlightAction());
    }

    IEnumerator FlightAction()
    {
        isFlying = true;

        // Clip lengths are read up front so each wait lasts exactly one play of its clip before
        // the next clip starts.
        float flyUpLength = creepAnimation["flyUp"].length;
        float flyDownLength =creepAnimation["landing"].length;

        creepAnimation.Play("flyUp");

        yield return new WaitForSeconds(flyUpLength);
        creepAnimation.Play("landing");

        yield return new WaitForSeconds(flyDownLength);
        creepAnimation.Play(idleAnimationName);

        isFlying = false;
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if(Hero.instance != null && other.gameObject == Hero.instance.gameObject)
        {
            isHeroNear = true;
            Stay();
        }
    }

    protected override void OnTriggerExit(Collider other)
    {
        if(Hero.instance != null && other.gameObject == Hero.instance.gameObject)
        {
            isHeroNear = false;
        }
    }
}
