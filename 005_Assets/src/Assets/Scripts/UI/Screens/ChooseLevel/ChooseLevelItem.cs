/*
 * Shows one castle level row in the level chooser: Set fills in the name and the player and friend
 * counts, greys the counts out when the level is full, and the Selected property swaps the
 * background sprite. A click on a row that is neither full nor already selected goes to the owning
 * ChooseLevelUI, which does the switching.
 */
using Common.Operations.DataTransferObjects;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using UnityEngine;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common;

public class ChooseLevelItem : MonoBehaviour
{
    public UILabel levelName;
    public UILabel playersLabel;
    public UILabel friendsLabel;
    public UILabel fullLabel;
    public UISprite itemBg;

    public int level;

    public ChooseLevelUI chooseUI;

    private bool selected = false;
    private bool full = false;

    public void Set(int level, int players, int friends, int maxPlayers, bool selected = false)
    {
        // A level is full once its player count reaches the cap, so 10 players out of 10 counts as
        // full.
        full = players >= maxPlayers;

        this.level                      = level;
        levelName.text                  = Elevator.CastleLevelName(level);
        playersLabel.text               = Language.Get("Screens:ChooseLevel.Players") + players;     
        friendsLabel.text               = Language.Get("Screens:ChooseLevel.Friends") + friends;
        fullLabel.gameObject.SetActive(full);

        playersLabel.color              = !full ? new Color(1f, 1f, 1f) : new Color(0.44f, 0.44f, 0.44f);
        friendsLabel.color              = !full ? new Color(0.984f, 0.737f, 0.278f) : new Color(0.44f, 0.44f, 0.44f);

        Selected                        = selected;
    }

    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;

            itemBg.spriteName = selected ? "choose_stage_act" : "choose_stage_nact";
        }
    }

    private void ItemClick()
    {
        // Full rows and the current row ignore clicks, so they never start a floor change.
        if (full || Selected)
            return;

        chooseUI.SelectItem(this);
    }
}
