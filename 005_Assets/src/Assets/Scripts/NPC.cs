/*
 * Base for interactive non-player characters. Awake loads the shared target-marker prefab once,
 * starts a random numbered idle animation, adds a sign panel if none exists and destroys
 * guard-arena holders. Start then gathers child SoundEffects, including inactive ones, for the
 * dialog sound actions. Subclasses override NpcAction, which here only stops the hero, and
 * OnAnimationEvent, which Awake subscribes to the animation runner.
 */
using Common.Types;
using UnityEngine;
using Common;


public class NPC : MonoBehaviour
{
    public enum ScreenNames
    {
        None,
        Inventory,
        AlchemyShop,
        WeaponShop,
        ChangeHero,
        Tavern,
        ResourceShop,
        Quests,
        NPCScreen,
        Profile,        
        CraftSelectMenu,
        AbilityUnlock,
        CastleShop,
        RatingMenu,
        RatingList,
        ChooseParty,
        Craft,
        Wings,
        AbilityDetails,
        EventsList,
        EventDetails,
        GemShop,
        GemList,
        CraftGemList,
        ChestItemsList,
        LegendaryChestShop,
        CrystalShop,
        FunScrollShop,
        CastleWeaponShop,
        Achievements,
        GuardAreanaHolder,
        ChooseDefendParty,
        ArenaDefenderList,
        /// <summary>
        /// Main is an alias of None, so both have the value 0.
        /// </summary>
        Main = None,
    }

    public NpcType npcType;
    public GameObject signPanelPrefab;
    public Transform dialogPanelPosition;
    public ScreenNames screenName = ScreenNames.Inventory;
    public bool useNPCScreen = true;
    public int animationCount = 1;

    [HideInInspector]
    public bool haveSpecialAction = false;
    
    /// <summary>
    /// Static, so one loaded marker prefab is shared by every NPC instance.
    /// </summary>
    static GameObject targetPrefab = null;

    /// <summary>
    /// Localization keys use the numeric enum value, so renumbering NpcType changes which texts are
    /// shown.
    /// </summary>
    public string NpcButtonTitle { get { return Language.Get(string.Format("NPC:NPC.{0}.ButtonTitle", (int)npcType));  } }
    public string ScreenPhrase { get { return Language.Get(string.Format("NPC:NPC.{0}.ScreenPhrase", (int)npcType)); } }
    public BaseUnitAnimationRunner animationRunner = null;

    public void SetTarget()
    {
        // Each call adds a new marker child that lives for three seconds.
        Destroy(NGUITools.AddChild(gameObject, targetPrefab), 3);
    }

    SoundEffects[] soundEffectsArray;
    private SoundEffects SoundEffects
    {
        get
        {
            // Prefers the first effect whose object is active in the hierarchy and falls back to
            // the first one. Returns null before Start has filled the array or when no effects
            // exist.
            if (soundEffectsArray == null || soundEffectsArray.Length == 0)
            {
                return null;
            }
            else
            {
                for (int i = 0; i < soundEffectsArray.Length; i++)
                {
                    if (soundEffectsArray[i].gameObject.activeInHierarchy)
                    {
                        return soundEffectsArray[i];
                    }
                }
                return soundEffectsArray[0];
            }
        }
    }

    protected virtual void Awake()
    {
        if (null == targetPrefab)
        {
            targetPrefab = (GameObject)Resources.Load("NPCTargetRoot");
        }

        if (animationRunner != null && animationCount != 0)
        {
            // Idle clips are numbered from 1: with animationCount 3 the name is idleAnimationName
            // followed by 1, 2 or 3, because integer Random.Range excludes its upper bound.
            string animName = animationRunner.idleAnimationName + (Random.Range(0, animationCount) + 1);
            animationRunner.onAnimationEvent += OnAnimationEvent;
            animationRunner.Play(animName);
        }
        
        //Зачем если внутри прифаба тоже есть, что бы часто не перевеши префаб вставляется в код.
        if (signPanelPrefab != null && GetComponentInChildren<NPCSignPanel>() == null)
        {
            GameObject cn = NGUITools.AddChild(gameObject, signPanelPrefab);
            NPCSignPanel signPanel = cn.GetComponent<NPCSignPanel>();
            signPanel.Type = npcType;
        }

        if (screenName == ScreenNames.GuardAreanaHolder)
        {
            //гвардия должна отсутсвовать на карте арены пику
            Destroy(gameObject);
        }
    }

    void Start()
    {
        soundEffectsArray = gameObject.GetComponentsInChildren<SoundEffects>(true);
    }

    void OnDesroy()
    {
        animationRunner.onAnimationEvent -= OnAnimationEvent;
    }

    public DialogAction PlaySoundAction(string soundName)
    {
        return new DialogAction(() => {
            // The property is read when the action runs, not when it is built, so the effect that
            // is active at that moment plays the sound.
            if (SoundEffects != null)
            {
                SoundEffects.PlaySFX(soundName);
            }
        });
    }


    public virtual void NpcAction()
    {       
        Hero.Unit.ForcePositionStop();
    }

    public virtual void OnAnimationEvent(string animName)
    {
        
    }
}
