/*
 * Shows a player's profile: a 3D doll of the hero with equipment slots, combat stats, progress
 * numbers, and friend, block and message actions. Open resolves the account id, and the hero view
 * when one is given. It then renders progress from a static per-account cache or from a
 * HeroProfileOp request. When only an id is given, the hero is built from the server response
 * instead. Relation changes from FriendsManager reach the screen through the delegate registered
 * in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using Common.Helpers;
using Obravel.Common;
using Obravel.Common.Unity3d;
using Obravel.Storage;
using Obravel.Storage.Types;

#region

using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using Obravel.Logger;
using UnityEngine;
using Obravel.Operations.CustomOperations;
using Common.Types;
using Common;

#endregion

public class UIProfile : UIScreen
{
	private const int profileLifetime = 1200; // 20 minutes

    public GameObject personalMessagesPrefab;

    public GameObject root3d;
    public Camera inventoryCam;
    
    BaseUnit unit;  
    HeroView heroView;
    
    public HeroLevel heroLevel;
    
    public UILabel attackLabel;
    public UILabel defenseLabel;
    public UILabel healthLabel;
    public UILabel manaLabel;
    public UILabel heroLevelLabel;
    public UILabel experienceLabel;
    public UILabel maxHeroLevelLabel;
    public UILabel campaignProgressLabel;
    public UILabel guildLabel;
    public UILabel gloryLabel;
    public UILabel bossLabel;
    public UILabel mobLabel;
    public UILabel friendsLabel;
    public UILabel rankLabel;

    public UILabel addFriendlabel;
    public UILabel blockLabel;
    public GameObject buttonsBlock;
    public GameObject myButtonsBlock;
    public GameObject buttonsChangeLeader;

    public EquipmentSlot[] slots;

    /// <summary>
    /// Set by LoadHeroPrefab; tells ProfileInfoReceived whether the doll still has to be built from
    /// the response.
    /// </summary>
    private bool heroPrefabLoaded;

    public override void Open(object[] param)
    {
        // Three shapes are accepted. A BaseUnit has its hero view found among its BaseCharacter
        // components. A bare long is an account id. A HeroView comes in param[0] with the account
        // id in param[1]. Only the id form leaves the doll unloaded until the profile data
        // arrives.
        if (param[0] is BaseUnit)
        {
            // This local shadows the field; LoadHeroPrefab is what stores it in the field.
            HeroView heroView = GetHeroView((BaseUnit)param[0]);
            LoadHeroPrefab(heroView);
            currentId = heroView.AccountId;
        }
        else
        if (param[0] is long)
        {
            currentId = ((long?)param[0]).Value;
        }
        else
        {
            LoadHeroPrefab((HeroView)param[0]);
            currentId = ((long?)param[1]).Value;
        }
        
        // A cached response is reused when its age is at most profileLifetime; e.g. a response
        // stored at 1000 is still used at 2100, but at 2300 a new request is sent.
        if (cachedHerosData.ContainsKey(currentId))
        {
            if (CustomDate.Now - cachedHerosData[currentId].Key <= profileLifetime)
            {
                ProfileInfoReceived(cachedHerosData[currentId].Value);
                return;
            }
        }

        Operations.HeroProfileOp.SendRequest(OnProfileInfo, new HeroProfileRequest(currentId), OnProfileInfoFail);
        AlertManager.ShowLoadingAlert();
    }

    private void OnProfileInfoFail(short returnCode)
    {
        AlertManager.ShowConnectErrorMessage((Common.Operations.CustomErrorCode)returnCode);
    }

    private void OnProfileInfo(HeroProfileResponse response)
    {
        AlertManager.HideAlert();

        ProfileInfoReceived(response);
        // Each entry pairs the arrival time with the response, keyed by account id. The dictionary
        // is static, so reopening the same profile later can skip the request.
        cachedHerosData[currentId] = new KeyValuePair<int, HeroProfileResponse>(CustomDate.Now, response);
    }

    private void ProfileInfoReceived(HeroProfileResponse responseData)
    {
        if (!heroPrefabLoaded)
        {
            var profileHeroData = new HeroData(responseData);

            LoadHeroPrefab(profileHeroData);
        }

        SetProgressStats(responseData);
    }

    private static Dictionary<long, KeyValuePair<int, HeroProfileResponse>> cachedHerosData = new Dictionary<long, KeyValuePair<int, HeroProfileResponse>>();
    private long currentId;

    public static HeroView GetHeroView(BaseUnit unit)
    {
        // Returns the hero view of the first attached BaseCharacter that has one; when none has
        // one, it logs and returns null.
        foreach (var character in unit.GetComponents<BaseCharacter>())
        {
            if (character.heroView != null)
            {
                return character.heroView;
            }
        }
        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Hero view not found for unit: {0}", unit);
        return null;
    }

    void Awake()
    {
        FriendsManager.Instance.infoChangedDelegate += RelationChanged;
    }

    void Start()
    {
        // LoadHeroPrefab also calls this, so the slots get the hero view whichever of the two runs
        // later; the null check skips it while no hero is loaded.
        SetHeroViewToSlots();
    }

    void SetHeroViewToSlots()
    {
        if (heroView != null && slots != null)
        {
            foreach (var slot in slots)
            {
                slot.HeroView = heroView;
            }
        }
    }

    public override void ScreenRestored()
    {
        // Refreshes each slot's shown item when the screen becomes visible again.
        foreach (var slot in slots)
        {
            slot.UpdateItem();
        }
    }

    private void OnDestroy()
    {
        // Removes the handler added in Awake, so the FriendsManager singleton stops calling this
        // destroyed screen.
        FriendsManager.Instance.infoChangedDelegate -= RelationChanged;
    }

    void LoadHeroPrefab(HeroView heroView)
    {
        heroPrefabLoaded = true;

        this.heroView = heroView;

        // Builds the doll under root3d at offset (0, -1.2, 2) for inventoryCam and keeps the unit
        // for the stat labels below.
        unit = Inventory.CreateDoll(heroView, root3d.transform, inventoryCam, new Vector3(0.0f, -1.2f, 2.0f));

        bool isMyHero = heroView.AccountId == AccountState.UserInfo.Id;

        // Other players' profiles get the friend and block buttons, and the own profile gets its
        // own set; both are hidden in the infinity tower. Changing leader is offered only for the
        // own hero at home or in the castle.
        buttonsBlock.SetActive(!isMyHero && !AccountState.isInfinityTower);
        myButtonsBlock.SetActive(isMyHero && !AccountState.isInfinityTower);

        buttonsChangeLeader.SetActive(AccountState.isHomeOrCastle && isMyHero);

        title = heroView.AccountName;
        heroLevel.Hero = heroView;
		// The stat labels combine the unit's values with the bonus computed from the hero's
		// inventory.
		StatsBonus bonus = heroView.HeroInventory.CalculateStatsBonus();
        //labels

        defenseLabel.text = InvStat.StatWithBonusToString (InvStat.Identifier.Armor, unit, bonus);
        attackLabel.text = InvStat.StatWithBonusToString (InvStat.Identifier.Damage, unit, bonus);
        healthLabel.text = InvStat.StatWithBonusToString (InvStat.Identifier.Health, unit, bonus);
        manaLabel.text = InvStat.StatWithBonusToString (InvStat.Identifier.Mana, unit, bonus);

        heroLevelLabel.text = unit.level.ToString();
        experienceLabel.text = HeroLevel.GetProgress(heroView).ToString() + "%";

        // Placeholder until SetProgressStats writes the server value.
        maxHeroLevelLabel.text = Language.Get("General.NoData");

        ChangeFriendLabel();
        ChangeBlockLabel();

        SetHeroViewToSlots();
    }

    public void SetProgressStats(HeroProfileResponse responseData)
    {
        // Campaign percent is LevelProgress out of 33, floored at 0 and rounded to a whole number;
        // e.g. 11 gives "33%".
        campaignProgressLabel.text = string.Format("{0:0}", Mathf.Max(responseData.LevelProgress / 33f * 100f, 0f)) + "%";
        maxHeroLevelLabel.text = responseData.MaxHeroLevel.ToString();

        mobLabel.text = responseData.MobsKill.ToString();
        bossLabel.text = responseData.BossesKill.ToString();

        guildLabel.text = "None";
        gloryLabel.text = responseData.Reputation.ToString();

        friendsLabel.text = responseData.FriendsCount.ToString();
        rankLabel.text = responseData.Rank.ToString();
    }

    private void ChangeFriendLabel()
    {
        addFriendlabel.text = Language.Get(FriendsManager.Instance.IsFriend(heroView.AccountId) ? "Screens:Profile.RemoveFriend" : "Screens:Profile.AddFriend");
    }

    private void ChangeBlockLabel()
    {
        var relation = FriendsManager.Instance.GetRelation(heroView.AccountId);
        blockLabel.text = Language.Get(relation == RelationType.Block ? "Screens:Profile.UnblockFriend" : "Screens:Profile.BlockFriend");
    }

    private void AddFriendClicked()
    {
        bool isFriend = FriendsManager.Instance.IsFriend(heroView.AccountId);

        if (isFriend)
        {
            // Removal asks for confirmation first, and only RemoveFriend, run on OK, changes the
            // relation.
            AlertManager.ShowAlertOkCancel(Language.Get("Screens:Friends.RemoveFriendConfirm.Title"), Language.GetFormatted("Screens:Friends.RemoveFriendConfirm.Message", heroView.AccountName), RemoveFriend);
        }
        else
        {
            // Adding goes ahead while the current in-game friend count is at most
            // limitInGameFriends; e.g. with a limit of 50, a count of 50 still adds and 51 shows
            // the overflow alert.
            if (FriendsManager.Instance.GetInGameFriendsCount() <= FriendsManager.Instance.limitInGameFriends)
            {
                FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, RelationType.Friend);
            }
            else
            {
                AlertManager.ShowAlert(Language.Get("Errors:FriendsOverflow.Title"), Language.Get("Errors:FriendsOverflow.Desc"));
            }
        }
    }

    private void RemoveFriend()
    {
        FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, RelationType.Removed);
    }

    private void BlockFriendClicked()
    {
        var relation = FriendsManager.Instance.GetRelation(heroView.AccountId);
        // Toggles between Block and None; any other relation, including Friend, becomes Block.
        if (relation == RelationType.Block)
        {
            relation = RelationType.None;
        }
        else
        {
            relation = RelationType.Block;
        }

        FriendsManager.Instance.ChangeRelation(heroView.AccountId, heroView.AccountName, relation);
    }

    /// <summary>
    /// Runs through FriendsManager's delegate, so both labels update after any relation change, not
    /// only changes made from this screen.
    /// </summary>
    private void RelationChanged()
    {
        ChangeFriendLabel();
        ChangeBlockLabel();
    }

    private void MessageButtonClicked()
    {
        // The messages panel is parented to the alert camera, and NGUITools.SetLayer puts it and
        // all its children on the Alert layer.
        var msgs = UIManager.AddUIObjectScaled(personalMessagesPrefab, AlertManager.GetAlertCamera().gameObject);
        NGUITools.SetLayer(msgs, LayerMask.NameToLayer("Alert"));
        msgs.GetComponent<PersonalMessagesUI>().ChatWith(heroView.AccountId, heroView.AccountName, MessagesParentScreen.Profile);
        msgs.transform.localPosition = new Vector3(0, 0, 10);
    }

    private void CloseButtonClick()
    {
        ScreenController.Close();
        UIManager.Instance.HideHud();
    }


    public void ShowInventory()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.Inventory);
    }

    public void ShowRating()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.RatingMenu);
    }

    public void ShowEvents()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.EventsList);
    }

    public void ShowChangeHero()
    {
        //выбор героя
        UIManager.Instance.ShowScreen(NPC.ScreenNames.ChangeHero);
    }
}
