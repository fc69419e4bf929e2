using Common.Types;
using Obravel.Logger;
using UnityEngine;

/// <summary>
/// A flag on the world map. A tap opens the popup of its place (a mission, a city or a dungeon);
/// the popup's start button comes back through ContinueLoadScene, which loads the flag's scene.
/// </summary>
public class LevelFlag : MonoBehaviour
{
    public string sceneName;
    public MissionDetails missionDetails;
    /// <summary>The map's drag script, kept still while a popup is open.</summary>
    public MonoBehaviour dragScript;
    public FlagLabel flagLabel;

    private void Awake()
    {
        if (dragScript == null)
        {
            dragScript = (MonoBehaviour)FindObjectOfType(typeof(FollowFinger));
        }
        if (flagLabel == null)
        {
            flagLabel = GetComponentInChildren<FlagLabel>();
        }
    }

    private void Start()
    {
        if (flagLabel == null)
        {
            return;
        }
        if (missionDetails != null)
        {
            int finished = (short)AccountState.UserInfo.FinishedLevel;
            flagLabel.SetLabel(missionDetails.Title, missionDetails.levelNumber <= finished, missionDetails.levelNumber == finished + 1, HeroType.Any);
        }
        else
        {
            SpecialLocations.Config config = SpecialLocations.ConfigForScene(sceneName);
            flagLabel.SetLabel(config != null ? MissionDetails.GetTitle(config.StringId) : sceneName, false, false, HeroType.Any);
        }
    }

    /// <summary>Whether the player may go there: a mission opens when the one before it is finished, a place at its hero level.</summary>
    public bool IsOpen
    {
        get
        {
            if (missionDetails != null)
            {
                return missionDetails.levelNumber <= (short)AccountState.UserInfo.FinishedLevel + 1;
            }
            SpecialLocations.Config config = SpecialLocations.ConfigForScene(sceneName);
            return config == null || config.EnableOnLevelOpen || AccountState.CurrentHeroLevel >= config.RequiredLevel;
        }
    }

    private void OnClick()
    {
        LoadScene();
    }

    /// <summary>Opens the details popup of this flag's place.</summary>
    public void LoadScene()
    {
        if (!IsOpen)
        {
            Log.i("LevelFlag {0}: not open yet", sceneName);
            return;
        }

        Popups popup = Popups.MissionDetails;
        if (missionDetails == null)
        {
            SpecialLocations.Config config = SpecialLocations.ConfigForScene(sceneName);
            bool dungeon = config != null && (config.Type == LevelProgressType.DungeonDesert || config.Type == LevelProgressType.DungeonSwamp);
            popup = dungeon ? Popups.MissionDetailsDungeon : Popups.MissionDetailsCity;
        }

        GameObject popupObject = PopUpController.OpenPopUp(popup, false, "GUI", true);
        if (popupObject == null)
        {
            Log.w("LevelFlag {0}: popup {1} did not open", sceneName, popup);
            return;
        }
        BaseMissionDetails details = popupObject.GetComponent<BaseMissionDetails>();
        if (details != null)
        {
            details.Init(this);
        }
    }

    /// <summary>Loads the flag's scene (the popup's start button).</summary>
    public void ContinueLoadScene()
    {
        TimeScaleManager.Pause(false);
        if (dragScript != null)
        {
            dragScript.enabled = false;
        }
        SceneLoader.LoadScene(sceneName, true);
    }
}
