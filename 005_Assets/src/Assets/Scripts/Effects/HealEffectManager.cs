/*
 * Plays heal, resurrect and crystal-heal visuals on the hero and party, and drives a full-screen
 * overlay that reacts to the main hero's health. Start takes the overlay from UIManager,
 * subscribes three handlers to DelegateNotificationCenter, stretches the overlay's TweenScale
 * endpoints to the screen, then hides it and stores that resting scale. OnMainHeroDamage picks an
 * overlay behaviour by health band, and DisableFullScreenEffect hides it and restores the stored
 * scale. Update also hides the overlay once health rises above 40%, unless a one-shot pulse is
 * flagged as playing.
 */
using Common.Managers;
using UnityEngine;

public class HealEffectManager : MonoBehaviour
{
    [SerializeField]
    public GameObject healEffectPrefab;
    [SerializeField]
    public GameObject resurrectEffectPrefab;

    protected GameObject fullScreenEffect;

    [SerializeField]
    public ParticleSystem hpCrystalEffectPrefab;

    private UITweener _mainHeroTweenScale;
    private Vector3 _defaultLocalScale;
    /// <summary>
    /// True only while the one-shot pulse from the 40%-and-above damage band runs, so Update does
    /// not hide it early; DisableFullScreenEffect clears it.
    /// </summary>
    private bool effectPlaying;
    
    // Use this for initialization
    void Start()
    {
        fullScreenEffect = UIManager.Instance.fullScreenBlood;
        
        DelegateNotificationCenter.DefaultCenter.AddObserver(this.Heal, DelegateNotificationCenter.NotificationID.OnRestoreHealth);
        DelegateNotificationCenter.DefaultCenter.AddObserver(this.OnMainHeroDamage, DelegateNotificationCenter.NotificationID.OnMainHeroDamage);
        DelegateNotificationCenter.DefaultCenter.AddObserver(this.OnCrystalHpTake, DelegateNotificationCenter.NotificationID.OnCrystalHpTake);
        
        _mainHeroTweenScale = fullScreenEffect.GetComponent<UITweener>();
        
        float scaleX = fullScreenEffect.transform.localScale.x;
        float scaleY = fullScreenEffect.transform.localScale.y;
        Vector2 screenSize = UIManager.Instance.UIScreenSize;
        float aspectCompensation = (screenSize.x * scaleY) / (screenSize.y * scaleX);
        float screenHeightCompensation = screenSize.y / scaleY; // compensation for Retina3.5" & Desktop

        scaleX = scaleX * aspectCompensation * screenHeightCompensation;
        scaleY = scaleY * screenHeightCompensation;

        fullScreenEffect.SetActive(true);
        TweenScale ts = fullScreenEffect.GetComponent<TweenScale>();
        Vector3 tsFrom = ts.from;
        Vector3 tsTo = ts.to;

        ts.from = new Vector3(tsFrom.x * scaleX, tsFrom.y * scaleY, tsFrom.z);
        ts.to = new Vector3(tsTo.x * scaleX, tsTo.y * scaleY, tsTo.z);

        fullScreenEffect.transform.localScale = ts.to;
        fullScreenEffect.SetActive(false);

        _defaultLocalScale = fullScreenEffect.transform.localScale;
    }

    public void Heal(NotificationCenter.Notification notification = null)
    {
        GameObject effect = null;
        GameObject resurrectEffect = null;
        
        // Any non-null value under this key selects resurrection; a call with no notification or
        // no data gives a normal heal.
        var isResurrect = (notification != null && notification.data != null && notification.data["resurect"] != null);
        if (! isResurrect)
        {
            effect = (GameObject)Instantiate(healEffectPrefab, Hero.Position, Quaternion.identity);
            effect.transform.parent = Hero.Unit.transform;
            effect.GetComponent<HealthPotionEffect>().PlayEffect();
        }
        else
        {
            resurrectEffect = (GameObject)Instantiate(
                resurrectEffectPrefab,
                Hero.Position + new Vector3(0, 0.05f, 0),
                Quaternion.identity
            );
            resurrectEffect.transform.parent = Hero.Unit.transform;
            resurrectEffect.GetComponent<ResurrectEffect>().PlayEffect();
        }
        
        foreach (var buddy in Hero.party)
        {
            if (buddy == null)
                continue;

            // Resurrection plays on every non-null party member, dead or alive, while the heal
            // branch below skips dead members.
            if (isResurrect)
            {
                resurrectEffect = (GameObject)Instantiate(resurrectEffectPrefab, buddy.transform.position, Quaternion.identity);
                resurrectEffect.transform.parent = buddy.transform;
                resurrectEffect.GetComponent<ResurrectEffect>().PlayEffect();
            }
            else
            {
                if (!isResurrect && buddy.unit.IsDead)
                    continue;
                
                effect = (GameObject)Instantiate(healEffectPrefab, buddy.transform.position, Quaternion.identity);
                effect.transform.parent = buddy.transform;
                effect.GetComponent<HealthPotionEffect>().PlayEffect();
            }
        }

        // Only heals play a sound here; resurrection is silent.
        if (!isResurrect) EffectsManager.instance.PlaySFX("HPPotion");
    }

