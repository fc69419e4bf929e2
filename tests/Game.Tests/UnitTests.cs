using System.Collections.Generic;
using System.Linq;
using Common.Types;
using FiniteStateMachineList;
using UnityEngine;
using Xunit;

// A trap, an enemy's state machine and a hero's buff in a mission, then the rules
// under them: the state machine, damage against defence, buffs replacing and expiring, wave order, buddies following.
public class UnitTests : HostTest
{
    // a heroic mission (the leader alone): three skeletons spawn at x = 8 and run at the hero
    void StartMission()
    {
        LogInAsNewPlayer();
        AccountState.Progress.ForestTutorial = true;
        Host.LoadScene("MapScene");
        Host.Wait(2);
        Random.InitState(5);
        Tap("LevelForest1 OnClick", "wait 1", "MissionDetails(Clone) OnStartSolo");
    }

    [Fact]
    public void ATrapHurtsTheEnemiesThatRunIntoIt()
    {
        GameObject trap = (GameObject)Resources.Load("StaticTrap");  // the prefab's values: its trigger across the way, armed at once
        trap.GetComponent<StaticTrap>().startEffectDelay = 0;
        trap.AddComponent<BoxCollider>().size = new Vector3(2, 2, 8);
        trap.collider.isTrigger = true;
        trap.AddComponent<Rigidbody>().isKinematic = true;
        StartMission();
        StaticTrapSpawner spawner = new GameObject("TrapSpawner").AddComponent<StaticTrapSpawner>();
        spawner.transform.position = new Vector3(5, 0, 0);
        spawner.prefab = trap; spawner.delayTime = 0; spawner.spawnProbability = 1;
        Tap("wait 1");  // they run through it, not yet at the hero; it takes a fifth of the health at most
        Assert.Equal(3, UnitCollection.GeEnemies().Count(e => e.Hp < e.BaseStats.hp && e.Hp >= e.BaseStats.hp * 0.8f));
        Assert.DoesNotContain(UnitCollection.GeEnemies(), e => e.stateMachine.CurrentStateId == StateId.Attack);
    }

    [Fact]
    public void AnEnemyGoesFromIdleToChaseToAttackWhenTheHeroIsInReach()
    {
        var level = Obravel.Logger.Log.Level;
        Obravel.Logger.Log.Level = Obravel.Logger.LogLevel.All;
        try { StartMission(); Tap("wait 1.6"); }  // a unit's machine logs its steps
        finally { Obravel.Logger.Log.Level = level; }
        var steps = Log.ToString().Split('\n').Where(l => l.StartsWith("[FSM SkeletonEnemy")).Select(l => l.Substring(l.IndexOf(']') + 2)).Distinct();
        Assert.Equal(new[] { "start in Idle", "Idle -> Run (idleToRun)", "Run -> Attack (runToAttack)" }, steps);
    }

    [Fact]
    public void TheSwordsmansArmourBuffRaisesHisDefenceForItsDurationThenEnds()
    {
        GameServerStandIn.GameServer.AccountFunds = new Funds(2500, 100, 0);
        StartMission();
        float def = Hero.Unit.FinalStats.def;
        Tap("specialButtonPrefab(Clone)#3 OnClick", "wait 1", "AbilityUnlock(Clone) UnlockAbility", "wait 1", "confirmButton OnClick", "wait 3", "confirmButton OnClick");  // his third ability's button: locked, its unlock for 100 crystals
        Assert.Equal(10001, GameServerStandIn.GameServer.AccountHero(HeroType.SwordsMan).Skills);
        Tap("specialButtonPrefab(Clone)#3 OnClick", "wait 1");
        Assert.Equal(def * 1.5f, Hero.Unit.FinalStats.def);  // half as much again, for 5 s
        Tap("wait 3.5");
        Assert.Equal(def * 1.5f, Hero.Unit.FinalStats.def);
        Tap("wait 1.5");
        Assert.Equal(def, Hero.Unit.FinalStats.def);
        Assert.Empty(Hero.Unit.ActiveBuffs);
    }

