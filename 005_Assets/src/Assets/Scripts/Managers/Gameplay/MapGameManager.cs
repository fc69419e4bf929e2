/*
 * Sets up the map scene: logs the scene, initializes purchases and hides the loader, then clears
 * the mission-ended flag and finishes server sync on Start.
 */
using UnityEngine;
using Obravel.Logger;

public class MapGameManager : BaseGameManager
{
    protected override void Init()
    {
        Log.i("Init is called at scene: {0}.", Application.loadedLevelName);
        PurchasesTool.Initialize();

        SceneLoader.HideIfLoadingComplete();
    }

	protected override void Start () 
    {
        LevelProgress.IsMisionEnded = false;
        FinishSyncServer();
    }
}
