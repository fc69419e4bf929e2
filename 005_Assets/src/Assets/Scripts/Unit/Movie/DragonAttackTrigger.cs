/*
 * Disables the colliders of this object's direct children whenever an enemy death notification
 * arrives, and offers a static point-in-collider test.
 */
using UnityEngine;

public class DragonAttackTrigger : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	    DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
	}

    /// <summary>
    /// Casts from the point toward the bounds center, limited to that distance. No hit means the
    /// point is inside, because Collider.Raycast does not hit a surface from within.
    /// </summary>
    public static bool IsInside(Collider test, Vector3 point)
    {
        Vector3 center = test.bounds.center;
        Vector3 direction = center - point;
        Ray ray = new Ray(point, direction);
        RaycastHit raycastHit;
        bool hit = test.Raycast(ray, out raycastHit, direction.magnitude);
        return !hit;
    }

    void OnEnemyDeath(NotificationCenter.Notification notification)
    {
        foreach (Transform child in this.transform)
        {
            child.collider.enabled = false;
        }
    }
}
