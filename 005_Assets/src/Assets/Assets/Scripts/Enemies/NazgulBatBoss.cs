/*
 * Projectile that flies along its flat forward direction and hands the hit to the shooter's
 * callback.
 */
using UnityEngine;

public class NazgulBullet : Bullet
{
    public int projectileId = 0;

    public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
    {
        _shooter = shooter;
        _target = target;
        _onArrowHit = onArrowHit;

        transform.parent = Bullet.ArrowParent;
        bulletCollider.enabled = true;

        // Travels speed × 5 over 7.5 s, so speed 2 covers 75 units, with vertical movement
        // removed; if nothing is hit, iTween calls Missed at the end.
        float newSpeed = speed * 5f;
        Vector3 movementVector = transform.forward * newSpeed;
        movementVector.y = 0;

        iTween.MoveBy(gameObject, iTween.Hash("amount", movementVector, "time", 7.5f,
            "easetype", iTween.EaseType.linear, "space", Space.World, "oncomplete", "Missed"));

        PlayEffects();
    }

    /// <summary>
    /// The callback runs only when target, shooter and callback are all set.
    /// </summary>
    protected override void UnitHit()
    {
        // Applying damage moved to mob
        if (_onArrowHit != null && _target != null && _shooter != null)
            _onArrowHit(_target, this);

        // Stop movement
        iTween.Stop(gameObject);
        // ... and destroy the bullet
        Destroy(gameObject);
    }
}
