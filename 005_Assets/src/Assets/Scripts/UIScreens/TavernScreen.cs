/*
 * Shows the tavern's 3D scene. Open places the current hero's doll in the centre. ScreenWillAppear
 * rebuilds the side dolls from the first two party members and fills each doll's name, level and
 * cost labels.
 */
using System;
using UnityEngine;
using Obravel.Logger;
using Common;

public class TavernScreen : UIScreen
{
    public Camera tavernCam;
    public GameObject root3d;

    public StatsBlock leftBlock, rightBlock, centerBlock;

    static private Vector3 centerPosition = new Vector3(0, -0.2f, 2.5f);

    public BaseUnit leftUnit;
    public BaseUnit rightUnit;

    public override void ScreenWillAppear()
    {
        base.ScreenWillAppear();

        OpenTavern();
    }

    public override void Open(object[] param)
    {
        base.Open(param);

        SetupHero(AccountState.CurrentHero, centerPosition, centerBlock);
    }

    public void OpenTavern()
    {
        ClearTavern();

        // Party must hold at least two entries: index 0 goes right at x=1 and index 1 goes left at
        // x=-1.
        rightUnit = SetupHero(AccountState.CurrentHero.Party[0], new Vector3(1f, -0.2f, 2.5f), rightBlock);

        leftUnit = SetupHero(AccountState.CurrentHero.Party[1], new Vector3(-1f, -0.2f, 2.5f), leftBlock);
    }

    private void ClearTavern()
    {
        // Destroys the dolls from the previous opening, so reappearing does not stack duplicates.
        if (leftUnit)
            Destroy(leftUnit.gameObject);

        if (rightUnit)
            Destroy(rightUnit.gameObject);
    }

    private BaseUnit SetupHero(HeroView hero, Vector3 position, StatsBlock block)
    {
        var unit = Inventory.CreateDoll(hero, root3d.transform, tavernCam, position);
        FillInfoBlock(hero, block);

        return unit;
    }

    private void FillInfoBlock(HeroView hero, StatsBlock block)
    {
        block.name.text = hero.AccountName;
        int lvl = hero.Level;
        block.level.text = Language.Get("Tavern.Level", "Screens") + " " + lvl;

        // Blocks without a cost label skip the price line.
        if (block.cost != null)
        {
            // The player's own hero costs nothing; any other hero costs level times 100, so level
            // 7 shows 700.
            string v = hero.AccountId == AccountState.UserInfo.Id ? Language.Get("Tavern.Free", "Screens") : (lvl * 100).ToString();
            block.cost.text = Language.Get("Tavern.Cost", "Screens") + v;
        }
    }

    [Serializable]
    public class StatsBlock
    {
        public UILabel name, level, cost;
    }
}
