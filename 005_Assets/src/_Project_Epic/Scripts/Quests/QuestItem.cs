/*
 * Plain quest data holder with no behaviour; other code fills in and reads its display, timing and
 * status fields.
 */
using Common.Types;

public class QuestItem
{
    public readonly long id;
    public UIAtlas descriptionAtlas;
    public string[] spriteNames;
    public string[] spriteText;
    public int time;
    public bool completed;
    public bool accepted;
    public QuestType type;
    public NpcType npcType;
    public int rewardLevel;

    protected string[] parsed;
    protected int textId = 0;
}