    public void OnMainHeroDamage(NotificationCenter.Notification notification)
    {
        // HpPercent is compared as a fraction in Update, so it is scaled to a percentage for these
        // bands: 0 or less hides the overlay, below 25 loops a 0.9 s pulse, below 40 shrinks it,
        // otherwise one 0.4 s pulse.
        float hp = Hero.Unit.HpPercent * 100;
        if (hp <= 0)
        {
            DisableFullScreenEffect();
        }
        else if (hp < 25)
        {
            fullScreenEffect.SetActive(true);
            _mainHeroTweenScale.enabled = true;
            _mainHeroTweenScale.style = UITweener.Style.Loop;
            _mainHeroTweenScale.duration = 0.9f;
            _mainHeroTweenScale.Reset();
            _mainHeroTweenScale.Play();
        }
        else if (hp < 40)
        {
            fullScreenEffect.SetActive(true);

            Vector3 scale = fullScreenEffect.transform.localScale;
            // Shrinks accumulate per hit, e.g. three hits at 30% take 10 units off each axis three
            // times, until DisableFullScreenEffect restores the saved scale.
            fullScreenEffect.transform.localScale = new Vector3(scale.x - 10f, scale.y - 10f, scale.z);
        }
        else
        {
            effectPlaying = true;
            fullScreenEffect.SetActive(true);
            _mainHeroTweenScale.enabled = true;
            _mainHeroTweenScale.style = UITweener.Style.Once;
            _mainHeroTweenScale.duration = 0.4f;
            _mainHeroTweenScale.Reset();
            _mainHeroTweenScale.Play();

            // Invoke looks the method up by name, so renaming DisableFullScreenEffect silently
            // stops this from hiding the overlay.
            Invoke("DisableFullScreenEffect", _mainHeroTweenScale.duration);
        }
    }

    public void DisableFullScreenEffect()
    {
        _mainHeroTweenScale.enabled = false;
        fullScreenEffect.SetActive(false);
        fullScreenEffect.transform.localScale = _defaultLocalScale;
        effectPlaying = false;
    }

    private void Update()
    {
        if (Hero.instance != null && !effectPlaying)
        {
            float hp = Hero.Unit.HpPercent;
            // Strictly above 0.4, so at exactly 40% the overlay from the shrink band stays
            // visible.
            if (hp > 0.4f)
            {
                DisableFullScreenEffect();
            }
        }
    }
    
    public void OnCrystalHpTake(NotificationCenter.Notification notification)
    {
        foreach (var character in Hero.Characters)
        {
            // Dead or null characters get no effect, but the sound below still plays once even if
            // none received one.
            if (character == null || character.unit.IsDead) continue;
            
            var effectPosition = character.transform.position + new Vector3(0f, 0.3f, 0f);
            var effect = Instantiate(hpCrystalEffectPrefab, effectPosition, Quaternion.identity) as ParticleSystem;
            effect.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
            effect.transform.parent = character.transform;
            // Lifetime covers start delay, system duration and particle lifetime plus half a
            // second, so the last particles finish before the object is destroyed.
            Destroy(effect.gameObject, effect.startLifetime + effect.startDelay + effect.duration + 0.5f);
        }

        EffectsManager.instance.PlaySFX("HealCrystal");
    }
}
