/*
 * Shows one buff's icon and, for duration buffs, a fill bar that is polled each frame from the
 * buff's progress.
 */
using UnityEngine;
using System;
using Com.Ericmagnuson.Unity;
using Obravel.Logger;
using Com.Ericmagnuson.Unity;

public class BuffUIStats : MonoBehaviour
{
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UISprite progress;

	private Buff _buff;

	public Buff Buff
	{
		get { return _buff; }
	}

	public void Set(Buff buff)
	{
		_buff = buff;
		icon.spriteName = buff.IconSpriteName();
	}


	public void UpdateProgress(float p)
	{
		progress.fillAmount = p;
	}

	/// <summary>
	/// Only duration buffs update the fill; other buffs keep the fill unchanged.
	/// </summary>
	private void Update()
	{
		if (_buff != null && _buff is DurationBuff)
		{
			UpdateProgress((_buff as DurationBuff).Progress());
		}
	}
}
