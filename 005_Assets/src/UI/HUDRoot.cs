/*
 * Points edge-of-screen arrows at off-screen party heroes, enemies and loot. UpdateArrow hides all
 * arrows, then for each eligible target CheckOutscreenUnit picks a screen side from the viewport
 * position, ShowOutscreenArrow turns it into an edge offset, and ShowArrow places the next pooled
 * sprite of that category. Each category has a pool and a shown count, and HideAllArrows resets
 * the counts so sprites are reused every update.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Obravel.Logger;
using UnityEngine;

public class HUDRoot : MonoBehaviour {
	
	/// <summary>
	/// Single scene instance; a second HUDRoot destroys itself in Awake.
	/// </summary>
	public static HUDRoot instance;
	public GameObject arrowPrefab;
	public UIPanel arrowsPanel;
	private int partyArrowsShown;
	private int lootArrowsShown;
	private int enemyArrowsShown;
	private List<UISprite> partyArrowsList		= new List<UISprite>();
	private List<UISprite> lootArrowsList		= new List<UISprite>();
	private List<UISprite> enemyArrowsList		= new List<UISprite>();
	private const int START_POOL_SIZE = 20;

	public enum Side
	{
		Left,
		Right,
		Top,
		Bottom
	}

	void Awake()
	{
		if(instance != null)
		{
			Log.e("Two HUDRoot on scene.");
			Destroy(gameObject);
			return;
		}
		instance	= this;
		ResizePool(partyArrowsList, partyArrowsShown);
		ResizePool(lootArrowsList,	lootArrowsShown);
		ResizePool(enemyArrowsList,	enemyArrowsShown);
	}

	/// <summary>
	/// Grows only when index current is missing. After a single increment current equals Count, so
	/// it appends up to max(20, current + 10): 20 sprites at start, then from 20 to 30.
	/// </summary>
	public void ResizePool(List<UISprite> list, int current){
		if(list.Count > current)
			return;
		for(int i = current; i < Mathf.Max(START_POOL_SIZE, current + 10); i++){
			GameObject go	= NGUITools.AddChild(arrowsPanel.gameObject, arrowPrefab);
			go.SetActive(false);
			list.Add(go.GetComponent<UISprite>());
		}
	}
	
	public void HideAllArrows()
	{
		for(var i = 0; i < partyArrowsShown; i++)
		{
			UISprite sprite = partyArrowsList[i];
			sprite.gameObject.SetActive(false);
		}
		partyArrowsShown = 0;
		
		for(var i = 0; i < lootArrowsShown; i++)
		{
			UISprite sprite = lootArrowsList[i];
			sprite.gameObject.SetActive(false);
		}
		lootArrowsShown = 0;

		for(var i = 0; i < enemyArrowsShown; i++)
		{
			UISprite sprite = enemyArrowsList[i];
			sprite.gameObject.SetActive(false);
		}
		enemyArrowsShown = 0;
	}

	/// <summary>
	/// Party and enemy arrows are off in the Tutorial scene, and loot arrows show only while the
	/// hero is out of combat.
	/// </summary>
	public bool isAvailablePartyArrow{
		get{return Application.loadedLevelName.Equals("Tutorial") ? false : true;}
	}
	
	public bool isAvailableLootArrow{
		get{return Hero.instance != null ? Hero.instance.isOutOfCombat : false;}
	}
	
	public bool isAvailableEnemyArrow{
		get{return Application.loadedLevelName.Equals("Tutorial") ? false : true;}
	}
	
	public void ShowArrow(Side side, float position, bool isPartyUnit, bool isLootArrow)
	{
		UISprite sprite;
		string prefix;
		if(isPartyUnit)
		{
			// The shown count is the next free index, and the ResizePool after the previous
			// increment guarantees it exists. The party flag wins over the loot flag.
			sprite = partyArrowsList[partyArrowsShown];	
			partyArrowsShown++;
			ResizePool(partyArrowsList,partyArrowsShown);
			prefix = "green_";
		}
		else if (isLootArrow)
		{
			sprite = lootArrowsList[lootArrowsShown];
			lootArrowsShown++;
			ResizePool(lootArrowsList,lootArrowsShown);
			prefix = "yellow_";
		}
		else
		{
			sprite = enemyArrowsList[enemyArrowsShown];
			enemyArrowsShown++;
			ResizePool(enemyArrowsList,enemyArrowsShown);
			prefix = "red_";
		}

		sprite.gameObject.SetActive(true);
		// Both values are the full UIScreenSize, and the edge sits at half of it. Position, from
		// -0.5 to 0.5, scales the other axis: 0.25 on Left gives y = 0.25 * UIScreenSize.y.
		float halfWidth		= UIManager.Instance.UIScreenSize.x;
		float halfHeight	= UIManager.Instance.UIScreenSize.y;
		switch(side)
		{
		case Side.Left:
			sprite.spriteName = prefix + "ar_left";
			sprite.pivot = UIWidget.Pivot.Left;
			sprite.transform.localPosition = new Vector3(-halfWidth/2, halfHeight * position, 0);
			break;
		case Side.Right:
			sprite.spriteName = prefix + "ar_right";
			sprite.pivot = UIWidget.Pivot.Right;
			sprite.transform.localPosition = new Vector3(halfWidth/2, halfHeight * position, 0);
			break;
		case Side.Top:
			sprite.spriteName = prefix + "ar_top";
			sprite.pivot = UIWidget.Pivot.Top;
			sprite.transform.localPosition = new Vector3(halfWidth * position, halfHeight/2, 0);
			break;
		case Side.Bottom:
			sprite.spriteName = prefix + "ar_bottom";
			sprite.pivot = UIWidget.Pivot.Bottom;
			sprite.transform.localPosition = new Vector3(halfWidth * position, -halfHeight/2, 0);
			break;
		}
		sprite.MakePixelPerfect();
	}

	public void UpdateArrow()
	{
		HideAllArrows();
		if(isAvailablePartyArrow)
		{
			foreach(var b in UnitCollection.GetUnitByType(UnitType.Hero))
			{
				// Skips dead units and the player's own hero.
				if(b.IsDead || Hero.Is(b))
					continue;
				CheckOutscreenUnit(b.transform.position, true, false);
			}
		}
		if(isAvailableEnemyArrow)
		{
			foreach(var b in UnitCollection.GetUnitByType(UnitType.Enemy))
			{
				if(b.IsDead)
					continue;
				CheckOutscreenUnit(b.transform.position, false, false);
			}
		}
		if(isAvailableLootArrow)
		{
			foreach(var b in LootGenerator.all)
			{
				CheckOutscreenUnit(b.transform.position, false, true);
			}
		}
	}
	
	private void CheckOutscreenUnit(Vector3 position, bool isPartyUnit, bool isLootArrow)
	{
		var vp				= Camera.main.WorldToViewportPoint(position);
		// Flipping by the sign of depth keeps arrows for points behind the camera from being
		// mirrored.
		vp					= new Vector3(vp.x * Mathf.Sign(vp.z),vp.y * Mathf.Sign(vp.z), 0);
		var x				= vp.x;
		var y				= vp.y;
		
		if(x < 0 || x > 1 || y < 0 || y > 1)
		{
			// The diagonals y = x and y = 1 - x split the plane into four wedges around the
			// center, and each point falls in exactly one. Example: (1.5, 0.6) fails the first
			// three tests and goes Right.
			if(y <= x && y <= 1-x)
			{
				ShowOutscreenArrow(Side.Bottom, vp, isPartyUnit, isLootArrow);
			}else if(y > x && y > 1-x)
			{
				ShowOutscreenArrow(Side.Top, vp, isPartyUnit, isLootArrow);
			}else if(y > x && y <= 1-x)
			{
				ShowOutscreenArrow(Side.Left, vp, isPartyUnit, isLootArrow);
			}else if(y <= x && y > 1-x)
			{
				ShowOutscreenArrow(Side.Right, vp, isPartyUnit, isLootArrow);
			}
		}
	}
	
	private void ShowOutscreenArrow(Side side, Vector3 viewPortPos, bool isPartyUnit, bool isLootArrow)
	{
		float position = 0;
		// In centered coordinates, the ratio times 0.5 is where the line from the center meets
		// that edge. Example: Right with (1.0, 0.1) gives 0.1 / 1.0 * 0.5 = 0.05. The wedge keeps
		// the result in -0.5..0.5 and the divisor non-zero.
		viewPortPos = new Vector3(viewPortPos.x - 0.5f, viewPortPos.y - 0.5f, 0);
		switch(side)
		{
		case Side.Top:
			position = viewPortPos.x / viewPortPos.y * 0.5f;
			break;
		case Side.Bottom:
			position = viewPortPos.x / viewPortPos.y * -0.5f;
			break;
		case Side.Left:
			position = viewPortPos.y / viewPortPos.x * -0.5f;
			break;
		case Side.Right:
			position = viewPortPos.y / viewPortPos.x * 0.5f;
			break;
		}
		ShowArrow(side, position, isPartyUnit, isLootArrow);
	}
}
