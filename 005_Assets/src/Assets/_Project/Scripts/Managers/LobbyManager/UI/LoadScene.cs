/*
 * Clicking gives the game manager tied to the chosen scene a fresh GUID room id, then loads the
 * scene through SceneLoader and calls TimeScaleManager.Pause with false. Scenes not named in the
 * checks load without setting any room id.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

    public string sceneName;

    void OnClick()
    {
        // sceneName must be set, since Equals is called on it.
        if (sceneName.Equals("SyncArena"))
        {
            DragonArenaGameManager.dragonRoomId = System.Guid.NewGuid().ToString();
        }
        if (sceneName.Equals("BrokenCastle"))
        {
            NazgulArenaGameManager.nazgulRoomId = System.Guid.NewGuid().ToString();
        }
        // All four BossRaid scenes share the single BossRaidGameManager.roomId.
        if (sceneName.Equals("BossRaid.Forest") ||
            sceneName.Equals("BossRaid.Desert") ||
            sceneName.Equals("BossRaid.Swamp") ||
            sceneName.Equals("BossRaid.Winter"))
        {
            BossRaidGameManager.roomId = System.Guid.NewGuid().ToString();
        }

        SceneLoader.LoadScene(sceneName, true);
        TimeScaleManager.Pause(false);
    }

}
