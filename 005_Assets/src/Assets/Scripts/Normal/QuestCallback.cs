/*
 * Callback signature receiving a BaseQuest from the quest model namespace.
 */
using Epic.Data.Common.QuestModel;

public delegate void QuestCallback(BaseQuest baseQuest);
