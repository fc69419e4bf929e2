/*
 * Applies consumable scroll items to the hero and party as timed buffs and spawns the visual
 * effects that go with them. ItemAction picks the targets. In a raid, or in a castle with a fun
 * scroll, the scroll goes to the hero's own unit and the use is reported through NetworkHero.
 * Otherwise the listed scroll types go to every character and the rest to the hero's unit, while
 * ReviveBuddies is handled on its own. ItemActionOnUnit maps the item's base type to a helper that
 * builds one buff and hands it to Buff.AddBuff. CanUseItem answers whether an item may be used now
 * and posts a HUD message on every false return, reading the static start times the dragon and
 * dark-knight helpers record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Types;
using UnityEngine;
using Obravel.Logger;
using Common;

public class ScrollMagic
{
    /// <summary>
    /// Length in seconds of the dragon and dark-knight buffs, also used by CanUseItem to work out
    /// the seconds left on them.
    /// </summary>
    private static int raidScrollDuration = 30;
    /// <summary>
    /// Time.time at the last AntiDragonScroll use (0 until one happens); for example, used at 100
    /// and checked at 112 with a 30 s duration, 18 s are shown as remaining.
    /// </summary>
    private static float startUseDragonScroll;
    private static float startUseKnightScroll;

    /// <summary>
    /// Routes one used item to its targets; ReviveBuddies is handled inline, and everything else
    /// goes through ItemActionOnUnit once per target unit.
    /// </summary>
    public static void ItemAction( InvGameItem item )
    {
        // Set for the types listed below; it decides whether the scroll fans out to all characters
        // outside raids, and it is the flag sent with NetworkHero.UseItem.
        bool isForPartyEffect = false;
        BaseItemType baseItemType = (BaseItemType) item.baseItemID;
        // Every buddy in Hero.party gets the aura and a Resurect call, whether dead or not;
        // CanUseItem refuses this item when no buddy is dead or when in a raid.
        if( baseItemType == BaseItemType.ReviveBuddies )
        {
            // Loaded once and then instantiated per buddy; parenting each copy to its buddy makes
            // the aura follow that buddy.
            GameObject auraEffectPrefab = (GameObject)Resources.Load( "ReviveAuraSfx" );
            foreach( Buddy buddy in Hero.party )
            {
                GameObject obj = (GameObject) UnityEngine.Object.Instantiate( auraEffectPrefab, buddy.transform.position, Quaternion.identity );
                obj.transform.parent = buddy.transform;
                obj.GetComponent<ResurrectEffect>().PlayEffect();
                buddy.Resurect();
            }

            // Returns here because ItemActionOnUnit has no case for this type, and the item is not
            // reported to NetworkHero.
            return;
        }
        // The list includes single-target types such as DamageX10, so outside raids and castles
        // those also reach every character, not only the Party* types.
        if( baseItemType == BaseItemType.AntiMobOgreScroll
            || baseItemType == BaseItemType.AntiMobScorpScroll
            || baseItemType == BaseItemType.AntiMobGolemScroll
            || baseItemType == BaseItemType.AntiMobTreewalkerScroll
            || baseItemType == BaseItemType.AntiMobRhinoScroll
            || baseItemType == BaseItemType.AntiDragonScroll
            || baseItemType == BaseItemType.AntiDarkKnightScroll
            || baseItemType == BaseItemType.DamageX10
            || baseItemType == BaseItemType.DamageX25
            || baseItemType == BaseItemType.DefenseX10
            || baseItemType == BaseItemType.DefenseX25
            || baseItemType == BaseItemType.HealingX10
            || baseItemType == BaseItemType.HealingX25
            || baseItemType == BaseItemType.PartyDamageX25
            || baseItemType == BaseItemType.PartyDefenseX25
            || baseItemType == BaseItemType.PartyHealingX25
            || baseItemType == BaseItemType.AntiBossOgreScroll
            || baseItemType == BaseItemType.AntiBossBearScroll
            || baseItemType == BaseItemType.AntiBossScorpScroll
            || baseItemType == BaseItemType.AntiBossMongolScroll
            || baseItemType == BaseItemType.AntiBossRhinoScroll
            || baseItemType == BaseItemType.AntiBossMageScroll
            || baseItemType == BaseItemType.AntiMobWinterBearScroll
            || baseItemType == BaseItemType.AntiMobWinterGolemScroll
            || baseItemType == BaseItemType.AntiBossMammothScroll
           )
        {

            isForPartyEffect = true;
        }

        // The raid and castle-fun path applies the scroll locally to the hero's unit only and
        // passes the party flag on through NetworkHero.
        if( AccountState.isRaid || ( AccountState.isCastle && baseItemType.IsFunScroll() ) )
        {
            ItemActionOnUnit( item, Hero.Unit );
            NetworkHero.Get.UseItem( item, isForPartyEffect );
        }
        else if( isForPartyEffect )
        {
            //рассыл действия скроля по юнитам
            foreach( var t in Hero.Characters )
            {
                // Each character's unit gets its own buff, because ItemActionOnUnit builds a new
                // buff object on every call.
                ItemActionOnUnit( item, t.unit );
            }
        }
        else
        {
            ItemActionOnUnit( item, Hero.Unit );
        }
    }

    /// <summary>
    /// Builds and attaches the buff for one item on one unit; non-scroll or null items are logged
    /// and ignored.
    /// </summary>
    public static void ItemActionOnUnit( InvGameItem item, BaseUnit unit )
    {
        if (item == null || item.baseItem.slot != SlotType.Scroll)
        {
            // Logs the base item id, or null when the item itself is null.
            Logger.WriteInfo( LevelType.ERROR, LogOperation.NONE, "Using incorrent item: {0}", item != null ? (object)item.baseItemID : null );
            return;
        }

        var baseItemType = (BaseItemType)item.baseItemID;
        // Types with no case here, including ReviveBuddies, fall through without adding any buff
        // or logging.
        switch (baseItemType)
        {
            #region AntiMobOgreScroll
            case BaseItemType.AntiMobOgreScroll:
                // Anti-mob and anti-boss scrolls below share these values: attack increase 1.0,
                // defence increase 0.5, 30 s, and a StatsBonus whose last argument is 100000 with
                // the rest zero. They differ only in the target mob type and in whether
                // "BuffAntimobFx" or "BuffAntiBossFx" is used.
                AntiMob(unit, new List<MobType> { MobType.Ogre }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntiMobScorpScroll
            case BaseItemType.AntiMobScorpScroll:
                AntiMob(unit, new List<MobType> { MobType.Scorpion }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntimobGolemScroll
            case BaseItemType.AntiMobGolemScroll:
                AntiMob(unit, new List<MobType> { MobType.Golem }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntiMobRhinoScroll
            case BaseItemType.AntiMobRhinoScroll:
                AntiMob(unit, new List<MobType> { MobType.Rhino }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntimobTreewalkerScroll
            case BaseItemType.AntiMobTreewalkerScroll:
                AntiMob(unit, new List<MobType> { MobType.TreeWalker }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion
                
            #region AntiBossOgreScroll
            case BaseItemType.AntiBossOgreScroll:
                AntiMob(unit, new List<MobType> { MobType.OgreBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");

                break;
            #endregion

            #region AntiBossBearScroll
            case BaseItemType.AntiBossBearScroll:
                AntiMob(unit, new List<MobType> { MobType.Bear }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion 

            #region AntiBossScorpScroll
            case BaseItemType.AntiBossScorpScroll:
                AntiMob(unit, new List<MobType> { MobType.ScorpionBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion

            #region AntiBossMongolScroll
            case BaseItemType.AntiBossMongolScroll:
                AntiMob(unit, new List<MobType> { MobType.OgreMongolBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion

            #region AntiBossRhinoScroll
            case BaseItemType.AntiBossRhinoScroll:
                AntiMob(unit, new List<MobType> { MobType.RhinoBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion

            #region AntiBossMageScroll
            case BaseItemType.AntiBossMageScroll:
                AntiMob(unit, new List<MobType> { MobType.ArchmageBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion

            #region AntiMobWinterBearScroll
            case BaseItemType.AntiMobWinterBearScroll:
                AntiMob(unit, new List<MobType> { MobType.BearWinter }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntiMobWinterGolemScroll
            case BaseItemType.AntiMobWinterGolemScroll:
                AntiMob(unit, new List<MobType> { MobType.GolemWinter }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntimobFx");
                break;
            #endregion

            #region AntiBossMammothScroll
            case BaseItemType.AntiBossMammothScroll:
                AntiMob(unit, new List<MobType> { MobType.MammothBoss }, 1.0f, 0.5f, 30, new StatsBonus(0.0f, 0, 0, 0, 100000), "BuffAntiBossFx");
                break;
            #endregion


            #region AntiDragonScroll

            case BaseItemType.AntiDragonScroll:
                // Unlike the table above, the dragon and dark-knight scrolls use
                // raidScrollDuration and record a start time.
                AntiDragonScroll(unit);
                break;
            #endregion

            #region AntiNazgulScroll

            case BaseItemType.AntiDarkKnightScroll:
                AntiNazgulScroll(unit);
                break;
            #endregion

            #region damage10

            case BaseItemType.DamageX10:
                Damage1(unit);
                break;
            #endregion

            case BaseItemType.DamageX25:
                Damage2(unit);
                break;

            case BaseItemType.PartyDamageX25:
                Damage3(unit);
                break;

            case BaseItemType.DefenseX10:
                Defence1(unit);
                break;

            case BaseItemType.DefenseX25:
                Defence2(unit);
                break;

            case BaseItemType.PartyDefenseX25:
                Defence3(unit);
                break;

            case BaseItemType.HealingX10:
                Regen1(unit);
                break;

            case BaseItemType.HealingX25:
                Regen2(unit);
                break;

            case BaseItemType.PartyHealingX25:
                Regen3(unit);
                break;

            case BaseItemType.ScrollOfWisdom:
            case BaseItemType.ScrollOfWisdomX5:
            case BaseItemType.ScrollOfWisdomX10:
                // All three wisdom variants apply the same multiplier, 2.
                Experience(unit, 2f);
                break;
            #region FunScrolls

            case BaseItemType.FireworkFunScroll:
                // Fun scrolls are the only type CanUseItem lets through in a castle.
                FireworkFun(unit);
                break;

            case BaseItemType.SuperSpeedFunScroll:
                SuperSonicFun(unit);
                break;

            case BaseItemType.FireFartFunScroll:
                FireFartFun(unit);
                break;
            #endregion
        }
    }
    
    // Can player use specified item
	public static bool CanUseItem(InvGameItem item)
    {
        // Checks run in a fixed order, and the first failing one decides which HUD message the
        // player sees.
        var baseItemType = (BaseItemType)item.baseItemID;

        // A fun scroll needs a castle, a hero not in the Special state, and no fun buff already
        // running; this branch returns before the home-or-castle block below.
        if( baseItemType.IsFunScroll() )
        {
            if( AccountState.isCastle 
                && !Hero.InState( FiniteStateMachineList.StateId.Special ) )
            {
                if( IsFunScrollActive() )
                {
                    AlertManager.AddHUDText( Language.GetFormatted( "HUDText:Notification.FunScrollInUse" ) );
                    return false;
                }
                return true;
            }
            
            AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
            return false;
        }

        // Every other scroll is refused at home or in a castle.
        if( AccountState.isHomeOrCastle )
        {
            AlertManager.AddHUDText( Language.Get( "HUDText:Notification.ScrollRestrict" ) );
            return false;
        }
        
        // Revive is refused in raids, and when no buddy is dead.
        if (baseItemType == BaseItemType.ReviveBuddies)
        {
            if (AccountState.isRaid)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
                return false;
            }
            
            // Stays true for an empty party, so the scroll is refused when there are no buddies.
            bool allAlive = true;

            foreach (Buddy act in Hero.party)
            {
                if (act.unit.IsDead)
                {
                    allAlive = false;
                    break;
                }
            }

            if (allAlive)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.PartyAlive"));
                return false;
            }
        }
        
        // The dragon scroll works only in the dragon arena, and only once per active DragonBoss
        // buff.
        if (baseItemType == BaseItemType.AntiDragonScroll)
        {
            if (!AccountState.isDragonArena)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.RaidScrollRestrict"));
                return false;
            }

            if (IsCurrentActiveMobScroll(MobType.DragonBoss))
            {
                // Seconds left = duration − (now − start), rounded; for example, 30 − (112 − 100)
                // = 18.
                AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.ScrollInUse", item.name, Mathf.RoundToInt( raidScrollDuration - ( Time.time - startUseDragonScroll ) ) ) );
                return false;
            }
        }

        if (baseItemType == BaseItemType.AntiDarkKnightScroll)
        {
            if (!AccountState.isNazgulArena)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.RaidScrollRestrict"));
                return false;
            }

            if (IsCurrentActiveMobScroll(MobType.FatNazgul))
            {
                AlertManager.AddHUDText(Language.GetFormatted("HUDText:Notification.ScrollInUse", item.name, Mathf.RoundToInt( raidScrollDuration - ( Time.time - startUseKnightScroll ) ) ));
                return false;
            }
        }
        // Wisdom scrolls need all of the following: use within 30 s of the level start, a mission
        // that has not ended, no experience buff already active, and single-player mode.
        if (baseItemType == BaseItemType.ScrollOfWisdom
            || baseItemType == BaseItemType.ScrollOfWisdomX5
            || baseItemType == BaseItemType.ScrollOfWisdomX10)
        {
            if( ( Time.time - InfoGameManager.current.LevelStatistics.StartTime ) > 30 )
            {
                AlertManager.AddHUDText( Language.Get( "HUDText:Notification.ScrollExpTooLateStartTimeUse" ) );
                return false;
            }

            if( InfoGameManager.current.LevelProgress.IsMisionEnded )
            {
                AlertManager.AddHUDText( Language.Get( "HUDText:Notification.ScrollExpTooLateUse" ) );
                return false;
            }

            if( HaveActiveBuffExperience() )
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollExpInUse"));
                return false;
            }

            if( !AccountState.isSinglePlayer )
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.ScrollRestrict"));
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Looks only at the hero's own unit, not at party members.
    /// </summary>
    public static bool HaveActiveBuffExperience()
    {
        foreach( Buff buff in Hero.Unit.ActiveBuffs )
        {
            if( buff is ExperienceBuff ) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Matches any buff that is an AntiMobBuff or a subclass of it (an `is` test) with the given
    /// mob type, scanning the hero's unit only.
    /// </summary>
    public static bool IsCurrentActiveMobScroll(MobType type)
    {
        foreach( Buff buff in Hero.Unit.ActiveBuffs )
        {
            if( buff is AntiMobBuff )
            {
                AntiMobBuff antiMobBuff = (AntiMobBuff) buff;
                if (antiMobBuff.GetMobType == type)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses exact type equality, so subclasses of these two buff types are not counted; FireFartFun
    /// also creates a FireworkFunBuff, so it counts as active.
    /// </summary>
    public static bool IsFunScrollActive()
    {
        var allActiveFunScrolls = new Type[]
        {
            typeof( FireworkFunBuff ),
            typeof( SuperspeedFun )
        };

        foreach( Buff buff in Hero.Unit.ActiveBuffs )
        {
            foreach( Type type in allActiveFunScrolls )
            {
                if( buff.GetType().Equals( type ) ) { return true; }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one AntiBossBuff per mob type in the list; the second effect name, which the dragon and
    /// knight scrolls set, is passed as null.
    /// </summary>
    private static void AntiMob(BaseUnit unit, List<MobType> mobTypes, float attackInrease, float defenceIncrease, int duration, StatsBonus bonus, string effectName )
    {
        foreach( MobType mobType in mobTypes )
        {
            Buff.AddBuff( unit, new AntiBossBuff( unit, mobType, attackInrease, defenceIncrease, duration, effectName, null, bonus ) );
        }
    }

    private static void AntiDragonScroll( BaseUnit unit )
    {
        // Records the start before adding the buff, so CanUseItem can report the seconds
        // remaining.
        startUseDragonScroll = Time.time;
        Buff.AddBuff( unit, new AntiBossBuff( unit, MobType.DragonBoss, 4f, 0.66f, raidScrollDuration, "ScrollAntiDragonAuraFx", "ScrollUseAntiDragonFX", new StatsBonus( 0f, 0f, 0f, 0f, 2500f ) ) );
    }

    private static void AntiNazgulScroll( BaseUnit unit )
    {
        startUseKnightScroll = Time.time;
        Buff.AddBuff(unit, new AntiBossBuff( unit, MobType.FatNazgul, 4f, 0.66f, raidScrollDuration, "ScrollNazgulSfxParticles", "ScrollUseAntiNazgullFX", new StatsBonus( 0f, 0f, 0f, 0f, 2500f ) ) );
    }

    private static void Defence1(BaseUnit unit)
    {
        // The bonus is a fraction of the unit's base defence: 25% here, then 50% and 75% below, so
        // a base def of 40 gives +10, +20 or +30 for 30 s.
        Buff.AddBuff( unit, new DefenceBuff( unit, unit.BaseStats.def * 0.25f, 30f ) );
    }

    private static void Defence2(BaseUnit unit)
    {
        Buff.AddBuff( unit, new DefenceBuff( unit, unit.BaseStats.def * 0.5f, 30f ) );
    }

    private static void Defence3(BaseUnit unit)
    {
        Buff.AddBuff( unit, new DefenceBuff( unit, unit.BaseStats.def * 0.75f, 30f ) );
    }
    
    private static void Damage1(BaseUnit unit)
    {
        // AttackBuff takes a fraction rather than a computed amount: 0.25 here, then 0.5 and 0.75
        // below, each for 30 s.
        Buff.AddBuff( unit, new AttackBuff( unit, 0.25f, 30f, "BuffAttackFx" ) );
    }

    private static void Damage2(BaseUnit unit)
    {
        Buff.AddBuff( unit, new AttackBuff( unit, 0.5f, 30f, "BuffAttackFx" ) );
    }

    private static void Damage3(BaseUnit unit)
    {
        Buff.AddBuff( unit, new AttackBuff( unit, 0.75f, 30f, "BuffAttackFx" ) );
    }

    private static void Regen1(BaseUnit unit)
    {
        // Regen levels are 2.5, 5 and 7.5, with the same -1 second argument and a 30 s duration.
        Buff.AddBuff( unit, new RegenBuff( unit, 2.5f, -1f, 30f, "BuffRegenFx" ) );
    }

    private static void Regen2(BaseUnit unit)
    {
        Buff.AddBuff( unit, new RegenBuff( unit, 5f, -1f, 30f, "BuffRegenFx" ) );
    }

    private static void Regen3(BaseUnit unit)
    {
        Buff.AddBuff( unit, new RegenBuff( unit, 7.5f, -1f, 30f, "BuffRegenFx" ) );
    }

    private static void Experience(BaseUnit unit, float multiplies)
    {
        // Besides adding the buff, this sets the level's HaveExperienceBuff flag; no duration is
        // passed to ExperienceBuff.
        AlertManager.AddHUDText( Language.Get( "HUDText:Notification.ScrollExpStartingUsage" ) );
        InfoGameManager.current.LevelProgress.HaveExperienceBuff = true;
        Buff.AddBuff( unit, new ExperienceBuff( unit, multiplies ) );
    }

    private static void FireworkFun( BaseUnit unit )
    {
        // Firework lasts 5 with a small upward offset; FireFartFun reuses the same buff type with
        // 10, a rearward offset and a 180° turn.
        Buff.AddBuff( unit, new FireworkFunBuff( unit, 5, "FunScrollCastleFireworkFx", new Vector3( 0, 0.5f, 0 ), Vector3.zero ) );
    }

    private static void SuperSonicFun( BaseUnit unit )
    {
        // Superspeed gets 10, 2 and an empty StatsBonus.
        Buff.AddBuff( unit, new SuperspeedFun( unit, 10, 2, new StatsBonus(), "FunScrollSonicSpeedFx" ) );
    }

    private static void FireFartFun( BaseUnit unit )
    {
        Buff.AddBuff( unit, new FireworkFunBuff( unit, 10, "FunScrollFireFartFx", new Vector3( 0, 0.2f, -0.15f ), new Vector3( 0, 180, 0 ) ) );
    }

    /// <summary>
    /// Spawns a start effect destroyed after 3 s and an aura destroyed after duration, both
    /// parented to the unit. It sets Hero.HasSuperPower and returns a list holding the aura alone.
    /// </summary>
    public static List<GameObject> BossScrollAura(GameObject bossStartEffectPrefab, GameObject auraPrefab, BaseUnit unit, float duration )
    {
        var fxObjects = new List<GameObject>();

        GameObject obj = UnityEngine.Object.Instantiate( bossStartEffectPrefab, unit.transform.position, Quaternion.identity ) as GameObject;
        obj.transform.parent = unit.transform;
        UnityEngine.Object.Destroy(obj.gameObject, 3);

        var effectObject = UnityEngine.Object.Instantiate( auraPrefab, unit.transform.position, Quaternion.identity ) as GameObject;
        effectObject.transform.parent = unit.transform;
        UnityEngine.Object.Destroy(effectObject.gameObject, duration);

        Hero.HasSuperPower = true;
        fxObjects.Add( effectObject );
        
        return fxObjects;
    }
    /// <summary>
    /// Returns the zero to two effect objects it spawned, or an empty list after logging when unit
    /// is null.
    /// </summary>
    public static List<GameObject> BaseAbility(GameObject auraPrefab, GameObject groundEffectPrefab, BaseUnit unit, float duration)
    {
        if (unit == null)
        {
            Obravel.Logger.Log.e("Error use BaseAbility, unit empty");
            return new List<GameObject>();
        }

        var fxObjects = new List<GameObject>();

        var position = unit.transform.position;

        if (auraPrefab != null)
        {
            // Takes the unit's x and z but keeps the prefab's own height.
            var auraPos = new Vector3(position.x, auraPrefab.transform.position.y, position.z);
            var effectObject = UnityEngine.Object.Instantiate(auraPrefab, auraPos, Quaternion.Euler(-90, 0, 0)) as GameObject;
            effectObject.transform.parent = unit.transform;
            // The aura is faded out by a coroutine rather than destroyed outright; the coroutine
            // runs on the unit, and the aura, as the unit's child, goes with the unit if the unit
            // is destroyed.
            unit.StartCoroutine(StopAuraEffect(effectObject, duration));
            var effectHelper = effectObject.GetComponentInChildren<EffectPositionHelper>();
            if (effectHelper != null) { effectHelper.StartUpdatePosition(unit); }

            fxObjects.Add( effectObject );
        }

        if (groundEffectPrefab != null)
        {
            GameObject groundEffectObject = UnityEngine.Object.Instantiate( groundEffectPrefab, unit.transform.position, Quaternion.Euler( -90, 0, 0 ) ) as GameObject;
            groundEffectObject.transform.parent = unit.transform;
            // The ground effect is simply destroyed once duration has passed.
            UnityEngine.Object.Destroy( groundEffectObject, duration );

            fxObjects.Add( groundEffectObject );
        }

        return fxObjects;
    }

    /// <summary>
    /// Waits for duration, then stops all child particle systems from emitting. It waits one more
    /// second for live particles to fade and then destroys the object. The null checks cover an
    /// object destroyed in the meantime.
    /// </summary>
    private static IEnumerator StopAuraEffect(GameObject auraObject, float duration )
    {
        yield return new WaitForSeconds( duration );
        if(auraObject == null) yield break;

        foreach (var particle in auraObject.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Stop();
            particle.enableEmission = false;
        }
        yield return new WaitForSeconds(1);
        if(auraObject != null) UnityEngine.Object.Destroy(auraObject);
    }
}
