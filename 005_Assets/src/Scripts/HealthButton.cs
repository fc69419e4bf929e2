/*
 * Health potion button with a cooldown. On a click it checks the potion count, the hero's state
 * and whether anyone is hurt, then spends a potion (locally in single player, otherwise through a
 * server request), heals every character and starts the cooldown. It observes potion-count changes
 * to refresh its counter and enabled state, and it disables itself in home, castle and tower
 * locations.
 */
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using Obravel.Operations.CustomOperations;
using UnityEngine;
using Common;

public class HealthButton : CoolDownButton
{
	[SerializeField]
	private UILabel _countItem;

	private bool locationRestrict = false;

	protected override void Start()
	{
		base.Start();
		// Paired with RemoveObserver in OnDestroy.
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnChangeHealPotion, DelegateNotificationCenter.NotificationID.OnChangeHealPotion);
		UpdateInfo();
	}

	void OnChangeHealPotion(NotificationCenter.Notification notification)
	{
		UpdateInfo();
	}

	void OnDestroy()
	{
		DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnChangeHealPotion, OnChangeHealPotion);
	}

	protected override void Clicked()
	{
		// During a cooldown buttonEnable is false, so a click lands here and shows the cooldown
		// notice.
		if (AccountState.UserInfo.HealthPotions < (ushort)1 || Hero.Unit.IsDead || Hero.Unit.Hp <= 0 || !buttonEnable)
		{
			if (locationRestrict)
			{
				AlertManager.AddHUDText(Language.Get("HUDText:Notification.PotionRestrict"));
			}
			if (_cooldown)
			{
				AlertManager.AddHUDText(Language.Get("HUDText:Notification.HealthPotionCooldown"));
			}
			return;
		}

		// Refuses to spend a potion when every character is already at full health.
		bool isHeal = true;
		foreach(BaseCharacter hero in Hero.Characters)
		{
	 		if (!hero.unit.IsFullHP)
			{
				isHeal = false;
				break;
			}
		}
		if (isHeal)
		{
			AlertManager.AddHUDText(Language.Get("HUDText:Notification.FullHP"));
			return;
		}

		Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
		                 "Use health potion. This single player mission {0}.",
						 AccountState.isSinglePlayer);
		// Single player skips the server and applies the effect directly.
		if (AccountState.isSinglePlayer)
		{
			OnUseItem(null);
		}
		else
		{
			Operations.UseItemOp.SendRequest(
				OnUseItem,
				new UseItemRequest(-10L),
				OnUseItemFail);
		}
	}

	private void OnUseItemFail(short returnCode)
	{
		AlertManager.ShowConnectErrorMessage((Common.Operations.CustomErrorCode)returnCode);
	}

	private void OnUseItem(UseItemResponse response)
	{
		AccountState.UserInfo.HealthPotions--;
		foreach(BaseCharacter hero in Hero.Characters)
		{
			 hero.HealPercent(1);
		}
		// ShowCooldown runs up to its first wait at once, so _cooldown is already true and the
		// button disabled when UpdateInfo runs below.
		StartCoroutine("ShowCooldown");
	    DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnChangeHealPotion));
        DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(this, DelegateNotificationCenter.NotificationID.OnRestoreHealth));
		UpdateInfo();
	}
 
	public override void UpdateInfo()
	{
		_countItem.text = AccountState.UserInfo.HealthPotions.ToString();

		// The location check comes first; locationRestrict then makes Clicked show the restriction
		// notice.
		if (AccountState.isHomeOrCastle || AccountState.isInfinityTower || AccountState.isDarkTower)
		{
			if (buttonEnable)
			{
				locationRestrict = true;
				SetEnable(false);
			}
			return;
		}

		if (AccountState.UserInfo.HealthPotions <= 0 && buttonEnable)
		{
			SetEnable(false);
		}
		else if (!_cooldown && AccountState.UserInfo.HealthPotions > 0 && !buttonEnable)
		{
			// Enabled again only when no cooldown runs and potions remain, with the rings played
			// as a signal.
			SetEnable(true);
			ShowRings();
		}
	}
}
