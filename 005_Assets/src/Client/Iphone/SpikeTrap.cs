/*
 * A static trap that is armed from Start and never ends by itself. It deals damage only while its
 * animation reports the spikes as raised.
 */
using UnityEngine;

public class SpikeTrap : StaticTrap
{
    public BaseUnitAnimationRunner animRunner;

    private bool isSpikeEnable = false;

    protected override void Start()
    {
        base.Start();
        TurnOnTrap();
        animRunner.onAnimationEvent += OnAnimationEvent;
    }

    /// <summary>
    /// Does nothing, so a spawner's StartTrap call never starts the destroy cycle.
    /// </summary>
    public override void StartTrap(float duration)
    {
        //empty override
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (animRunner != null)
        {
            animRunner.onAnimationEvent -= OnAnimationEvent;
        }
    }

    void OnAnimationEvent(string eventName)
    {
        // Any event other than SpikesUp turns damage off.
        isSpikeEnable = eventName == "SpikesUp";
    }

    protected override void OnTriggerStay(Collider other)
    {
        if(isSpikeEnable)
        {
            base.OnTriggerStay(other);
        }
    }
}
