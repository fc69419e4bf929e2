using System;
using System.Collections;
using UnityEngine;
using Common;

/// <summary>
/// Picking up a bag first credits the bag to the game manager according to bagType, then plays the
/// pick-up effects and hides the bag. After half a second it shows a floating label, and the object
/// itself is destroyed 4.8 seconds after pick-up.
/// </summary>
public class BagController : BaseLootItem {

    public Common.Types.MysteryBagType bagType; 

    public SoundEffects soundEffects;
    public GameObject mesh;
    public ParticleSystem pickUpParticles;
    public ParticleSystem shineEffect;
    public ParticleSystem sparkEffect1;
    public ParticleSystem sparkEffect2;

    public override void PickUpLoot() {
        soundEffects.OnSoundEvent("PickUpBag");
        // Any bag type other than gold, silver or bronze falls through to the plain LootBag call.
        switch(this.bagType) {
            case Common.Types.MysteryBagType.MysteryBagGold:
                InfoGameManager.current.LootGoldBag();
                break;
            case Common.Types.MysteryBagType.MysteryBagSilver:
                InfoGameManager.current.LootSilverBag();
                break;
            case Common.Types.MysteryBagType.MysteryBagBronze:
                InfoGameManager.current.LootBronzeBag();
                break;
            default:
                InfoGameManager.current.LootBag();
                break;
        }
        pickUpParticles.Play();
        // The sparks are moved directly under this object before the mesh is deactivated, because
        // a child of a deactivated object would be deactivated along with it.
        sparkEffect1.transform.parent = transform;
        sparkEffect2.transform.parent = transform;
        mesh.SetActive(false);
        // Turning emission off stops new particles from spawning while letting the ones already
        // alive finish.
        shineEffect.enableEmission = false;
        sparkEffect1.enableEmission = false;
        sparkEffect2.enableEmission = false;

        // Invoke finds the method by its name string, so renaming BasePickUpLoot breaks this call
        // silently. The 0.5 s delay comes well before the 4.8 s destroy, so the label still
        // appears.
        Invoke("BasePickUpLoot", 0.5f);
        Destroy(gameObject, 4.8f);
    }

    private void BasePickUpLoot() {
        // The label is created from the HUDText resource under the HUD root. It follows a point
        // one unit above the hero and is removed after 2 seconds.
        var hudtext = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText") as GameObject);
        String item; 
        switch(this.bagType) {
            case Common.Types.MysteryBagType.MysteryBagGold:
                item = "Hero:Labels.GoldBag";
                break;
            case Common.Types.MysteryBagType.MysteryBagSilver:
                item = "Hero:Labels.SilverBag";
                break;
            case Common.Types.MysteryBagType.MysteryBagBronze:
                item = "Hero:Labels.BronzeBag";
                break;
            default:
                item = "Hero:Labels.Bag";
                break;
        }
        hudtext.GetComponent<HUDText>().Add(Language.Get(item), Color.white, 0f);
        UIFollowTarget target = hudtext.AddComponent<UIFollowTarget>();
        target.position = Hero.Position + new Vector3(0, 1, 0);
        target.layer = Hero.Unit.gameObject.layer;
        Destroy(hudtext, 2);
    }

    /// <summary>
    /// base.Start keeps the trigger off until the drop clip ends. The clip is then played here,
    /// which requires anim to be assigned for bags.
    /// </summary>
    public override void Start() {
        base.Start();
        anim.Play();
    }
}

public class BarrelController : DestructableObject {

    public override void CrashObject() {
        // Every child Animation plays the "Take 001" clip before the base crash logic and sound
        // run.
        Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (Animation an in anims) {
            an.Play("Take 001");
        }
        base.CrashObject();
        GetComponent<SoundEffects>().OnSoundEvent("BarrelCrash");
    }
}

public class BaseLootItem : MonoBehaviour {
    
    /// <summary>
    /// This is a single parent shared by all loot items, created on first use. Unity's null check
    /// on a destroyed object makes the getter recreate it.
    /// </summary>
    static GameObject lootParrent = null;

    public static Transform LootParent {
        get {
            if (lootParrent == null) {
                lootParrent = new GameObject("Loot Parent");
            }
            return lootParrent.transform;
        }
    }

    [Serializable]
    public enum Lootable {
        Mana,
        Health
    }

    public virtual void Awake() {
        transform.parent = LootParent;
    }

    public Animation anim;
    [HideInInspector]
    public float throwTime;

    /// <summary>
    /// When an animation exists, pick-up is blocked for the clip's length so loot cannot be
    /// collected mid-throw. Without one, the item can be picked up at once.
    /// </summary>
    public virtual void Start() {
        if (anim) {
            triggerCollider.enabled = false;
            Invoke("Trigger", anim.clip.length);
        }
        else {
            triggerCollider.enabled = true;
        }
    }

    public void Trigger() {
        triggerCollider.enabled = true;
    }

    public virtual void PickUpLoot() {
        Destroy(gameObject);
    }

    public  virtual void OnTriggerEnter(Collider other) {
        // Only colliders carrying a Hero component collect loot.
        if (other.gameObject.GetComponent<Hero>() == null) {
            return;
        }
        PickUpLoot();
        // Disabling the trigger after pick-up stops a second entry from collecting the same item
        // again while its delayed destroy is pending.
        triggerCollider.enabled = false;
    }