    [Fact]
    public void DefenceAndBuffsSetTheDamageAndABuffReplacesOneOfItsKindUntilItExpires()
    {
        StartMission();
        BaseUnit skeleton = UnitCollection.GeEnemies()[0];
        float Hit() { float hp = skeleton.Hp; Hero.Unit.ApplyDamageOnUnit(skeleton, 20, 0, Vector3.zero); return hp - skeleton.Hp; }
        float def = skeleton.FinalStats.def, reduced = 20 / (1 + def * 0.01f);
        Assert.InRange(Hit(), Mathf.Floor(reduced * 0.95f), reduced * 1.05f);  // less the defence, +-5 %
        Buff.AddBuff(Hero.Unit, new AttackBuff(Hero.Unit, 0.5f, 2, null));
        Buff.AddBuff(Hero.Unit, new AttackBuff(Hero.Unit, 1f, 2, null));  // replaces the first
        Assert.Single(Hero.Unit.ActiveBuffs);
        Assert.InRange(Hit(), Mathf.Floor(reduced * 2 * 0.95f), reduced * 2 * 1.05f);
        Buff.AddBuff(skeleton, new DefenceBuff(skeleton, 100, 2));
        float armoured = 20 / (2 + def * 0.01f) * 2;  // 100 defence more (the attack buff still doubles)
        Assert.InRange(Hit(), Mathf.Floor(armoured * 0.95f), armoured * 1.05f);
        Buff.AddBuff(skeleton, new GodModeBuff(skeleton, 0.5f));
        Assert.Equal(0, Hit());
        Tap("wait 1");  // the god mode is over, the others last
        Assert.True(Hit() > 0);
        Tap("wait 1.5");
        Assert.Empty(Hero.Unit.ActiveBuffs);
        Assert.Empty(skeleton.ActiveBuffs);
    }

    [Fact]
    public void ABuffRenewedWhileItRunsKeepsItsEffect()
    {
        StartMission();
        BaseUnit hero = Hero.Unit;
        Buff.AddBuff(hero, new GodModeBuff(hero, 1));
        Buff.AddBuff(hero, new GodModeBuff(hero, 3));  // as a special chains them
        Buff.AddBuff(hero, new SpeedBuff(hero, 3, 2, null));
        Buff.AddBuff(hero, new SpeedBuff(hero, 3, 2, null));
        Assert.Equal(hero.defaultUnitSpeed * 2, hero.navMeshAgent.speed);
        Tap("wait 1.5");  // the first god mode's time is over
        float hp = hero.Hp;
        UnitCollection.GeEnemies()[0].ApplyDamageOnUnit(hero, 20, 0, Vector3.zero);
        Assert.Equal(hp, hero.Hp);
    }

    [Fact]
    public void TheStateMachineTakesEventsItsStateLetsThroughAndTransitionsWhoseConditionsHold()
    {
        string trace = "";
        bool near = false;
        State idle = State.WithName(StateId.Idle).AddEntryActions(new DelegateAction(() => trace += "i"));
        State run = State.WithName(StateId.Run, EventID.OnDeath).AddCurrentActions(new DelegateAction(() => trace += "r")).AddExitActions(new DelegateAction(() => trace += "x"));
        State death = State.WithName(StateId.Death);
        idle.AddTransitionsAfter(Transition.ToState(run, TransitionID.idleToRun).WithCondition(new DelegateCondition(() => near)));
        var machine = new StateMachine(idle, run, death).AddEventTransitions(
            TransitionEvent.ToStateOnEvents(idle, TransitionID.toIdle, EventID.OnIdle), TransitionEvent.ToStateOnEvents(death, TransitionID.toDeath, EventID.OnDeath));
        machine.RunActions();
        Assert.Equal(StateId.Idle, machine.CurrentStateId);  // the first state; its condition keeps it
        near = true;
        machine.RunActions();
        Assert.Equal(StateId.Run, machine.CurrentStateId);
        machine.PushEvent(EventID.OnIdle);  // run lets only OnDeath through: it waits
        machine.PushEvent(EventID.OnGotHit);  // nobody listens: dropped
        machine.RunActions();
        Assert.Equal(StateId.Run, machine.CurrentStateId);
        Assert.True(machine.HasEvent(EventID.OnIdle));
        Assert.False(machine.HasEvent(EventID.OnGotHit));
        machine.PushEvent(EventID.OnDeath, StateDataID.Killer, "first");
        machine.PushEvent(EventID.OnDeath, StateDataID.Killer, "last");  // one pending of a kind: the newest data
        machine.RunActions();
        Assert.Equal(StateId.Death, machine.CurrentStateId);
        Assert.Equal("last", machine[StateDataID.Killer]);
        Assert.Equal("irx", trace);  // idle's entry, run's one frame (the event waited), its exit
    }

