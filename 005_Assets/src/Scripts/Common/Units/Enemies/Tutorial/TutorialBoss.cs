using UnityEngine;

/// <summary>
/// The boss of the first-run tutorial. When the tutorial gives it a destination it walks there
/// (held by a forced position, not fighting on the way) and then fights as any enemy.
/// </summary>
public class TutorialBoss : BaseEnemy
{
    /// <summary>Where the boss walks before the fight (set by TutorialScript when it spawns).</summary>
    public Transform moveDestination;

    public float arriveDistance = 0.5f;

    private Transform movingTo;

    protected override void Update()
    {
        base.Update();

        if (moveDestination == null || IsDead)
        {
            return;
        }

        if (movingTo != moveDestination)
        {
            movingTo = moveDestination;
            ForcePosition(moveDestination);
        }
        else if (Vector3.Distance(transform.position, moveDestination.position) <= arriveDistance)
        {
            ForcePositionStop();
            moveDestination = null;
            movingTo = null;
        }
    }
}
