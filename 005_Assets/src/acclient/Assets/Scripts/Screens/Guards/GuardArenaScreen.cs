/*
 * Shows the player's defend party as three 3D dolls, each with its name, level and cost block.
 * Each time the screen appears, the old dolls are destroyed and rebuilt. Open shows the
 * change-hero buttons only when the player has more than three heroes. Each button opens the
 * choose-defend-party screen with its own index.
 */
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using Common.Operations.CustomOperations;
using Obravel.Logger;
using Obravel.Storage;
using UnityEngine;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;
using Obravel.Extentions.Unity3d.Animator;
using Common;

public class GuardArenaScreen : UIScreen
{

    public Camera tavernCam;
    public GameObject root3d;
    public StatsBlock leftBlock;
    public StatsBlock rightBlock;
    public StatsBlock centerBlock;
    public BaseUnit leftUnit;
    public BaseUnit rightUnit;
    public BaseUnit centerUnit;


    [System.Serializable]
    public class StatsBlock
    {
        public UILabel name;
        public UILabel level;
        public UILabel cost;
    }

	public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();
        OpenTavern();
    }

    [SerializeField]
    private GameObject _buddiesBlock;
	
	[SerializeField]
	private OpenGuardArenaButton[] _buttons;

    public override void Open(object[] param)
    {
        base.Open(param);

		// With three heroes or fewer there is nobody to swap in, so the buttons are hidden.
		bool showButton = AccountState.GetMyHeroes().Count > 3;

		foreach (OpenGuardArenaButton button in _buttons)
		{
			button.gameObject.SetActive(showButton);

			button.onClick = OnChangeHero;
		}	
    }

	void OnChangeHero(int index)
	{
		AlertManager.HideAlert();
		// The button index is passed to the new screen as its parameter, and SetHeroes is called
		// after loading.
		DefendPartyScreen defendPartyScreen = ScreenController.LoadScreen(NPC.ScreenNames.ChooseDefendParty, index).GetComponent<DefendPartyScreen>();
		defendPartyScreen.SetHeroes();
	}

    public void OpenTavern()
    {
        // Old dolls are removed first so that repeated appearances do not stack extra models.
        ClearTavern();
        // Needs at least three heroes: index 0 goes to the right, 1 to the left and 2 to the
        // centre.
        List<HeroView> heroes = AccountState.GetMyDefendParty();
        rightUnit = SetupHero(heroes[0], new Vector3(1.0f, -0.2f, 2.5f), rightBlock);
        leftUnit = SetupHero(heroes[1], new Vector3(-1.0f, -0.2f, 2.5f), leftBlock);
        centerUnit = SetupHero(heroes[2], new Vector3(0f, -0.2f, 2.5f), centerBlock);
    }

    void ClearTavern()
    {
        if (leftUnit) Destroy(leftUnit.gameObject);
        if (rightUnit) Destroy(rightUnit.gameObject);
        if (centerUnit) Destroy(centerUnit.gameObject);
    }

    BaseUnit SetupHero(HeroView hero, Vector3 position, StatsBlock block)
    {
        BaseUnit unit = Inventory.CreateDoll(hero, root3d.transform, tavernCam, position);
        FillInfoBlock(hero, block);
        return unit;
    }

    void FillInfoBlock(HeroView hero, StatsBlock block)
    {
        block.name.text = hero.AccountName;

        int heroLevel = hero.Level;

        block.level.text = Language.Get("Tavern.Level", "Screens") + " " + heroLevel.ToString();
        // Blocks without a cost label skip the cost.
        if (block.cost != null)
        {
            // The player's own hero is free; any other costs level × 100, so level 12 shows 1200.
            string cost = hero.AccountId == AccountState.UserInfo.Id ? Language.Get("Tavern.Free", "Screens") : (heroLevel * 100).ToString();
            
            block.cost.text = Language.Get("Tavern.Cost", "Screens") + cost;
        }
    }
}
