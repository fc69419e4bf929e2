/*
 * Shows a hero's level, experience progress within the current level and a max-level marker. The
 * values are derived from the hero's total experience through the experience ranges. The display
 * refreshes when the hero is assigned after start and on hero-update or experience notifications.
 * CurrentHeroLevel always reads the account's current hero instead of an assigned one.
 */
using UnityEngine;

using Common.Helpers;
using Obravel;
using Obravel.Logger;
using PelviMex.Xbox;

public class CurrentHeroLevel : HeroLevel
{
	public override HeroView Hero
	{
		get
		{
			return AccountState.CurrentHero;
		}
	}
}

/// <summary>
/// The once and paused fields are not read in this class.
/// </summary>
public class HeroLevel : MonoBehaviour
{
	public bool once;
	public bool started = false;
	public bool paused;
	public UILabel xpLabel;
	public UILabel levelLabel;
	public UISlider xpBar;
	public UILabel maxLevel;

	private HeroView heroView;

	public virtual HeroView Hero
	{
		get
		{
			return heroView;
		}
		// Assignment refreshes the display only after a first successful SetValues; before that,
		// Start draws it.
		set
		{
			heroView = value;
			if (started)
			{
				SetValues();
			}
		}
	}

	public void Start()
	{
		started = false;
		SetValues();
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnUpdateHero, DelegateNotificationCenter.NotificationID.OnUpdateHeroView);
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnUpdateHero, DelegateNotificationCenter.NotificationID.OnAddExp);
	}

	void OnUpdateHero(NotificationCenter.Notification notification)
	{
		SetValues();
	}

	void OnDestroy()
	{
		DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnUpdateHeroView, OnUpdateHero);
		DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnAddExp, OnUpdateHero);
	}

	/// <summary>
	/// Clears started so later Hero assignments no longer redraw; notifications still call
	/// SetValues, which sets it again.
	/// </summary>
	public void Stop()
	{
		started = false;
	}

	void SetValues()
	{
		// With no hero nothing is drawn, and started stays false.
		if (Hero == null)
			return;

		started = true;
		int xp = Hero.Exp;

		ExpRange range = ExpHelper.Calc(xp);


		// The level is clamped to the configured maximum hero level.
		int currentLevel = Mathf.Min(range.level, (int)ExpHelper.StorageItem.MaxHeroLevel);

		if (levelLabel != null)
		{
			levelLabel.text = currentLevel.ToString();
		}

		bool isMaxLevel = currentLevel == ExpHelper.StorageItem.MaxHeroLevel;
		if (maxLevel != null)
		{
			maxLevel.gameObject.SetActive(isMaxLevel);
		}
		xpLabel.gameObject.SetActive(!isMaxLevel);
		
		if (isMaxLevel)
		{
			xpBar.sliderValue = 1;
		}
		else
		{
			// Progress is measured within the level's range: previous 100, next 250 and xp 175
			// show "75/150" and a half-full bar.
			int total = range.next - range.previous;
			int progress = xp - range.previous;

			xpLabel.text = progress + "/" + total;
			xpBar.sliderValue = (float)progress / total;
		}
	}

	/// <summary>
	/// Same calculation as SetValues, returned as a rounded percentage; the example above gives 50,
	/// and max level always gives 100.
	/// </summary>
	public static int GetProgress(HeroView view)
	{
		int xp = view.Exp;
		ExpRange range = ExpHelper.Calc(xp);
		int currentLevel = Mathf.Min(range.level, (int)ExpHelper.StorageItem.MaxHeroLevel);

		if (currentLevel == ExpHelper.StorageItem.MaxHeroLevel)
			return 100;

		int total = range.next - range.previous;
		int progress = xp - range.previous;

		return Mathf.RoundToInt((float)progress / (float)total * 100);
	}
}
