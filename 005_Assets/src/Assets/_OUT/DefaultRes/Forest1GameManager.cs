/*
 * Tutorial mission manager: init adds a dialog block under the hero and shows abilities only if
 * the tutorial flag is set; ending the mission sets the flag, syncs it to the server and logs an
 * analytics event.
 */
using UnityEngine;

public class Forest1GameManager : BaseGameManager {

    protected override void Init()
    {
        base.Init();
	
		NGUITools.AddChild(Hero.Unit.gameObject, Resources.Load("DialogBlock") as GameObject);

        UIManager.TheMainUI.abilitiesBlock.SetActive(AccountState.Progress.ForestTutorial);
    }

    protected override void EndMission(Vector3? teleportPosition)
    {
        base.EndMission(teleportPosition);

        AccountState.Progress.ForestTutorial = true;
        AccountState.Progress.SynchronizeWithServer();
		
		Statistics.AddFlurryEvent("ForestTutorial.Step.Finish");
    }
}
