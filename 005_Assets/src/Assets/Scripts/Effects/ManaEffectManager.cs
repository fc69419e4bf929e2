/*
 * Plays mana feedback: a restore effect on the hero and living party members, a full-screen
 * out-of-mana overlay with a HUD warning, and crystal pickup particles on every living character.
 * Start caches the overlay from the UI manager, subscribes the three handlers and rescales the
 * overlay to fill the UI screen.
 */
using UnityEngine;
using Common.Managers;
using Common;

public class ManaEffectManager : MonoBehaviour
{
    [SerializeField]
    public GameObject manaEffectPrefab;

    protected GameObject outManaScreenEffect;

    [SerializeField]
    public ParticleSystem mpCrystalEffectPrefab;

    // Use this for initialization
    void Start()
    {
        outManaScreenEffect = UIManager.Instance.fullScreenMana;

        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreManaEffect, DelegateNotificationCenter.NotificationID.OnRestoreMana);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnOutOfMana, DelegateNotificationCenter.NotificationID.OnOutOfMana);
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnCrystalMpTake, DelegateNotificationCenter.NotificationID.OnCrystalMpTake);
        
        float scaleX = outManaScreenEffect.transform.localScale.x;
        float scaleY = outManaScreenEffect.transform.localScale.y;
        Vector2 screenSize = UIManager.Instance.UIScreenSize;
        // The net result is an x scale equal to screen width and a y scale equal to screen height,
        // whatever the prefab scale. For example, screen 1024x768 with scale 2x3 gives an aspect
        // factor of 2 and a height factor of 256, so x = 2*2*256 = 1024 and y = 768. A zero scale
        // component would divide by zero here.
        float aspectCompensation = (screenSize.x * scaleY) / (screenSize.y * scaleX);
        float screenHeightCompensation = screenSize.y / scaleY; // compensation for Retina3.5" & Desktop
        
        scaleX = scaleX * aspectCompensation * screenHeightCompensation;
        scaleY = scaleY * screenHeightCompensation;

        Vector3 scale = outManaScreenEffect.transform.localScale;
        scale.x = scaleX;
        scale.y = scaleY;
        outManaScreenEffect.transform.localScale = scale;
    }

    /// <summary>
    /// The null default lets this be called directly as well as through the notification center.
    /// </summary>
    public void OnRestoreManaEffect(NotificationCenter.Notification notification = null)
    {
        var effect = Instantiate(manaEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var newPosition = Hero.Unit.transform.position;
        effect.transform.position = new Vector3(newPosition.x, newPosition.y, newPosition.z);
        // Parented so the effect moves with the hero; each party member's instance is parented the
        // same way.
        effect.transform.parent = Hero.Unit.transform;
        ManaPotionEffect script = effect.GetComponent<ManaPotionEffect>();
        script.PlayEffect();
        
        foreach (var buddy in Hero.party)
        {
            // Null members and dead members get no effect.
            if (buddy == null || buddy.unit.IsDead) continue;
            
            newPosition = buddy.transform.position;
            effect = (GameObject)Instantiate(manaEffectPrefab);
            effect.transform.position = new Vector3(newPosition.x, newPosition.y, newPosition.z);
            effect.transform.parent = buddy.transform;
            effect.GetComponent<ManaPotionEffect>().PlayEffect();
        }

        EffectsManager.instance.PlaySFX("Mana");
    }

    public void OnOutOfMana(NotificationCenter.Notification notification = null)
    {
        outManaScreenEffect.SetActive(true);
        var ut = outManaScreenEffect.GetComponent<UITweener>();
        // Reset before Play restarts the tween even if an earlier one is mid-way; the overlay is
        // hidden after one tween duration.
        ut.Reset();
        ut.Play();
        AlertManager.AddHUDText(Language.Get("HUDText:Notification.NoMana"));

        Invoke("HideOutOfMana", ut.duration);
    }

    private void HideOutOfMana()
    {
        outManaScreenEffect.SetActive(false);
    }
    
    public void OnCrystalMpTake(NotificationCenter.Notification notification)
    {
        foreach (var character in Hero.Characters)
        {
            if (character == null || character.unit.IsDead) continue;
            
            var effectPosition = character.transform.position + new Vector3(0f, 0.3f, 0f);
            var effect = Instantiate(mpCrystalEffectPrefab, effectPosition, Quaternion.identity) as ParticleSystem;
            effect.transform.parent = character.transform;
            // Placed 0.3 above the character, parented so it follows, and turned -90 degrees on X.
            effect.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
            // Lives for the particle lifetime plus start delay plus duration, with a 0.5 s margin.
            Destroy(effect.gameObject, effect.startLifetime + effect.startDelay + effect.duration + 0.5f);
        }

        EffectsManager.instance.PlaySFX("ManaCrystal");
    }
}
