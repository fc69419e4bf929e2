using UnityEngine;
using Obravel.Logger;

// Loads scenes and keeps the loading screen up until the new scene says it is ready
public static class SceneLoader
{
    public static ISceneLoaderView View { get; set; }

    public static bool IsSceneLoading { get; private set; }

    public static void LoadScene(string sceneName, bool showLoader = false)
    {
        Log.i("SceneLoader: load {0}", sceneName);
        IsSceneLoading = true;
        // the level flags of the scene to come (the dungeons and the tower)
        AccountState.isDungeon = sceneName == SpecialLocations.SCENE_DUNGEON_DESERT || sceneName == SpecialLocations.SCENE_DUNGEON_SWAMP;
        AccountState.isInfinityTower = sceneName == SpecialLocations.SCENE_TOWER;
        AccountState.isHome = sceneName == SpecialLocations.SCENE_HOME;
        // (the castle and the raids)
        AccountState.isCastle = sceneName == SpecialLocations.SCENE_CASTLE;
        AccountState.isRaid = SpecialLocations.IsRaid(sceneName);
        AccountState.isBossArena = sceneName.StartsWith("BossRaid.");
        AccountState.isDragonArena = sceneName == SpecialLocations.SCENE_DRAGON;
        AccountState.isNazgulArena = sceneName == SpecialLocations.SCENE_NAZGUL;
        AccountState.isDarkTower = sceneName == SpecialLocations.SCENE_DARK_TOWER_RAID;
        // (a mission of the world map is the single-player fight, and so is the first-run tutorial, offline)
        AccountState.isTutorial = sceneName == "Tutorial";
        AccountState.isSinglePlayer = AccountState.isTutorial;
        for (Common.Types.LevelProgressType t = Common.Types.LevelProgressType.Forest1; t < Common.Types.LevelProgressType.InFuture; t++)
            AccountState.isSinglePlayer |= SpecialLocations.LevelNameByProgressType(t) == sceneName;
        if (showLoader)
            Show();
        Application.LoadLevel(sceneName);
    }

    public static void Show()
    {
        if (View != null)
            View.Show();
    }

    // the new scene's manager holds the loading screen until it is initialized
    public static void WaitForSceneLoading()
    {
        IsSceneLoading = true;
    }

    public static void HideIfLoadingComplete()
    {
        IsSceneLoading = false;
        if (View != null)
            View.Hide();
    }
}
