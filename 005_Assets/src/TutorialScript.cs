/*
 * Runs the scripted opening tutorial together with a PlayMaker state machine. Init, called from
 * TutorialGameManager.Start, first attaches dialog bubbles to the actors. It then records the
 * AxeMan hero, creates two future companions (SwordsMan and Archer) and hands their units and
 * objects to the state machine. Finally it spawns the enemies, fills the dialog library, hides
 * parts of the UI and enables the state machine. The step methods in the ANIMATIONS and
 * TELEPORTATION regions have no callers in this class. They share the heroes dictionary and the
 * Hero globals; AddBuddy changes which hero leads.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using Common.Types;

public class TutorialScript : MonoBehaviour
{
    //  players
    public Transform swordsmanPosition;
    public Transform archerPosition;

    //  obstacles
    public GameObject deadman;
    public GameObject mage;

    //  prefabs
    public GameObject teleportEffectPrefab;
    public GameObject dialogBlockPrefab;

    //  enemy spawners
    public EnemySpawner enemySpawnerFirst;
    public EnemySpawner enemySpawnerBuddy1;
    public EnemySpawner enemySpawnerBuddy2;
    public EnemySpawner enemySpawnerLast;
    public EnemySpawner enemySpawnerBoss;
    public EnemySpawner enemySpawnerOthers;

    //  attack positions
    public Transform archerAttackBossPosition;
    public Transform axemanAttackBossPosition;
    public Transform swordsmanAttackBossPosition;

    //  particles
    public GameObject deathBloodParticlesPrefab;

    //  targets
    public GameObject bossTarget;

    //  heroes
    private struct HeroConfig
    {
        public BaseUnitCharacter unit;
        public HeroData data;
    }
    /// <summary>
    /// Holds one entry per hero type. Add throws on a duplicate key, so Init and CreateFutureBuddy
    /// must run only once per type.
    /// </summary>
    private Dictionary<HeroType, HeroConfig> heroes = new Dictionary<HeroType, HeroConfig>();

    //  boss
    private BaseEnemy boss;
    /// <summary>
    /// Filled in when the boss spawner produces its first enemy.
    /// </summary>
    [HideInInspector]
    public GameObject bossGO;

    //  playmaker controller
    public PlayMakerFSM playMakerFSM;

    //  dialogs
    public DialogLibrary dialogLibrary;


    #region PROPERTIES.

    public bool Buddy1EnemiesDead
    {
        get
        {
            return enemySpawnerBuddy1.AreAllDead(); 
        }
    }

    public bool Buddy2EnemiesDead
    {
        get
        {
            return enemySpawnerBuddy2.AreAllDead(); 
        }
    }

    /// <summary>
    /// True only when no character is alive. It is also true when Hero.Characters is empty.
    /// </summary>
    public bool PartyDead
    {
        get
        {
            foreach (BaseCharacter character in Hero.Characters)
            {
                if (!character.unit.IsDead)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #endregion PROPERTIES.



    public void Init()
    {
        Obravel.Logger.Log.i("[TutorialScript] Init");
        #region DIALOGS.

        //  axeman point
        NGUITools.AddChild(Hero.Unit.gameObject, dialogBlockPrefab);

        //  deadman point
        NGUITools.AddChild(deadman, dialogBlockPrefab);

        //  mage point
        GameObject dialogMage = NGUITools.AddChild(mage, dialogBlockPrefab);
        // The mage's panel is reset to its parent's origin. The block is then moved to the mage's
        // child named DialogPosition, which must exist.
        dialogMage.GetComponent<DialogBlock>().DialogPanel.transform.localPosition = Vector3.zero;
        dialogMage.transform.position = mage.transform.FindChild("DialogPosition").position;

        #endregion DIALOGS.

        //  axeman  
        HeroData axemanData = (HeroData)Hero.instance.heroView;
        // The key comes from the hero data's type. Later lookups use HeroType.AxeMan, so the
        // leader at this point must be an AxeMan, which TutorialGameManager.Start creates.
        heroes.Add(axemanData.Type, new HeroConfig
        {
            unit = Hero.Unit,
            data = axemanData
        });
        // The leader cannot die and starts unarmed. TakeWeapon shows the weapon later.
        Hero.instance.enableDoubleTap = false;
        Hero.Unit.godMode = true;
        Hero.Unit.HideWeapon();

        //  future buddies
        CreateFutureBuddy(1, HeroType.SwordsMan, swordsmanPosition);
        BaseUnit archerUnit = CreateFutureBuddy(2, HeroType.Archer, archerPosition);
        archerUnit.minJumpDistance = 0.01f;     //  without this, jump will be stopped too early

        //  variables
        playMakerFSM.FsmVariables.GetFsmObject("axemanUnit").Value = heroes[HeroType.AxeMan].unit;
        // Fixed references the state machine uses for each actor. By contrast, HeroUnit and HeroGO
        // follow whichever hero leads.
        playMakerFSM.FsmVariables.GetFsmObject("swordsmanUnit").Value = heroes[HeroType.SwordsMan].unit;
        playMakerFSM.FsmVariables.GetFsmObject("archerUnit").Value = heroes[HeroType.Archer].unit;
        playMakerFSM.FsmVariables.GetFsmGameObject("axemanGO").Value = heroes[HeroType.AxeMan].unit.gameObject;
        playMakerFSM.FsmVariables.GetFsmGameObject("swordsmanGO").Value = heroes[HeroType.SwordsMan].unit.gameObject;
        playMakerFSM.FsmVariables.GetFsmGameObject("archerGO").Value = heroes[HeroType.Archer].unit.gameObject;
        UpdatePlayMakerVariables();

        //  boss
        InitEnemies();

        //  dialogs
        InitDialogLibrary();

        #region INTERFACE.

        // Potion, ability and bag controls start hidden. ShowHealthButton brings back only the
        // health button.
        UIManager.TheMainUI.manaButtonCooldown.gameObject.SetActive(false);
        UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(false);
        UIManager.TheMainUI.abilitiesBlock.SetActive(false);
        UIManager.TheMainUI.bagBlock.SetActive(false);

        #endregion INTERFACE.

        // Enabled last, so the state machine starts with every variable, enemy and dialog already
        // in place.
        playMakerFSM.enabled = true;
    }

    /// <summary>
    /// Creates a companion with the given id, stores it in the account state and spawns its prefab
    /// at the given transform. It then applies its equipment, adds a dialog bubble and registers it
    /// in heroes. The companion starts invulnerable and in noob mode; AddBuddy turns noob mode off
    /// when it joins.
    /// </summary>
    private BaseUnit CreateFutureBuddy(int id, HeroType type, Transform position)
    {
        //  hero
        HeroData data = HeroData.CreateNewHero(id, type);
        AccountState.UpdateHero(data);
        GameObject character = Instantiate(BaseGameManager.LoadPrefab(type), position.position, position.rotation) as GameObject;

        //  equipment
        BaseUnitCharacter unit = character.GetComponent<BaseUnitCharacter>();
        Inventory.UpdateEquipment(data.HeroInventory, unit, false);

        //  dialog
        NGUITools.AddChild(character, dialogBlockPrefab);

        //  config
        heroes.Add(type, new HeroConfig
        {
            unit = unit,
            data = data
        });
        unit.godMode = true;
        unit.noobMode = true;

        return unit;
    }

    private void InitEnemies()
    {    
        // The handler is subscribed before any spawning, so a boss spawned within this call is
        // caught. Only the first enemy becomes the boss, but every enemy from this spawner is cast
        // to TutorialBoss and sent toward bossTarget.
        enemySpawnerBoss.onEnemySpawned += (enemy) => {
            if (boss == null)
            {
                boss = enemy;
                bossGO = boss.gameObject;

                GameObject dialogBoss = NGUITools.AddChild(bossGO, dialogBlockPrefab);
                // Lifts the boss's dialog bubble one unit above its origin.
                dialogBoss.transform.localPosition = new Vector3(0, 1, 0);
            }
            ((TutorialBoss)enemy).moveDestination = bossTarget.transform;
        };
        EnemySpawner[] spawners = new EnemySpawner[] { enemySpawnerFirst, enemySpawnerBuddy1, enemySpawnerBuddy2, enemySpawnerBoss, enemySpawnerOthers };
        foreach (EnemySpawner spawner in spawners)
        {
            if (spawner.collider == null)
            {
                spawner.SpawnAllEnemies();
            }
        }
    }

    #region DIALOGS.

    private DialogAction SpeechAction(HeroType heroType)
    {
        return SpeechAction(heroes[heroType].unit.gameObject, "SpeechSFX");
    }

    /// <summary>
    /// Returns a closure that finds the SoundEffects component when the phrase plays, not when the
    /// action is built. If the object has no such component, it plays nothing.
    /// </summary>
    private DialogAction SpeechAction(GameObject go, string sfx = "SpeechSFX")
    {
        return delegate()
        {
            SoundEffects soundEffect = go.GetComponentInChildren<SoundEffects>();
            if (soundEffect != null)
            {
                soundEffect.PlaySFX(sfx);
            }
        };
    }

    /// <summary>
    /// In each Phrase, the first argument matches the speaker's position in the item's GameObject
    /// array. In "archer", the actors are AxeMan, SwordsMan and Archer, and every phrase with index
    /// 2 uses archerAction.
    /// </summary>
    private void InitDialogLibrary()
    {

        //  actions
        DialogAction axemanAction = SpeechAction(HeroType.AxeMan);
        DialogAction archerAction = SpeechAction(HeroType.Archer);
        DialogAction swordsmanAction = SpeechAction(HeroType.SwordsMan);
        DialogAction mageAction = SpeechAction(mage, "SpeechSFX");
        DialogAction mageAction2 = SpeechAction(mage, "Speech2SFX");
        DialogAction deadManAction = SpeechAction(deadman, "SpeechSFX");

        //  collections
        dialogLibrary.Add("deadman", new DialogLibrary.Item(new GameObject[] { deadman, heroes[HeroType.AxeMan].unit.gameObject, },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Deadman.Phrase0", 0, deadManAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.Deadman.Phrase1", 0, axemanAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Deadman.Phrase2", 0, deadManAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Deadman.Phrase3"),
            new Dialog2.Phrase(0, "NPC:Tutorial.Deadman.Phrase4"),
            new Dialog2.Phrase(1, "NPC:Tutorial.Deadman.Phrase5", 0, axemanAction),
            }));

        dialogLibrary.Add("before_swordsman.part1", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.SwordsMan].unit.gameObject, },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.BeforeSwordsman1.Phrase0", 2.5f, swordsmanAction),
            }));

        dialogLibrary.Add("before_swordsman.part2", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject, },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.BeforeSwordsman2.Phrase0", 1.5f, axemanAction),
            }));

        dialogLibrary.Add("swordsman", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.SwordsMan].unit.gameObject, heroes[HeroType.AxeMan].unit.gameObject },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Swordsman.Phrase0", 0, swordsmanAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.Swordsman.Phrase1", 0, axemanAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Swordsman.Phrase2", 0, swordsmanAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.Swordsman.Phrase3", 0, axemanAction),
            }));

        dialogLibrary.Add("swordsman_healed", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.SwordsMan].unit.gameObject, heroes[HeroType.AxeMan].unit.gameObject },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.SwordsmanHealed.Phrase0", 0, swordsmanAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.SwordsmanHealed.Phrase1", 0, axemanAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.SwordsmanHealed.Phrase2", 0, axemanAction),
            }));

        dialogLibrary.Add("archer", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject, heroes[HeroType.SwordsMan].unit.gameObject, heroes[HeroType.Archer].unit.gameObject },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(2, "NPC:Tutorial.Archer.Phrase0", 0, archerAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Archer.Phrase1", 0, axemanAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.Archer.Phrase2", 0, swordsmanAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Archer.Phrase3", 0, axemanAction),
            new Dialog2.Phrase(2, "NPC:Tutorial.Archer.Phrase4", 0, archerAction),
            new Dialog2.Phrase(1, "NPC:Tutorial.Archer.Phrase5", 0, swordsmanAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Archer.Phrase6", 0, axemanAction),
            new Dialog2.Phrase(2, "NPC:Tutorial.Archer.Phrase7", 0, archerAction),
            }));

        dialogLibrary.Add("boss.part1", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject, heroes[HeroType.SwordsMan].unit.gameObject, heroes[HeroType.Archer].unit.gameObject },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(1, "NPC:Tutorial.Boss1.Phrase0", 0, swordsmanAction),
            new Dialog2.Phrase(0, "NPC:Tutorial.Boss1.Phrase1", 0, axemanAction),
            new Dialog2.Phrase(2, "NPC:Tutorial.Boss1.Phrase2", 0, archerAction),
            }));

        // Needs boss and bossGO already set. The boss spawner must therefore have spawned without
        // a collider during InitEnemies, which runs just before this method.
        dialogLibrary.Add("boss.part2", new DialogLibrary.Item(new GameObject[] { bossGO, },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Boss2.Phrase0", 1.5f, boss.PlaySoundAction("ShortRoarSFX")),
            }));

        dialogLibrary.Add("boss.part3", new DialogLibrary.Item(new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject, },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Boss3.Phrase0", 1, axemanAction),
            }));

        dialogLibrary.Add("mage.part1", new DialogLibrary.Item(new GameObject[] { mage },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Mage1.Phrase0", 2, mageAction),
            }));

        dialogLibrary.Add("mage.part2", new DialogLibrary.Item(new GameObject[] { mage },
            new Dialog2.Phrase[] {
            new Dialog2.Phrase(0, "NPC:Tutorial.Mage2.Phrase0", 2, mageAction2),
            }));
    }

    #endregion DIALOGS.

    #region ANIMATIONS.
    
    #region DEADMAN.

    private void TakeWeapon()
    {
        Statistics.AddFlurryEvent("StartGameTutorial.Step.Deadman");
        Hero.Unit.ShowWeapon();
    }

    #endregion DEADMAN.

    #region FUTURE BUDDIES.

    private void AddSwordsman()
    {
        Statistics.AddFlurryEvent("StartGameTutorial.Step.Knight");
        AddBuddy(HeroType.SwordsMan);
        // After AddBuddy, Hero.Unit is the swordsman, so this wounds the new leader. For example,
        // base hp 500 leaves it at 100.
        Hero.Unit.Hp = 0.2f * Hero.Unit.BaseStats.hp;
    }

    private void AddArcher()
    {
        Statistics.AddFlurryEvent("StartGameTutorial.Step.Archer");
        AddBuddy(HeroType.Archer);
    }

    /// <summary>
    /// Makes the given companion the leader and puts the previous leader back in the party. The
    /// component is destroyed immediately, so SetHero can install a fresh one in the same frame.
    /// axemanUnit holds whoever leads at call time. When AddArcher runs after AddSwordsman, that is
    /// the swordsman.
    /// </summary>
    private void AddBuddy(HeroType type)
    {
        UIManager.Instance.RemoveHeroIcon(Hero.instance);
        BaseUnit axemanUnit = Hero.Unit;
        HeroData axemanData = (HeroData)Hero.instance.heroView;
        DestroyImmediate(Hero.instance);

        heroes[type].unit.noobMode = false;
        AccountState.SetLeader(heroes[type].data.Id);
        Hero.SetHero(heroes[type].unit, heroes[type].data);
        Hero.instance.enableDoubleTap = false;

        // Appends the previous leader at the end of the party list.
        Hero.AddPartyMember(axemanUnit, axemanData, Hero.party.Count);
        // Points the state machine's HeroUnit and HeroGO at the new leader.
        UpdatePlayMakerVariables();
    }

    #endregion FUTURE BUDDIES.

    #region INTERFACE.

    private void ShowHealthButton()
    {
        UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(true);
    }

    #endregion INTERFACE.

    #region HEALTH POTION.

    private void ShowHPTutorialArrow()
    {
        UIManager.TheMainUI.ShowTutorialArrow(UIManager.TheMainUI.heathButtonCooldown.gameObject);
    }

    #endregion HEALTH POTION.

    #region BOSS FIGHT.

    /// <summary>
    /// Covers every hero in the dictionary. Each hero loses invulnerability and holds the attack
    /// position set for its type. Only the three tutorial types are present, so each gets a
    /// position.
    /// </summary>
    private void MakePartyAttackBoss()
    {
        foreach (HeroType type in heroes.Keys)
        {
            //  allow attacking
            HeroConfig heroConfig = heroes[type];
            heroConfig.unit.godMode = false;

            //  set attack position
            Transform attackPosition = null;
            switch (type)
            {
                case HeroType.Archer:
                    attackPosition = archerAttackBossPosition;
                    break;
                case HeroType.AxeMan:
                    attackPosition = axemanAttackBossPosition;
                    break;
                case HeroType.SwordsMan:
                    attackPosition = swordsmanAttackBossPosition;
                    break;
            }

            //  hold the attack position
            heroConfig.unit.HoldPosition(attackPosition);
        }
    }

    #endregion BOSS FIGHT.

    #region MAGE.

    private void SaveTutorialProgress()
    {
        AccountState.Progress.Tutorial = true;
    }
    

    #endregion MAGE.

    #region HELPERS.

    private void UpdatePlayMakerVariables()
    {
        playMakerFSM.FsmVariables.GetFsmObject("HeroUnit").Value = Hero.Unit;
        playMakerFSM.FsmVariables.GetFsmGameObject("HeroGO").Value = Hero.Unit.gameObject;
    }

    /// <summary>
    /// Spawns a one-shot blood effect 0.4 units above each character, rotated -90 degrees on X. The
    /// music then fades out over 1.5 seconds.
    /// </summary>
    private void PlayDeathAnimation()
    {
        foreach (BaseCharacter character in Hero.Characters)
        {
            GameObject deathBlood = Instantiate(deathBloodParticlesPrefab, character.transform.position + new Vector3(0, 0.4f, 0), Quaternion.Euler(new Vector3(-90f, 0f, 0f))) as GameObject;
            ParticleSystem bloodParticles = deathBlood.GetComponent<ParticleSystem>();
            bloodParticles.loop = false;
            bloodParticles.Play();
        }
        EffectsManager.instance.FadeOutMusic(1.5f);
    }

    #endregion HELPERS.

    #endregion ANIMATIONS.

    #region TELEPORTATION.

    private void MageTeleportAnimation()
    {
        GameObject mageTeleport = Instantiate(teleportEffectPrefab, mage.transform.position, Quaternion.Euler(-90f, 0f, 0f)) as GameObject;
        mageTeleport.GetComponent<ParticleSystem>().Play();

        foreach (BaseCharacter character in Hero.Characters)
        {
            // Clears each hero's navigation path so no one keeps walking during the teleport.
            character.unit.navMeshAgent.ResetPath();
        }
    }

    /// <summary>
    /// Revives the party, then forces each unit's position to where it currently stands.
    /// </summary>
    private void ResurrectParty()
    {
        Hero.instance.Resurect();

        foreach (BaseCharacter character in Hero.Characters)
        {
            character.unit.ForceCurrentPosition();
        }

    }

    private void PartyTeleportAnimation()
    {
        foreach (BaseCharacter character in Hero.Characters)
        {
            GameObject teleport = Instantiate(teleportEffectPrefab, character.transform.position, Quaternion.Euler(-90f, 0f, 0f)) as GameObject;
            teleport.GetComponent<ParticleSystem>().Play();
        }
    }

    private void ExitScene()
    {
        Statistics.AddFlurryEvent("StartGameTutorial.Step.Mage");
        // The tutorial heroes are cleared from the account state before the main menu loads.
        AccountState.ClearHeroes();
        SceneLoader.LoadScene("MainMenu");
    }

    #endregion TELEPORTATION.
}
