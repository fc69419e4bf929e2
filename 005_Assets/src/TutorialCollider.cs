/*
 * A trigger volume that reacts only the first time the hero's own object enters it. It then fills
 * its fields with the raid tutorial setup chosen by managerType: tutorial id, localization keys,
 * image, minimum level and, for some types, a required scroll id. NeedShowRaidTutorial reads those
 * fields to decide whether to show anything. ShowRaidTutorial displays the tutorial, marks it
 * passed and syncs progress with the server.
 */
using UnityEngine;

using Common;

public class TutorialCollider : MonoBehaviour
{
    /// <summary>
    /// -1 means no scroll is required; the Castle setup leaves it at that value.
    /// </summary>
    private int scrollId = -1;
    private ScrollTutorials tutorial;
    private string raidTutorialTitle;
    private string raidTutorialText;
    private string raidTutorialImage;
    private int minLevel;

    public TutorialCollider.ManagerType managerType;

    private bool triggered = false;



	void OnTriggerEnter(Collider other)
	{
		// Enemies and other colliders are ignored; only the hero's own object counts.
		if (other.gameObject != Hero.Unit.gameObject)
            return;

        if (!triggered)
        {

            switch( managerType ) {
                    case ManagerType.Castle:
                    {
                        tutorial = ScrollTutorials.Castle;
                        raidTutorialTitle = "CastleRaid.Title";
                        raidTutorialText = "CastleRaid.Text";
                        raidTutorialImage = "tutorial_skyrock_raid";
                        minLevel = 1;
                        break;

                    }

                    case ManagerType.Dragon:
                    {
                        tutorial = ScrollTutorials.DragonRaid;
                        raidTutorialTitle = "DragonRaid.Title";
                        raidTutorialText = "DragonRaid.Text";
                        raidTutorialImage = "tutorial_dragon_raid";
                        scrollId = 33;
                        minLevel = 20;
                        break;
                    }

                    case ManagerType.DarkKnight:
                    {

                        tutorial = ScrollTutorials.DarkKnightsRaid;
                        raidTutorialTitle = "DarkKnightsRaid.Title";
                        raidTutorialText = "DarkKnightsRaid.Text";
                        raidTutorialImage = "tutorial_nazgul_raid";
                        scrollId = 34;
                        minLevel = 3;
                        break;
                    }

            }

            if (NeedShowRaidTutorial())
            { 
                ShowRaidTutorial();
            }

            // The flag is set whether or not the tutorial was shown. A hero below minLevel who
            // enters again later gets nothing from this collider.
            triggered = true;
        }
	}

    public bool NeedShowRaidTutorial()
    {
        // With no scroll requirement, only the passed flag and the hero level decide.
        if (scrollId == -1)
        {
            return !TutorialScroll.IsTutorialPassed(tutorial) && Hero.Unit.level >= minLevel;
        }
        else
        {
            // Looks through the items equipped in the scroll slot. The tutorial can only show if
            // one of them has the required base id, for example 33 for the dragon setup.
            var items =  AccountState.CurrentHero.HeroInventory.GetEquipedItems(Common.Types.SlotType.Scroll );
            foreach (var item in items)
            {
                if (item.baseItemID == scrollId)
                {
                    return !TutorialScroll.IsTutorialPassed(tutorial) && Hero.Unit.level >= minLevel;
                }
            }
        }
        
        // Reached when the required scroll is not equipped.
        return false;
    }


    public void ShowRaidTutorial()
    {
        UIManager.ShowTutorial("Tutorial:" + raidTutorialTitle, "Tutorial:" + raidTutorialText, raidTutorialImage, null );

        // Marked passed right after display, so it will not show again. The progress is then
        // pushed to the server.
        TutorialScroll.MarkTutorialPassed(tutorial);
        AccountState.Progress.SynchronizeWithServer();
    }


    public enum ManagerType
    {
        Castle,
        Dragon,
        DarkKnight
    }
}
