using System.Collections.Generic;
using Common.Types;
using UnityEngine;

/// <summary>
///     Holds the details (title, enemies, level) of every mission of the map, so that quests can name and route to them.
/// </summary>
public class MissionDetailsContainer : MonoBehaviour
{
    public static MissionDetailsContainer Instance { get; private set; }

    public List<MissionDetails> missions = new List<MissionDetails>();

    public static IEnumerable<MissionDetails> Missions
    {
        get { return Instance != null ? Instance.missions : new List<MissionDetails>(); }
    }

    public static MissionDetails Get(LevelProgressType level)
    {
        foreach (MissionDetails details in Missions)
        {
            if (details.levelNumber == (int) level)
            {
                return details;
            }
        }
        return new MissionDetails { levelNumber = (int) level };
    }

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
