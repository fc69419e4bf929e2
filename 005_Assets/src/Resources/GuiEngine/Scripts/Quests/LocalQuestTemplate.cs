/*
 * Describes one local quest: which quest it is, its type, its NPC, which hero may take it, a level
 * range and extra data. A nullable maximum level falls back to the global hero level cap.
 */
using Common.Types;

public class LocalQuestTemplate
{
    public LocalQuests id;
    public QuestType type;
    public NpcType npc;
    public HeroType hero;

    public int requiredLevel;
    public int maxLevel;

	/// <summary>
	/// Uses HeroType.Any and passes its last argument on as requiredLevel. maxLevel is left null,
	/// so it resolves to the hero level cap.
	/// </summary>
	public LocalQuestTemplate(LocalQuests id, QuestType type, NpcType npc, int maxCharLevel) : this(id,type,npc, HeroType.Any, maxCharLevel)
	{
		
	}
    public object[] data = new object[0];

    public LocalQuestTemplate(LocalQuests id, QuestType type, NpcType npc, HeroType hero, int requiredLevel, int? maxLevel = null, params object[] data) {
        this.id = id;
        this.type = type;
        this.npc = npc;
        this.hero = hero;
        this.requiredLevel = requiredLevel;
        this.data = data;
		// If maxLevel is null, the level cap from ExpHelper is used instead.
		this.maxLevel = maxLevel.HasValue ? (int)maxLevel : Common.Helpers.ExpHelper.StorageItem.MaxHeroLevel;
    }

    public override string ToString() {
        // maxLevel and data are left out of this text.
        return string.Format("Id={0}, type={1}, npc={2}, hero={3}, level={4}", id, type, npc, hero, requiredLevel);
    }
}
