using UnityEngine;

/// <summary>
/// The fight camera (on Camera.main): it follows a target from a fixed direction at a distance that the
/// game zooms (normal, close, or a multiple of normal), moving at a speed, and can shake. onTargetAchieved is
/// called once when the camera reaches its place after a SetTarget or a zoom.
/// </summary>
public class CameraFollowTargets : MonoBehaviour
{
    public Transform target;
    public float speed = 5f;
    public bool offFollowing;
    public OnCameraTargetAchieved onTargetAchieved;

    public Vector3 direction = new Vector3(0f, 1f, -0.8f);
    public float normalDistance = 12f;
    public float closeDistance = 7f;

    private float _distance;
    private bool _achievedSent = true;
    private float _shakeUntil;
    private float _shakeAmount;

    void Awake()
    {
        _distance = normalDistance;
    }

    public void SetTarget(Transform newTarget, bool immediately)
    {
        target = newTarget;
        Moved(immediately);
    }

    public void MoveCameraToTarget(bool immediately)
    {
        Moved(immediately);
    }

    public void MoveCameraToDistance(float multiplier, bool immediately)
    {
        _distance = normalDistance * multiplier;
        Moved(immediately);
    }

    public void MoveCameraToNormalDistance(bool immediately)
    {
        _distance = normalDistance;
        Moved(immediately);
    }

    public void MoveCameraToCloseDistance(bool immediately)
    {
        _distance = closeDistance;
        Moved(immediately);
    }

    public void ShakeCamera(float duration, float amount)
    {
        _shakeUntil = Time.time + duration;
        _shakeAmount = amount;
    }

    private void Moved(bool immediately)
    {
        _achievedSent = false;
        if (immediately && target != null)
        {
            transform.position = Place;
            Follow();
        }
    }

    private Vector3 Place
    {
        get { return target.position + direction.normalized * _distance; }
    }

    void LateUpdate()
    {
        if (target == null || offFollowing)
            return;
        var place = Place;
        transform.position = Vector3.MoveTowards(transform.position, place, speed * Time.deltaTime * Mathf.Max(1f, Vector3.Distance(transform.position, place)));
        if (Time.time < _shakeUntil)
        {
            transform.position += Random.insideUnitSphere * _shakeAmount;
        }
        Follow();
    }

    private void Follow()
    {
        if (!_achievedSent && Vector3.Distance(transform.position, Place) < 0.05f)
        {
            _achievedSent = true;
            if (onTargetAchieved != null)
                onTargetAchieved();
        }
    }
}
