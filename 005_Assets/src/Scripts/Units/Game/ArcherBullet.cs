using UnityEngine;

/// <summary>
/// Archer bullet.
/// </summary>
public class ArcherBullet : Bullet
{
    /// <summary>
    /// Start bullets.
    /// </summary>
    /// <param name="autoAim">If set to <c>true</c> auto aim.</param>
    /// <param name="target">Target.</param>
    public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target, OnArrowHit onArrowHit)
    {
        _shooter = shooter;
        _target = target;
        _onArrowHit = onArrowHit;
        float magicItemTravelSpeed = speed * 3f;
        transform.parent = ArrowParent;

        bulletCollider.enabled = true;

        Vector3 amountDirection = transform.forward * magicItemTravelSpeed;

        amountDirection.y = 0;

        iTween.MoveBy(
            gameObject, iTween.Hash(
                "amount", amountDirection,
                "time", 3f,
                "easetype", iTween.EaseType.linear,
                "space", Space.World,
                "oncomplete", "Missed"
            )
        );

        PlayEffects();
    }

    /// <summary>
    /// Calls the hit target method.
    /// </summary>
    protected override void UnitHit()
    {
        if (_onArrowHit != null && _target != null && _shooter != null)
        {
            _onArrowHit(_target, this);
        }
    }
}
