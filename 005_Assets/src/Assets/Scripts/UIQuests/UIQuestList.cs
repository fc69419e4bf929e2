/*
 * Rebuilds the quest grid: old children are cleared, one UIQuestBlock is added per quest, then the
 * grid is repositioned and the scroll reset, so an empty list leaves an empty grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;

public class UIQuestList : MonoBehaviour 
{
	public GameObject questBlockPrefab;
	public UIDraggablePanel dragPanel;
	public UIGrid grid;

	public void Set(List<BaseQuest> quests, NPCScreenUI npcScreen)
	{
		AnimationHelper.ClearChildren(grid.transform);
		
        foreach (var item in quests)
        {
            var obj = UIManager.AddUIObjectScaled(questBlockPrefab, grid.gameObject);
            UIQuestBlock block = obj.GetComponent<UIQuestBlock>();
            block.SetItem(item, npcScreen);
        }
		
		grid.Reposition();
		dragPanel.ResetPosition();
	}
}
