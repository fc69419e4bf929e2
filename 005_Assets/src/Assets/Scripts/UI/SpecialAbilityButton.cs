using Common;
using UnityEngine;

/// <summary>
/// The button of one of the leader's special abilities on the HUD (MainUI.SetSpecials): a tap starts the
/// special when it is unlocked and the leader has the mana, then the button cools down; a locked special
/// opens the ability unlock popup instead.
/// </summary>
public class SpecialAbilityButton : CoolDownButton
{
    public GameObject lockObject;

    private Special special;

    public Special Special
    {
        get { return special; }
    }

    public bool IsLocked
    {
        get { return special == null || special.level <= 0; }
    }

    public void Set(Special special)
    {
        this.special = special;
        if (special != null)
        {
            Set(special.spriteNamePrefix, special.cooldown);
        }
        CheckLock(false);
    }

    /// <summary>Shows the lock of a locked special; a special unlocked since the last check flashes its rings.</summary>
    public void CheckLock(bool showEffect)
    {
        bool locked = IsLocked;
        bool wasEnabled = buttonEnable;
        if (lockObject != null)
        {
            lockObject.SetActive(locked);
        }
        buttonEnable = !locked;
        if (showEffect && !locked && !wasEnabled && ringsScript != null)
        {
            ShowRings();
        }
    }

    protected override void Clicked()
    {
        if (special == null)
        {
            return;
        }
        if (IsLocked)
        {
            UIManager.TheMainUI.ShowAbilityUnlockMenu(special, true);
            return;
        }
        if (_cooldown)
        {
            AlertManager.AddHUDText(Language.Get("HUDText:Notification.AbilityCooldown"));
            return;
        }
        if (Hero.Unit.Mana < special.ManaCost)
        {
            AlertManager.AddHUDText(Language.Get("HUDText:Notification.NotEnoughMana"));
            return;
        }
        if (Hero.Unit.Special(special))
        {
            base.Clicked();
        }
    }
}