    [Fact]
    public void WavesSpawnByPriorityOneAfterTheOtherAndTheLastDeathIsReported()
    {
        StartMission();
        foreach (BaseUnit e in UnitCollection.GeEnemies()) Buff.AddBuff(e, new GodModeBuff(e, 30));  // the mission's skeletons keep out of it
        GameObject ogre = (GameObject)Resources.Load("OgreEnemy", typeof(GameObject)), skeleton = (GameObject)Resources.Load("SkeletonEnemy", typeof(GameObject));
        WaveEnemySpawner spawner = new GameObject("WaveSpawner").AddComponent<WaveEnemySpawner>();
        spawner.transform.position = new Vector3(-30, 0, 0);
        foreach (string point in new[] { "A", "B" }) new GameObject(point).transform.SetParent(spawner.transform, false);
        spawner.delaySpawn = 0;
        spawner.wavePresets = new[] { new WavePreset { minLevel = 1, maxLevel = 99, waves = new[] {
            new Wave { enemiesInfo = new[] { new Wave.EnemyInfo { prefab = skeleton, count = 2 }, new Wave.EnemyInfo { prefab = ogre, count = 1, priority = 2 } }, spawnPoints = new[] { "A", "B" }, spawnType = SpawnType.WithoutJump, waveRespawnTime = 30 },
            new Wave { enemiesInfo = new[] { new Wave.EnemyInfo { prefab = skeleton, count = 1 } }, spawnPoints = new[] { "A" }, spawnType = SpawnType.WithoutJump } } } };
        var spawned = new List<BaseEnemy>();
        bool allDied = false;
        spawner.onEnemySpawned = e => spawned.Add(e);
        spawner.onAllEnemiesDied = () => allDied = true;
        Tap("wait 0.1");  // its Start finds its points
        spawner.SpawnAllEnemies();
        Tap("wait 4");
        Assert.Equal(new[] { MobType.OgreBoss, MobType.Skeleton, MobType.Skeleton }, spawned.Select(e => e.mobType));  // the higher priority first
        Assert.Equal(4, spawner.ShouldSpawn);
        foreach (BaseEnemy e in spawned.ToList()) e.ApplyDamage(e.Hp, Vector3.zero, 0, Hero.Unit);
        Tap("wait 2");
        Assert.Equal(4, spawned.Count);
        Assert.False(allDied);
        spawned[3].ApplyDamage(spawned[3].Hp, Vector3.zero, 0, Hero.Unit);
        Tap("wait 1");
        Assert.True(allDied);  // it reports the last death and is gone
        Assert.True(spawner == null);
    }

    [Fact]
    public void TheBuddiesFollowTheirLeaderToTheirPlacesBesideHim()
    {
        EnterVillage();
        Tap("click WeaponSmith", "wait 4");  // the leader walks to the smith (-6, 0, 8)
        Assert.Equal(2, Hero.party.Count);
        Assert.All(Hero.party, b => Assert.True(Vector3.Distance(b.transform.position, b.HomePosition) < 1 && b.transform.position.z > 5));
    }
}
