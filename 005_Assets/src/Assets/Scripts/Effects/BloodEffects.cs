/*
 * Emits single blood or dust particles in response to the notifications it subscribes to in Start.
 */
using UnityEngine;

public class BloodEffects : MonoBehaviour {
    public ParticleSystem bloodFx;
    public ParticleSystem dustFx;

    private float lastBloodSplat;
    public float bloodSplatCooldown = 2f;

    void Start() {
        lastBloodSplat = 0;
        DelegateNotificationCenter.DefaultCenter.AddObserver(ShowBlood, DelegateNotificationCenter.NotificationID.ShowBlood);
        DelegateNotificationCenter.DefaultCenter.AddObserver(ShowDust, DelegateNotificationCenter.NotificationID.ShowDust);
    }

    public void ShowBlood(NotificationCenter.Notification notification) {
        // Rate-limited: with the 2 s cooldown and lastBloodSplat starting at 0, the first splat
        // can happen only once Time.time reaches 2.
        if (lastBloodSplat + bloodSplatCooldown > Time.time)
            return;
        bloodFx.Emit(1);
        lastBloodSplat = Time.time;
    }

    public void ShowDust(NotificationCenter.Notification notification) {
        // Emits one dust particle on about a quarter of notifications.
        if (UnityEngine.Random.value < 0.25f)
            dustFx.Emit(1);
    }

}
