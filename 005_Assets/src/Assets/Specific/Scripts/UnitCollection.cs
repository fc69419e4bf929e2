/*
 * Keeps a static registry of live units split into hero, pylon and mob lists, filled and emptied
 * through Add and Remove and reset by ClearAll between scenes. The query methods read these shared
 * lists to find targets for a unit: heroes look at the mob list, and every other side looks at
 * heroes plus pylons. Distance checks use Vector3.Distance against each candidate's transform
 * position. Several getters hand back the stored list itself rather than a copy, so changes a
 * caller makes show up in the registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UnitCollection
{
	private static readonly List<BaseUnit> ListHeroUnit = new List<BaseUnit>();
	private static readonly List<BaseUnit> ListMobUnit = new List<BaseUnit>();
	private static readonly List<BaseUnit> ListPilon = new List<BaseUnit>();
    /// <summary>
    /// Any type other than Hero or Pilon, None included, goes to the mob list. List.Add accepts
    /// duplicates, so registering a unit twice stores it twice.
    /// </summary>
    public static void Add(UnitType type, BaseUnit unit)
	{
        if (type == UnitType.Hero)
		{
            ListHeroUnit.Add(unit);
        }
        else if(type == UnitType.Pilon)
		{
            ListPilon.Add(unit);
			Debug.Log("Add Pilon " + ListPilon.Count);
        }
        else
		{
            ListMobUnit.Add(unit);
        }
    }
    /// <summary>
    /// List.Remove removes only the first match, so a unit added twice needs two calls to leave the
    /// list.
    /// </summary>
    public static void Remove(UnitType type, BaseUnit unit)
	{
        if (type == UnitType.Hero)
		{
            ListHeroUnit.Remove(unit);
        }
        else if (type == UnitType.Pilon)
		{
            ListPilon.Remove(unit);
        }
        else
		{
            ListMobUnit.Remove(unit);
        }
    }

    public static List<BaseUnit> GeHeroes()
    {
        return ListHeroUnit;
    }

    public static List<BaseUnit> GeEnemies()
    {
        return ListMobUnit;
    }

    /// <summary>
    /// Returns true as soon as one non-null entry in the hero list still has health, and false for
    /// an empty list.
    /// </summary>
    public static bool HaveLiveEnemies()
    {
        foreach (var unit in ListHeroUnit)
        {
            if (unit != null && !unit.HasNoHealth)
                return true;
        }
        return false;

    }
    /// <summary>
    /// Moves entries whose current type is no longer Hero into the mob list. They are gathered
    /// first and moved afterwards because changing a List inside its own foreach throws
    /// InvalidOperationException.
    /// </summary>
    public static void RemarkHeroUnit()
    {
        List<BaseUnit> convertions = new List<BaseUnit>();
        foreach (var unit in ListHeroUnit)
        {
            if (unit.type != UnitType.Hero)
            {
                convertions.Add(unit);
            }
        }
        foreach (var unit in convertions)
        {
            ListHeroUnit.Remove(unit);
            ListMobUnit.Add(unit);
        }
    }
    /// <summary>
    /// Maps the type to its stored list, and falls back to the mob list for any type other than
    /// Hero or Pilon.
    /// </summary>
    public static List<BaseUnit> GetUnitByType(UnitType type)
    {
        if (type == UnitType.Hero)
        {
            return ListHeroUnit;
        }
        else if (type == UnitType.Pilon)
        {
            return ListPilon;
        }
        return ListMobUnit;
    }
    /// <summary>
    /// Null and dead entries are skipped, and the distance test is strict: with range 5, a target
    /// exactly 5 away is left out.
    /// </summary>
    public static List<BaseUnit> FindEnemiesInRangeFromPosition(BaseUnit unit, Vector3 pos, float range)
    {
        List<BaseUnit> ownInRange = new List<BaseUnit>();

        // A non-hero caller collects pylons first and then heroes; a hero caller searches only the
        // mob list.
        if(unit.type != UnitType.Hero)
        {
            foreach(BaseUnit tempUnit in GetUnitByType(UnitType.Pilon))
            {
                if (tempUnit == null || tempUnit.IsDead)
                {
                    continue;
                }
                if (Vector3.Distance(tempUnit.transform.position, pos) < range)
                {
                    ownInRange.Add(tempUnit);
                }
            }

            foreach (BaseUnit tempUnit in GetUnitByType(UnitType.Hero))
            {
				if (tempUnit == null || tempUnit.IsDead)
				{
					continue;
				}
                if (Vector3.Distance(tempUnit.transform.position, pos) < range)
                {
                    ownInRange.Add(tempUnit);
                }
            }
        }
        else
        {
            foreach (BaseUnit tempUnit in GetUnitByType(UnitType.Enemy))
            {
                if (tempUnit == null || tempUnit.IsDead)
                {
                    continue;
                }
                if (Vector3.Distance(tempUnit.transform.position, pos) < range)
                {
                    ownInRange.Add(tempUnit);
                }
            }
        } 
		
        return ownInRange;
    }
    public static List<BaseUnit> FindEnemiesInRange(BaseUnit unit, float range)
    {
        Vector3 pos = unit.transform.position;
        return FindEnemiesInRangeFromPosition(unit, pos, range);
    }

	/// <summary>
	/// Any unit still registered at this point is logged as an error for its list, and then all
	/// three lists and EnemyStatsCache are cleared.
	/// </summary>
	public static void ClearAll()
    {
		if (ListHeroUnit.Count > 0)
		{
			Obravel.Logger.Log.e("Units are present on scene load:{0} by type: {1}", new object[]{ ListHeroUnit.Count, UnitType.Hero });
		}
		if (ListMobUnit.Count > 0)
		{
			Obravel.Logger.Log.e("Units are present on scene load:{0} by type: {1}", new object[]{ ListMobUnit.Count, UnitType.Enemy });
		}
		if (ListPilon.Count > 0)
		{
			Obravel.Logger.Log.e("Units are present on scene load:{0} by type: {1}", new object[]{ ListPilon.Count, UnitType.Pilon });
		}
        ListHeroUnit.Clear();
        ListPilon.Clear();
        ListMobUnit.Clear();
        EnemyStatsCache.Clear();
    }
	/// <summary>
	/// If no unit qualifies, this returns null and minDistance stays float.MaxValue. Because the
	/// comparison is strict, the first unit found wins a tie.
	/// </summary>
	public static BaseUnit GetShortDistanceToUnit(Vector3 fromPos, UnitType type, out float minDistance)
	{
		minDistance = float.MaxValue;
		BaseUnit nearest = null;
		foreach (BaseUnit unit in GetUnitByType(type))
		{
			if (unit == null || unit.IsDead || unit.type == UnitType.None)
			{
				continue;
			}
			float tempDistance = Vector3.Distance(fromPos, unit.transform.position);
			if (minDistance > tempDistance)
			{
				nearest = unit;
				minDistance = tempDistance;
			}
		}
		return nearest;
	}


    public static BaseUnit GetShortDistanceToPositiveUnit(Vector3 fromPos, out float minDistance)
    {
        minDistance = float.MaxValue;
        BaseUnit nearest = null;
        foreach (BaseUnit unit in GetPositiveUnits())
        {
            if (unit == null || unit.IsDead)
            {
                continue;
            }
            float tempDistance = Vector3.Distance(fromPos, unit.transform.position);
            if (minDistance > tempDistance)
            {
                nearest = unit;
                minDistance = tempDistance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// When pylons exist, this builds a new list with pylons followed by heroes; otherwise it
    /// returns the stored hero list itself.
    /// </summary>
    public static List<BaseUnit> GetPositiveUnits()
    {

        if (GetUnitByType(UnitType.Pilon).Count > 0)
        {
            List<BaseUnit> ownInRange = new List<BaseUnit>(GetUnitByType(UnitType.Pilon));
            ownInRange.AddRange(GetUnitByType(UnitType.Hero));
            return ownInRange;
        }
        else
        {
            return GetUnitByType(UnitType.Hero);
        }
    }

    /// <summary>
    /// Keeps targets strictly between min and max that ownUnit.AcceptsUnit allows. With min 2 and
    /// max 10, a target at 2 is dropped and one at 6 is kept.
    /// </summary>
    public static List<BaseUnit> FindEnemiesInRangeFromTo(BaseUnit ownUnit, Vector3 position, float min, float max)
    {
        List<BaseUnit> ownInRange = new List<BaseUnit>();

        List<BaseUnit> searchBase;
        if (ownUnit.type == UnitType.Hero)
        {
            searchBase = GetUnitByType(UnitType.Enemy);
        }
        else
        {
            // The combined list is a fresh copy, so the stored hero list is left unchanged by
            // AddRange.
            if (ListPilon.Count > 0)
            {
                searchBase = new List<BaseUnit>(GetUnitByType(UnitType.Hero));
                searchBase.AddRange(GetUnitByType(UnitType.Pilon));

            }
            else
            {
                searchBase = GetUnitByType(UnitType.Hero);
            }
        }

        foreach (BaseUnit tempUnit in searchBase)
        {
            if (!ownUnit.AcceptsUnit(tempUnit))
                continue;
            float distance = Vector3.Distance(position, tempUnit.transform.position);
            if (max > distance && distance > min)
            {
                ownInRange.Add(tempUnit);
            }
        }
        return ownInRange;
    }

	/// <summary>
	/// Unlike the overload with an out parameter, this one skips only dead units, with no filter
	/// for null or UnitType.None entries. It returns null when the list is empty or every unit is
	/// dead.
	/// </summary>
	public static BaseUnit GetShortDistanceToUnit (Vector3 fromPos, UnitType type)
	{
        float minDistance = float.MaxValue;
        BaseUnit nearest = null;

        foreach(BaseUnit unit in GetUnitByType(type))
		{
			if(unit.IsDead)
			{
				continue;
			}

            float tempDistance = Vector3.Distance(fromPos, unit.transform.position);

            if (minDistance > tempDistance)
			{
                nearest = unit;
                minDistance = tempDistance;
            }
        }

        return nearest;
	}
}
