/*
 * Plays the level-up visual while setting the time scale to 0.6 and pulling the camera in.
 * DestroyEffect runs once the ground decal's tint has faded (0.05 alpha per frame after 2.5 s), or
 * after a fixed 2.6 s if there is no tint. It stops the decal, restores camera distance and time
 * scale 1, and destroys the object a second later.
 */
using UnityEngine;

public class LevelUpEffect : MonoBehaviour, IEffect
{
    public GameObject groundEffect;
    public ParticleSystem levelUpEffect;

    private Animation _groundAnimation;

    public void PlayEffect()
    {
        SetSlowMotion(true);
        groundEffect.SetActive(true);
        _groundAnimation = groundEffect.GetComponent<Animation>();

        levelUpEffect.Play();
        _groundAnimation.Play("Take 001");

        if (groundEffect.renderer.material.HasProperty("_TintColor"))
        {
            Invoke("FadeOutEffect", 2.5f);
        }
        else
        {
            Invoke("DestroyEffect", 2.6f);
        }
    }

    private void SetSlowMotion(bool isOn)
    {
        var cameraFollowTargets = Camera.main.GetComponent<CameraFollowTargets>();
        if (!isOn)
        {
            cameraFollowTargets.MoveCameraToNormalDistance(false);
            TimeScaleManager.SetScale(1);
        }
        else
        {
            cameraFollowTargets.MoveCameraToCloseDistance(false);
            TimeScaleManager.SetScale(0.6f);
        }
    }

    /// <summary>
    /// This is the only place slow motion is undone, so any path that skips it leaves the time
    /// scale at 0.6 and the camera close.
    /// </summary>
    private void DestroyEffect()
    {
        _groundAnimation.Stop();
        groundEffect.SetActive(false);
        Destroy(gameObject, 1);
        SetSlowMotion(false);
    }

    private void FadeOutEffect()
    {
        Color color = groundEffect.renderer.material.GetColor("_TintColor");
        if (color.a < 0f)
        {
            DestroyEffect();
            return;
        }

        // Half the potion effect's step: from alpha 1, the fade takes about twenty frames.
        color.a -= 0.05f;
        groundEffect.renderer.material.SetColor("_TintColor", color);

        Invoke("FadeOutEffect", Time.deltaTime);
    }
}
