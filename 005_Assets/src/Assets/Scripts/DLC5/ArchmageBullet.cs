using UnityEngine;

// The archmage's plain shot (ShootSpecial): it flies straight ahead of the boss like any Bullet
// and hits the first hero it meets; ArchmageBossHelper.OnArrowHit tells it from the aimed shot by its type.
public class ArchmageBullet : Bullet
{
}
