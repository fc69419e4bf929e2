/*
 * Runs the tavern screen where the player fills a party slot with a hired hero. SetHeroes builds
 * three candidate lists: server friends, server top players, and the account's own heroes. Each
 * list leaves out the current hero and the member of the other party slot, and is sorted by
 * experience. Filter shows one list in the grid and selects its first entry once. SelectHero
 * spawns a 3D preview with stats. Hire and OnBuyConfirm send the purchase, and on success the
 * party member at index is replaced. A Facebook connect or the buddy button refetches the lists
 * through HeroesForPartyOp and rebuilds the screen.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using UnityEngine;
using Obravel.Storage.Unity3d;
using Obravel.Logger;

/// <summary>
/// Наймиты
/// </summary>
public class PartyScreen : UIScreen
{
    /// <summary>
    /// Candidate lists, one per tab. friends and topPlayers stay null until server data arrives for
    /// them; myHeroes is rebuilt on every SetHeroes call.
    /// </summary>
    List<HeroData> friends;
    List<HeroData> topPlayers;
    List<HeroData> myHeroes;

    /// <summary>
    /// Grid items in the same order as the list Filter last displayed, so slotIndex indexes into
    /// it.
    /// </summary>
    List<HeroListItem> slots;

    public GameObject heroItemPrefab;
    public UIDraggablePanel dPanel;
    public UIGrid grid;
    public Transform root3d;
    public Camera camera3d;
    public TavernHeroAttributes attr;

    public UICheckbox friendsCheckbox;
    public UICheckbox topPlayaCheckbox;
    public UICheckbox myHeroesCheckbox;
    public UILabel noHeroLabel;
    public UILabel tabLabel;

    public GameObject buddyBlockButton;

    [SerializeField]
    public UILabel _facebookButtonLabel;

    public UILabel refreshLabel;

    public GameObject hireButton;

    [SerializeField]
    private GameObject _inviteFbFriendsGroup;

    /// <summary>
    /// Comparison for Sort: null heroes go first, then descending Exp. For example, me.Exp 100 and
    /// otherHero.Exp 300 returns 200, which places me after otherHero.
    /// </summary>
    private int SortStuff(HeroData me, HeroData otherHero)
    {
        if (otherHero == null)
        {
            if (me == null)
                return 0;
            return 1;
        }
        else
        {
            if (me == null)
                return -1;
        }
        return otherHero.Exp - me.Exp;
    }

    /// <summary>
    /// Preview doll of the selected hero and its list item. Hire and ShowProfileClicked do nothing
    /// while currUnit is null.
    /// </summary>
    BaseUnit currUnit;
    HeroListItem currItem;

    /// <summary>
    /// index is the party slot being filled, taken from Open's first parameter; the value 2 stands
    /// for the current hero in SetHeroes. slotIndex is the grid position Filter will auto-click
    /// next, and -1 means none.
    /// </summary>
    int index;
    int slotIndex;

    /// <summary>
    /// Set by a successful social connect so the following refetch opens the Friends tab;
    /// OnHeroForParty clears it.
    /// </summary>
    bool filterFriends;
    bool isHireFriend;
    /// <summary>
    /// Tab last shown; Hire applies the party level cap only when this is Friends.
    /// </summary>
    Mercenaries currentTab;

    public override void Open(object[] param)
    {
        base.Open(param);

        // param[0] must be a boxed int, or the cast throws.
        index = (int)param[0];

        title = Language.Get("Screens:Title.Tavern");
    }

    void InitTop(List<Dictionary<byte, object>> topData, HeroData currentHero, HeroData otherHeroData)
    {
        if (topData != null)
        {
            topPlayers = new List<HeroData>(topData.Count);
            foreach (var heroDictionary in topData)
            {
                var hero = new HeroData(HeroResponseData.Deserialize(heroDictionary));
                // Entries equal to the other slot's hero or the current hero are dropped, so
                // neither can be hired into this slot.
                if (hero != otherHeroData && hero != currentHero)
                {
                    topPlayers.Add(hero);
                }
            }
            topPlayers.Sort(new Comparison<HeroData>(SortStuff));
        }
        else
        {
            // With no server data the tab is unchecked and hidden, and topPlayers keeps whatever
            // value it already had.
            topPlayaCheckbox.isChecked = false;
            topPlayaCheckbox.gameObject.SetActive(false);
        }
    }

    void InitFriends(List<Dictionary<byte, object>> friendsData, HeroData currentHero, HeroData otherHeroData)
    {
        if (friendsData != null)
        {
            friends = new List<HeroData>(friendsData.Count);
            foreach (var heroDictionary in friendsData)
            {
                var hero = new HeroData(HeroResponseData.Deserialize(heroDictionary));
                if (hero != otherHeroData && hero != currentHero)
                {
                    friends.Add(hero);
                }
            }
            friends.Sort(new Comparison<HeroData>(SortStuff));
        }
        else
        {
            friendsCheckbox.isChecked = false;
            friendsCheckbox.gameObject.SetActive(false);
        }
    }

    void InitMyHeroes(HeroData currentHero, HeroData otherHeroData)
    {
        myHeroes = new List<HeroData>(3);

        // Each own hero is cast to HeroData and filtered with the same two exclusions as the
        // server lists.
        foreach (HeroView myHero in AccountState.GetMyHeroes())
        {
            var hero = (HeroData)myHero;
            if (myHero != currentHero && otherHeroData != myHero)
            {
                myHeroes.Add(hero);
            }
        }
        myHeroes.Sort(new Comparison<HeroData>(SortStuff));
    }

    public void SetHeroes(List<Dictionary<byte, object>> friendsData, List<Dictionary<byte, object>> topData, Mercenaries openedTab = Mercenaries.None)
    {
        // An empty party aborts, since the party is indexed below.
        if (Hero.party.Count == 0)
        {
            Log.e("Fail party hero");
            return;
        }
        slotIndex = -1;
        // Picks the opposite slot: index 0 gives 1 and index 1 gives 0. Clamping keeps it in
        // range, so with a one-member party, or with index 2 (1 - 2 = -1), it becomes 0.
        int otherPartyIndex = Mathf.Clamp(1 - index, 0, Hero.party.Count - 1);
        var otherHeroData = (HeroData)Hero.party[otherPartyIndex].heroView;
        var currentHero = AccountState.CurrentHero;
        slots = new List<HeroListItem>();
        InitTop(topData, currentHero, otherHeroData);
        InitFriends(friendsData, currentHero, otherHeroData);

        InitMyHeroes(currentHero, otherHeroData);

        // For index 2 the slot holder is the current hero; otherwise it is the party member at
        // index.
        var selectedHero = index == 2 ? currentHero : (HeroData)Hero.party[index].heroView;
        var tab = openedTab;
        // The hero already in the slot is moved to the front of whichever list holds it. That
        // list's tab opens unless openedTab names one, so slot 0 auto-selects the current holder.
        if (myHeroes.Contains(selectedHero))
        {
            tab = openedTab == Mercenaries.None ? Mercenaries.Mine : openedTab;
            myHeroes.Remove(selectedHero);
            myHeroes.Insert(0, selectedHero);
        }
        else if (friends != null && friends.Contains(selectedHero))
        {
            tab = openedTab == Mercenaries.None ? Mercenaries.Friends : openedTab;
            friends.Remove(selectedHero);
            friends.Insert(0, selectedHero);
        }
        else if (topPlayers != null && topPlayers.Contains(selectedHero))
        {
            tab = openedTab == Mercenaries.None ? Mercenaries.Top : openedTab;
            topPlayers.Remove(selectedHero);
            topPlayers.Insert(0, selectedHero);
        }
        else
        {
            // A holder found in no list is still put first in the top list when that list exists;
            // if it doesn't, nothing is inserted.
            tab = openedTab == Mercenaries.None ? Mercenaries.Top : openedTab;

            if (topPlayers != null)
            {
                topPlayers.Insert(0, selectedHero);
            }
        }
        SelectTab(tab);
        // slotIndex stays -1 while SelectTab runs, so a Filter during it auto-clicks nothing.
        // Setting it to 0 afterwards lets the next Filter click the first item.
        slotIndex = 0;
    }

    private void SelectTab(Mercenaries tab)
    {
        // None is stored as Top, and the final else branch checks the Top box as well.
        currentTab = tab == Mercenaries.None ? Mercenaries.Top : tab;

        if (tab == Mercenaries.Mine)
        {
            topPlayaCheckbox.startsChecked = false;
            myHeroesCheckbox.isChecked = true;
        }
        else if (tab == Mercenaries.Friends)
        {
            topPlayaCheckbox.startsChecked = false;
            friendsCheckbox.isChecked = true;
        }
        else if (tab == Mercenaries.Top)
        {
            topPlayaCheckbox.isChecked = true;
        }
        else
        {
            topPlayaCheckbox.isChecked = true;
        }
    }

    /// <summary>
    /// Shows the friends list through proxy. needToConnect is true when Facebook is connected: that
    /// picks the invite label and the NoHeroFB text. When it is false, the Connect label and
    /// NotConnected text show, and the no-hero label is always visible.
    /// </summary>
    private void UpdateBlockFriends(ref List<HeroData> proxy)
    {
        proxy = friends;

        buddyBlockButton.gameObject.SetActive(false);
        _inviteFbFriendsGroup.SetActive(false);

        bool needToConnect = CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook);
        _facebookButtonLabel.text = Language.Get(needToConnect ? "Friends.FBButton.Invite" : "Friends.FBButton.Connect", "Screens");

        noHeroLabel.gameObject.SetActive(proxy == null || proxy.Count == 0 || !needToConnect);
        noHeroLabel.text = Language.Get(needToConnect ? "Party.NoHeroFB" : "Party.NotConnected", "Screens");


        tabLabel.text = Language.Get("Tavern.Buddies.Label", "Screens");

        // proxy is the friends field itself here, so when not connected this empties the stored
        // friends list and the grid stays blank.
        if (!needToConnect && proxy != null)
            proxy.Clear();

    }
    /// <summary>
    /// Shows the top-player list and its buddy button; the no-hero label appears for a null or
    /// empty list.
    /// </summary>
    private void UpdateBlockTopPlayers(ref List<HeroData> proxy)
    {
        proxy = topPlayers;

        _inviteFbFriendsGroup.SetActive(false);
        buddyBlockButton.gameObject.SetActive(true);

        noHeroLabel.gameObject.SetActive(proxy == null || proxy.Count < 1);
        noHeroLabel.text = Language.Get("Party.NoHero", "Screens");

        tabLabel.text = Language.Get("Tavern.Mercs.Label", "Screens");
    }

    /// <summary>
    /// Sets up the tab header for the chosen type, then rebuilds the grid from the chosen list. Any
    /// other type leaves proxy null and the grid empty.
    /// </summary>
    public void Filter(Mercenaries type)
    {
        List<HeroData> proxy = null;
        currentTab = type;
        switch (type)
        {
            case Mercenaries.Mine:
                proxy = myHeroes;
                buddyBlockButton.gameObject.SetActive(false);
                noHeroLabel.gameObject.SetActive(false);
                tabLabel.text = Language.Get("Tavern.Your.Label", "Screens");
                break;
            case Mercenaries.Friends:
                UpdateBlockFriends(ref proxy);
                break;
            case Mercenaries.Top:
                UpdateBlockTopPlayers(ref proxy);
                break;
            default:
                break;
        }

        // The panel is reset before the children are cleared and again after Reposition, so the
        // new content starts at the top.
        dPanel.ResetPosition();

        AnimationHelper.ClearChildren(grid.transform);

        slots.Clear();
        for (int i = 0; proxy != null && i < proxy.Count; i++)
        {
            HeroData data = proxy[i];

            // Every item calls SelectHero when clicked.
            var item = UIManager.AddUIObjectScaled(heroItemPrefab, grid.gameObject).GetComponent<HeroListItem>();
            item.onclick = SelectHero;
            item.SetHero(data, type);

            slots.Add(item);
        }

        grid.Reposition();
        dPanel.ResetPosition();

        // The pending auto-click fires only while no item has been selected yet. slotIndex is then
        // reset to -1, so it happens at most once per SetHeroes call, and an out-of-range index is
        // just dropped.
        if (currItem == null && slotIndex > -1)
        {
            if (slots.Count > slotIndex)
                slots[slotIndex].OnClick();
            slotIndex = -1;
        }
    }

    /// <summary>
    /// Swaps the selection: the old item is deselected and the old doll destroyed before the new
    /// doll is made at a fixed offset from root3d.
    /// </summary>
    public void SelectHero(HeroData data, HeroListItem item)
    {
        if (currItem != null)        
            currItem.Deselect();
        
        currItem = item;

        if (null != currUnit)
        {
            Destroy(currUnit.gameObject);
        }
        currUnit = Inventory.CreateDoll(data, root3d, camera3d, new Vector3(0f, -0.45f, 2f));

        // Membership in friends marks a friend hire; this goes to the stats panel and later to the
        // statistics event.
        isHireFriend = friends != null && friends.Contains(data);

        attr.SetUnitStats(currUnit, isHireFriend, data);
        // Hire is offered only when index is a real party slot and the selection differs from its
        // current occupant.
        hireButton.SetActive(index < Hero.party.Count && currItem.hero != (HeroData)Hero.party[index].heroView);
    }

    /// <summary>
    /// Repeats the button's guards, since Hire needs a preview, a valid slot and a different hero.
    /// </summary>
    public void Hire()
    {
        if (currUnit == null || index >= Hero.party.Count ||
            currItem.hero == (HeroData)Hero.party[index].heroView)
            return;

        if (currentTab == Mercenaries.Friends)
        {
            int minLevel, maxLevel;
            // A friend above the maximum party level for the player's level is refused with an
            // alert showing that maximum.
            Common.GameParams.GetMinMaxHeroLevelForParty(AccountState.CurrentHeroLevel, out minLevel, out maxLevel);
            if (currItem.hero.Level > maxLevel)
            {
                AlertManager.ShowAlert(Language.Get("Errors:HireLevel.Title"), Language.GetFormatted("Errors:HireLevel.Message", maxLevel));
                return;
            }
        }

        string desc;
        // A zero gold and zero crystal price uses the own-hero text. Otherwise
        // AlertManager.CheckPrice must pass before the priced confirmation is built.
        if (attr.gold == 0 && attr.crystals == 0)
        {
            desc = string.Format(Language.Get("Screens:Party.HireOwn"), currItem.hero.AccountName);
        }
        else
        {
            if (!AlertManager.CheckPrice(attr.Price))
                return;

            var priceStr = attr.Price.ToPriceStr();
            desc = Language.GetFormatted("Screens:Party.HireOther", currItem.hero.AccountName, priceStr);
        }
        AlertManager.ShowAlertOkCancel(Language.Get("Screens:Party.ConfirmHire"), desc, OnBuyConfirm);
    }

    /// <summary>
    /// Sends the slot holder's id, the chosen hero's id, and the price cast to int. The loading
    /// alert stays up until one of the two callbacks hides it.
    /// </summary>
    public void OnBuyConfirm()
    {
        Operations.BuyHeroForPartyOp.SendRequest(OnBuyHeroForParty,
            new BuyHeroForPartyRequest(
                Hero.party[index].heroView.Id,
                currItem.hero.Id,
                (int)attr.gold,
                (int)attr.crystals), OnBuyHeroForPartyFail);

        AlertManager.ShowLoadingAlert();
    }

    private void OnBuyHeroForPartyFail(short returnCode)
    {
        // A failed hire logs the return code and shows a generic error; the party is left as it
        // was.
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Hire hero for party failed {0}.", returnCode);
        AlertManager.ShowAlert(Language.Get("Screens:Party.Error"), Language.Get("Screens:Party.FailHire"));
    }

    private void OnBuyHeroForParty(BuyHeroForPartyResponse response)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Hire hero for party {0}.", currItem.hero.Id);

        // The old member's icon and object are removed before RemoveAt, then a unit is built from
        // the hired hero's type prefab and added at the same index.
        UIManager.Instance.RemoveHeroIcon(Hero.party[index]);
        Destroy(Hero.party[index].gameObject);
        Hero.party.RemoveAt(index);

        GameObject prefab = BaseGameManager.LoadPrefab(currItem.hero.Type);
        GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        Hero.AddPartyMember(go.GetComponent<BaseUnit>(), currItem.hero, index);

        HeroData heroData = currItem.hero;
        // The hire is also written to account state: the hero record is updated and the current
        // hero's party entry for this slot is changed.
        AccountState.UpdateHero(heroData);
        AccountState.CurrentHero.ChangeParty(index, heroData.Id);

        Statistics.AddTavernEvent("Gold Purchase", heroData.Level, attr.gold);
        Statistics.AddFlurryEvent("Tavern", "HireHeroLevel", heroData.Level, "HireHeroType", heroData.Type, "IsFriend", isHireFriend, "GoldPrice", attr.gold);
        ScreenController.Back();
    }

    public void ShowProfileClicked()
    {
        if (currUnit == null)
            return;

        // Opens the selected hero's profile by its account id.
        UIManager.Instance.ShowProfile(currItem.hero, currItem.hero.AccountId);
    }

    /// <summary>
    /// Refetches both server lists; filterFriends is false here, so OnHeroForParty opens the Top
    /// tab.
    /// </summary>
    public void BuddyButtonClicked()
    {
        AlertManager.ShowLoadingAlert();
        Operations.HeroesForPartyOp.SendRequest(OnHeroForParty, new HeroesForPartyRequest(false), OnHeroForPartyFail);
    }

    /// <summary>
    /// Invites friends when Facebook is connected; otherwise it starts the connect flow first.
    /// </summary>
    public void InviteButtonClicked()
    {
        if (CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook))
        {
            FacebookHelper.Instance.InviteFriends();
        }
        else
        {
            FbConnect();
        }
    }

    /// <summary>
    /// A failed refetch only hides the loading alert and keeps the current lists.
    /// </summary>
    private void OnHeroForPartyFail(short returnCode)
    {
        AlertManager.HideAlert();
    }

    private void OnHeroForParty(HeroesForPartyResponse response)
    {
        AlertManager.HideAlert();
        // SetHeroes queues slot 0 for auto-click and Filter then draws the tab, so the front hero
        // is selected again.
        SetHeroes(response.FriendsHeroes, response.TopHeroes, filterFriends ? Mercenaries.Friends : Mercenaries.Top);
        Filter(filterFriends ? Mercenaries.Friends : Mercenaries.Top);
        filterFriends = false;
    }

    private void FbConnect()
    {
        CredentialsManager.Instance.ConnectAccount(LoginInfoKind.Facebook, OnSocialConnect);
    }

    private void OnSocialConnect(LoginInfoKind kind, Common.Operations.CustomErrorCode errorCode)
    {
        // ConnectAccount reports through this callback. ConnectFailedInUse is handled like
        // success: the friends lists are refetched and the Friends tab opens.
        if (errorCode == Common.Operations.CustomErrorCode.NoError || errorCode == Common.Operations.CustomErrorCode.ConnectFailedInUse)
        {
            filterFriends = true;
            AlertManager.ShowLoadingAlert();
            Operations.HeroesForPartyOp.SendRequest(OnHeroForParty, new HeroesForPartyRequest(false), OnHeroForPartyFail);
        }
        else
        {
            AlertManager.ShowConnectErrorMessage(errorCode);
        }
    }

    public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();
    }

    /// <summary>
    /// A non-null error skips the request; otherwise the in-game friend ids are sent to the server.
    /// </summary>
    private void UpdateFBFriends(List<string> friendsInGame, string error)
    {
        if (error != null)
            return;

        Operations.UpdateSocialFriendsOp.SendRequest(OnUpdateFriends, new UpdateSocialFriendsRequest(friendsInGame.ToArray()), OnUpdateFriendsFail);
    }

    private void OnUpdateFriendsFail(short returnCode)
    {
        // The log text names another class, but the value logged is this request's return code,
        // which is also shown to the player.
        Log.e("[LevelDungeonGameManager] OnReviveFail {0}", (Common.Operations.CustomErrorCode)returnCode);
        AlertManager.ShowConnectErrorMessage((Common.Operations.CustomErrorCode)returnCode);
    }

    private void OnUpdateFriends(UpdateSocialFriendsResponse response)
    {
        Log.e("OnUpdateFriends {0}", response.ToString());
    }
}
