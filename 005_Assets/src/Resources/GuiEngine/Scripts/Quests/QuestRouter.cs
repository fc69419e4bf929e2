/*
 * Tracks a single routed quest and points the path arrow toward where that quest leads. The routed
 * quest is stored as a static id, where -1 means none. Reading RoutedQuest looks the id up again
 * in AccountState each time. Setting it notifies changeQuestCallBack. Once the hero exists, the
 * route is shown. Update then re-evaluates it every frame so the arrow follows changes in
 * location. ShowRoute points at the quest's NPC when the player is already in that NPC's home or
 * castle location. Otherwise it points at the teleport.
 */
using UnityEngine;
using Common.Types;
using Epic.Data.Common.QuestModel;
using Obravel.Logger;
using Log = Obravel.Logger.Log;

public class QuestRouter : MonoBehaviour
{
	
	private static QuestRouter instance;
	public static QuestRouter Instance {
		get {
			return instance;
		}
	}
	
    public GameObject teleport, dragonRaid, nazgulRaid;

    public static QuestCallback changeQuestCallBack;

    protected static long questId = -1;
	public static BaseQuest RoutedQuest {
		get {
			BaseQuest routed = null;
			// If the quest is gone from the account, the id is reset to -1 without firing
			// changeQuestCallBack.
			if (questId != -1)
			{
				routed = AccountState.FindQuestById<BaseQuest>(questId);
				if (routed == null)
                {
					questId = -1;
                }
			}
			return  routed;
		}
		private set {
			questId = value == null ? -1 : value.Id;
			if (changeQuestCallBack != null) {
				changeQuestCallBack(value);
			}
		}
	}

	public static bool IsRouted(BaseQuest quest)
	{
		// Compares against the stored id after RoutedQuest has confirmed the quest still exists.
		return RoutedQuest != null && quest.Id == questId;
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start() {
		// If the hero already exists, the saved route is shown right away; otherwise the script
		// waits for the initialization event.
		if (Hero.instance != null){
			OnHeroInitialized(null);
		} else {
			InfoGameManager.onHeroInitialized += OnHeroInitialized;       
		}
	}

	void OnHeroInitialized(BaseUnit heroUnit) {
		if (RoutedQuest != null) {
			ShowRoute(RoutedQuest);
		}
	}

	void ShowPathToObject(GameObject go) {
        PathShower.Target = go.transform;
        PathShower.ShowArrow();
    }

    public void ShowPathToTeleport() {
        ShowPathToObject(teleport);
    }

    public void ShowPathToNPC(NpcType npcType) {
        foreach (NPC npc in InfoGameManager.current.npcList) {
            // Only the first NPC in the list with a matching type is used.
            if (npc != null && npc.npcType == npcType) {
                if (npc.gameObject != null)
				{
                	ShowPathToObject(npc.gameObject);
				}
                return;
            }
        }
		// If no NPC matches, the arrow target is cleared.
		PathShower.Target = null;
       return;
    }
	
	public void RouteQuest(BaseQuest quest) {
		Log.i("Route quest = {0}, type = {1}, destination {2}.", quest, quest.Type, quest.Destination);
		RoutedQuest = quest;
		ShowRoute(quest);
	}

	protected void ShowRoute(BaseQuest quest)
	{
		bool showTeleport = true;
		RoutingDestination location = quest.Destination;
		if (location.npc != NpcType.None) {
			// Here && binds tighter than ||. Example: at home with a Castle destination both parts
			// are false, so the teleport is shown.
			if(AccountState.isHome && location.location == LevelProgressType.Home || AccountState.isCastle && location.location == LevelProgressType.Castle)
			{
				showTeleport = false;
				ShowPathToNPC(location.npc);
			}
		}
		if (showTeleport)
		{
			ShowPathToTeleport();
		}
	}

	public void HideRoute(BaseQuest quest = null) {
		// With no argument the route is always cleared. With a quest it is cleared only when that
		// quest is the routed one.
		if (quest == null || IsRouted(quest))
		{
			RoutedQuest = null;
			PathShower.Target = null;
		}
	}
	
	void OnDestroy() {
        InfoGameManager.onHeroInitialized -= OnHeroInitialized;
    }

	void Update() {
        if (RoutedQuest != null) {
			ShowRoute(RoutedQuest);
		}
    }
}
