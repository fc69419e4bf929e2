/*
 * Lets the player pick which owned hero fills one slot of the defend party. Open must run before
 * SetHeroes because it stores the slot index that SetHeroes and the requests read. SetHeroes
 * gathers heroes not already defending, sorts them and puts the slot's current defender first.
 * Filter then builds the list rows and selects that first row. Selecting a row shows a 3D doll and
 * stats. A confirmed hire sends a swap request, and its response runs SetHeroes again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Common.Helpers;
using Common.Types;
using Obravel.Logger;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Obravel.Extentions.Unity3d.Animator;
using Common;

public class DefendPartyScreen : UIScreen
{
    private List<HeroData> myHeroes;
    private List<HeroListItem> slots;

    public GameObject heroItemPrefab;
    public UIDraggablePanel dPanel;
    public UIGrid grid;
    
    public Transform root3d;
    public Camera camera3d;

    public TavernHeroAttributes attr;

    //No heroes
    public UILabel noHeroLabel;
    public UILabel tabLabel;
    public GameObject buddyBlockButton;
    public GameObject hireButton;
    
    private BaseUnit currUnit;
    private HeroListItem currItem;
    private int index;
    private int slotIndex;
    private bool filterFriends;

    /// <summary>
    /// Null entries sort first, then higher Exp first: with Exp 500 and 200 the result is -300, so
    /// the 500 hero leads.
    /// </summary>
    int SortStuff(HeroData me, HeroData otherHero)
    {
        if (otherHero == null) { if (me == null) return 0; return 1; }
        if (me == null) return -1;
        return otherHero.Exp - me.Exp;
    }

    public override void Open(object[] param)
    {
        base.Open(param);

        // param must hold a boxed int at index 0, otherwise the cast throws.
        index = (int)param[0];
        title = Language.Get("Screens:Title.Tavern");
    }

    public void SetHeroes()
    {
        // With an empty party it only logs and returns, so slots stays unbuilt and Filter must not
        // be called.
        if (Hero.party.Count == 0)
        {
            Obravel.Logger.Log.e("Fail party hero");
            return;
        }
        slotIndex = -1;
        slots = new List<HeroListItem>();
        List<HeroView> currentHeroes = AccountState.GetMyDefendParty();
		List<HeroView> allHeroes = AccountState.GetMyHeroes();
        myHeroes = new List<HeroData>(3);
		foreach (HeroView hero in allHeroes)
		{
			if (!currentHeroes.Contains(hero))
			{
				myHeroes.Add((HeroData)hero);
			}
		}
        myHeroes.Sort(SortStuff);
        HeroData curr = (HeroData)currentHeroes[index];
        // Removes any copy before inserting, so the current defender appears exactly once, at
        // index 0.
        if (myHeroes.Contains(curr)) { myHeroes.Remove(curr); }        
        myHeroes.Insert(0, curr);
        // Slot 0 is the current defender, and Filter auto-clicks it on the first build.
        slotIndex = 0;
        
        Filter();
    }

    public void Filter()
    {
        List<HeroData> heroes = null;
       
		heroes = myHeroes;

        buddyBlockButton.gameObject.SetActive(false);

        noHeroLabel.gameObject.SetActive(false);
        tabLabel.text = Language.Get("Tavern.Your.Label", "Screens");
        dPanel.ResetPosition();

        AnimationHelper.ClearChildren(grid.transform);
        // Needs slots created by SetHeroes, because it is not allocated here.
        slots.Clear();
        
        for (int n = 0; n < heroes.Count; ++n)
        {
            HeroData item = heroes[n];
            HeroListItem listItem = UIManager.AddUIObjectScaled(heroItemPrefab, grid.gameObject).GetComponent<HeroListItem>();
            listItem.onclick = SelectHero;
            listItem.SetHero(item, Mercenaries.Mine);
            slots.Add(listItem);            
        }
        
        grid.Reposition();
        dPanel.ResetPosition();

        // Auto-selects only while no row has been clicked yet, then clears slotIndex so later
        // rebuilds keep the user's choice.
        if (currItem == null && slotIndex > -1) // in list's last showed
        {
            if (slots.Count > slotIndex)
            {
                slots[slotIndex].OnClick();
            }
            slotIndex = -1;
        }
    }

    public void SelectHero(HeroData data, HeroListItem item)
    {
        if (currItem != null)
        {
            // Only one row stays highlighted, and the previous doll is destroyed before the new
            // one is made.
            currItem.Deselect();
        }
        currItem = item;

        if (null != currUnit)
        {
            Destroy(currUnit.gameObject);
        }
        
        currUnit = Inventory.CreateDoll((HeroView)data, root3d, camera3d, new Vector3(0, -0.45f, 2f));
        attr.SetUnitStats(currUnit, false, data);
        
        // The hire button is hidden when the chosen hero is already in the defend party.
        hireButton.SetActive(!AccountState.GetMyDefendParty().Contains(currItem.hero));
    }

    public void Hire()
    {
        // Does nothing when no hero is shown or the chosen hero already holds this slot.
        if (currUnit == null || currItem.hero == AccountState.GetMyDefendParty()[index]) return;
        string questionText = string.Format(Language.Get("Screens:Party.HireOwn"), currItem.hero.AccountName);
        AlertManager.ShowAlertOkCancel(Language.Get("Screens:Party.ConfirmHire"), questionText, OnBuyConfirm);
    }

    public void OnBuyConfirm()
    {
        // The request pairs the id of the hero now in the slot with the id of the chosen hero.
        Operations.SetHeroForDefenderArenaOp.SendRequest(OnHeroForDefenderArena, new SetHeroForDefenderArenaRequest(AccountState.GetMyDefendParty()[index].Id, currItem.hero.Id), OnHeroForDefenderArenaFail);
        AlertManager.ShowLoadingAlert(null, 30);
    }

    void OnHeroForDefenderArenaFail(short returnCode)
    {
        AlertManager.HideAlert();
        // On failure the list is left as it was.
        Log.e("Fail HireParty {0}", returnCode);
    }

    void OnHeroForDefenderArena(SetHeroForDefenderArenaResponse response)
    {
        AlertManager.HideAlert();
        // Rebuilds the candidate list because the party has changed.
        SetHeroes();
    }

    public void ShowProfileClicked()
    {
        // currUnit is non-null only after a row is selected, so it guards the currItem access.
        if (currUnit == null) return;
        UIManager.Instance.ShowProfile(currItem.hero, currItem.hero.AccountId);
    }

    public void BuddyButtonClicked()
    {
		// Sends the request straight away, without the checks and confirmation in Hire.
		OnBuyConfirm();
    }

    public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();
    }
}
