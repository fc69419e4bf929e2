using System;
using Common.Helpers;
using Common.Types;
using UnityEngine;

/// <summary>
/// The unit of a hero class (AxeMan, SwordsMan, Archer, Wizard): a BaseUnit with experience and levels,
/// the equipment models it shows (armor = the body model, weapon, wings), its abilities by kind,
/// the third (party) ability, and events for the HUD when health or mana change or it is hit.
/// </summary>
public class BaseUnitCharacter : BaseUnit
{
    public Action OnChangeHp;
    public Action OnChangeMp;
    public Action onDamaged;

    private int _exp;
    public int Exp
    {
        get { return _exp; }
    }

    public GameObject Armor { get; private set; }
    public GameObject Weapon { get; private set; }
    public GameObject Wings { get; private set; }

    public override float Hp
    {
        get { return base.Hp; }
        set
        {
            if (_hp != value)
            {
                base.Hp = value;
                if (OnChangeHp != null)
                    OnChangeHp();
            }
        }
    }

    public override float Mana
    {
        get { return base.Mana; }
        set
        {
            if (_mp != value)
            {
                base.Mana = value;
                if (OnChangeMp != null)
                    OnChangeMp();
            }
        }
    }

    // BaseUnit's run-to-attack check (its own answer is no), as BaseEnemy answers it: the target, alive, within attack range.
    // The leader's walk to a tapped point (a key given) goes on to the point.
    protected override bool SetClosestUnitInRange(FiniteStateMachineList.StateDataID key)
    {
        return key == FiniteStateMachineList.StateDataID.None && HasTarget()
            && Vector3.Distance(transform.position, TargetEnemy.transform.position) < attackRange;
    }

    protected override void OnDamage()
    {
        base.OnDamage();
        if (onDamaged != null)
            onDamaged();
    }

    #region Experience
    public void ClearExp()
    {
        _exp = 0;
        SetLevel(1);
    }

    /// <summary>Adds experience; true when the unit reached a new level.</summary>
    public bool AddExp(int exp)
    {
        if (exp <= 0)
            return false;
        _exp += exp;
        int newLevel = ExpHelper.Calc(_exp).level;
        if (newLevel > level)
        {
            SetLevel(newLevel);
            UnlockAbilityOfLevel();
            return true;
        }
        return false;
    }

    /// <summary>The leader's ability that his new level opens (AbilityHelper, as the server opens it on the account), if still
    /// locked: unlocked on the unit and the account's hero, and told to the level-up effect, which shows its unlock menu.</summary>
    private void UnlockAbilityOfLevel()
    {
        AbilityType? type = AbilityHelper.GetAbilityTypeForUnlockByLevel(level);
        Special special = type.HasValue && Hero.Is(this) ? AbilityWithType(type.Value) : null;
        if (special == null || special.level != AbilityHelper.LockAbilityValue)
            return;
        special.level = AbilityHelper.UnLockAbilityValue;
        AccountState.UpdateSkillForHero((byte)type.Value);
        DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnAbilityUnlock, "specialIndex", specials.IndexOf(special));
    }
    #endregion

    #region Abilities
    public Special AbilityWithType(AbilityType abilityType)
    {
        foreach (var special in specials)
        {
            if (special != null && special.type == abilityType)
                return special;
        }
        return null;
    }

    /// <summary>The third ability: the hero class's buff for the unit and, for the player's hero, its party and the other players.</summary>
    protected void StartThirdAbility(float percentIncrease, float duration)
    {
        byte heroType = (byte)GetHeroType();
        if (Hero.Is(this))
        {
            foreach (var character in Hero.Characters)
            {
                if (character != null && character.unit != null)
                    Buff.UseBuffForType(character.unit, heroType, percentIncrease, duration);
            }
            if (AccountState.isNetwork)
            {
                var networkHero = GetComponent<NetworkHero>();
                if (networkHero != null)
                    networkHero.UseBuff(heroType, percentIncrease, duration, true);
            }
        }
        else
        {
            Buff.UseBuffForType(this, heroType, percentIncrease, duration);
        }
    }
    #endregion

    #region Equipment
    private AnimationDelegate ArmorDelegate
    {
        get { return Armor != null ? Armor.GetComponent<AnimationDelegate>() : null; }
    }

    private static GameObject CreateAttachment(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.Attachment == null)
            return null;
        return (GameObject)Instantiate(item.baseItem.Attachment);
    }

    private void Attach(GameObject model, GameObject point)
    {
        model.transform.parent = point != null ? point.transform : transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.SetActive(true);
    }

    public void ChangeArmor(InvGameItem item)
    {
        var model = CreateAttachment(item);
        if (model != null)
            ChangeArmor(model, 0);
    }

    /// <summary>The armor is the body model: it brings the animations, the root bone and the attachment points.</summary>
    public void ChangeArmor(GameObject armor, float delay)
    {
        if (armor == null)
            return;
        var oldArmor = Armor;
        Armor = armor;
        Attach(armor, null);

        var animationDelegate = ArmorDelegate;
        if (animationDelegate != null)
        {
            animationDelegate.animationRunner = animationRunner;
            if (animationDelegate.rootBone != null)
                rootBone = animationDelegate.rootBone;
            if (Weapon != null)
                Attach(Weapon, animationDelegate.weaponAtachmentPoint);
            if (animationDelegate.bulletAtachmentPoint != null)
                arrowSpawnPosition = animationDelegate.bulletAtachmentPoint;
        }
        if (Wings != null)
            Attach(Wings, rootBone);
        if (oldArmor != null && oldArmor != armor)
            Destroy(oldArmor, delay);
        if (animationRunner != null)
            animationRunner.RefreshAnimation();
    }

    public void ChangeWeapon(InvGameItem item)
    {
        var model = CreateAttachment(item);
        if (model != null)
            ChangeWeapon(model, 0);
    }

    public void ChangeWeapon(GameObject weapon, float delay)
    {
        if (weapon == null)
            return;
        var oldWeapon = Weapon;
        Weapon = weapon;
        var animationDelegate = ArmorDelegate;
        Attach(weapon, animationDelegate != null ? animationDelegate.weaponAtachmentPoint : null);
        if (oldWeapon != null && oldWeapon != weapon)
            Destroy(oldWeapon, delay);
    }

    public void ChangeWings(InvGameItem item, bool refreshAnimation = true)
    {
        var model = CreateAttachment(item);
        if (model != null)
            ChangeWings(model, refreshAnimation);
    }

    public void ChangeWings(GameObject wings, bool refreshAnimation)
    {
        if (wings == null)
            return;
        if (Wings != null && Wings != wings)
            Destroy(Wings);
        Wings = wings;
        Attach(wings, rootBone);
        if (refreshAnimation && animationRunner != null)
            animationRunner.RefreshAnimation();
    }

    public void UnequipWings(bool destroy, bool refreshAnimation)
    {
        if (Wings == null)
            return;
        if (destroy)
            Destroy(Wings);
        else
            Wings.SetActive(false);
        Wings = null;
        if (refreshAnimation && animationRunner != null)
            animationRunner.RefreshAnimation();
    }

    public void HideWeapon()
    {
        if (Weapon != null)
            Weapon.SetActive(false);
    }

    public void ShowWeapon()
    {
        if (Weapon != null)
            Weapon.SetActive(true);
    }
    #endregion
}