    protected virtual void OnDestroy() {
        // Destroyed loot is dropped from the generator's shared list so that list holds only live
        // items.
        var all = LootGenerator.all;
        if(all.Contains(gameObject))
            all.Remove(gameObject);
    }

    public Collider triggerCollider;
}

public class CofferController : DestructableObject {

    public bool needToDestroy;

    public override void CrashObject() {
        Animation[] anims = gameObject.GetComponentsInChildren<Animation>();
        foreach (Animation an in anims) {
            an.Play("break");
        }
        base.CrashObject();
        GetComponentInChildren<SoundEffects>().OnSoundEvent("CofferCrash");
        // Coffers stay in the scene after breaking unless needToDestroy is set, in which case they
        // are removed 3 seconds later.
        if (needToDestroy) {
            Destroy(gameObject, 3);
        }
    }
}

public class CoinsController : BaseLootItem {

    public short amount = 5;
    public ParticleSystem pickUpParticles;
    public ParticleSystem shineEffect;

    public override void Awake() {
        base.Awake();
        // Throw time ends 0.3 s before the clip does; a 1.0 s clip gives 0.7 s.
        throwTime = anim.clip.length - 0.3f;
    }
    
    /// <summary>
    /// The trigger is disabled first, then the visual is hidden. The gold amount is credited and
    /// shown in a label, and the object is removed one second later.
    /// </summary>
    public override void PickUpLoot() {
        triggerCollider.enabled = false;
        anim.gameObject.SetActive(false);
        pickUpParticles.Play();
        shineEffect.enableEmission = false;
        Destroy(gameObject, 1);
        GetComponent<SoundEffects>().OnSoundEvent("PickUpCoins");
        var hudtext = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText") as GameObject);
        hudtext.GetComponent<HUDText>().Add(Language.GetFormatted("Hero:Labels.Gold", amount), Color.white, 0f);
        InfoGameManager.current.LootGold(amount);
        UIFollowTarget target = hudtext.AddComponent<UIFollowTarget>();
        target.position = Hero.Position + new Vector3(0,1,0);
        target.layer = Hero.Unit.gameObject.layer;
        Destroy(hudtext, 2);
    }

    
}

public class CrystalController : BaseLootItem {
    
    public bool isPersistant;
    public GameObject effects;
    public GameObject halo;
    public Lootable type;
    public float timeToDestroy = 20f;

    public override void PickUpLoot() {
        // Health crystals heal every party member and the hero by 15 percent; any other type
        // restores 15 percent mana instead. Each branch posts its own notification.
        if (type == Lootable.Health) {
            foreach(var buddy in Hero.party)
                buddy.HealPercent(0.15f);
            Hero.instance.HealPercent(0.15f);
            DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnCrystalHpTake));
        }
        else {
            foreach(var buddy in Hero.party)
                buddy.RestoreManaPercent(0.15f);
            Hero.instance.RestoreManaPercent(0.15f);
            DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnCrystalMpTake));
        }
        Renderer rend = anim.GetComponent<Renderer>();
        effects.particleSystem.enableEmission = false;
        halo.SetActive(false);
        rend.enabled = false;
        Destroy(gameObject, 0.5f);
    }
    
    /// <summary>
    /// This does not call base.Start. The trigger is enabled after a fixed 0.92 s whatever the clip
    /// length, and the idle loop starts once the drop clip ends.
    /// </summary>
    public override void Start() {
        Invoke("Trigger", 0.92f);
        Invoke("StartAdditionAnimation", anim.clip.length);
        if (!isPersistant) {
            StartCoroutine("PreDestroy",  timeToDestroy);
        }
    }

    /// <summary>
    /// With the default 20 s, the visuals vanish at 19 s and the object is destroyed at 20 s.
    /// </summary>
    public IEnumerator PreDestroy(float delay) {
        Renderer rend = anim.GetComponent<Renderer>();
        yield return new WaitForSeconds(delay - 1);
        halo.SetActive(false);
        rend.enabled = false;
        effects.particleSystem.enableEmission = false;
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    private void StartAdditionAnimation() {
        // Indexing an Animation returns null for a missing clip, so crystals without an idle clip
        // simply stay still.
        if (anim["idle"] != null) {
            anim.Play("idle");
        }
    }
}

public class BossLootGenerator : LootGenerator {

    public override void GenerateLoot() {
        // No loot drops during the tutorial.
        if(AccountState.isTutorial)
            return;
        CoinsController gold =  ThrowItem(lootPrefab[0], transform.position).GetComponent<CoinsController>();
        // The amount grows by 3.3 percent per unit level and is truncated to short. For example, a
        // baseGold of 100 at level 10 gives 100 × 1.33 = 133.
        gold.amount = (short)(baseGold * (1+GetComponent<BaseUnit>().level * 0.033f));
        // The bag count depends on the level number. Each attempt is gated by AvailableBags, and
        // every thrown bag increments GeneratedBags.
        for(int i = 0;i<Common.Helpers.FinishLevelHelper.GetBossBagCount((Common.Types.LevelProgressType)InfoGameManager.current.details.levelNumber);i++) {
            if(InfoGameManager.current.AvailableBags(true)) {
                InfoGameManager.current.LevelProgress.GeneratedBags++;
                LootGenerator.ThrowItem(lootPrefab[3], this.transform.position);
            }
        }
    }

}
