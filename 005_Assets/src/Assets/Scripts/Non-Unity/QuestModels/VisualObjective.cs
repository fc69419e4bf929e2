/*
 * Icon data for showing a quest objective: an atlas, sprite names and texts.
 */
namespace Epic.Data.Common.QuestModel
{
    public class VisualObjective
    {
        public UIAtlas atlas;
        public string[] spriteNames;
        public string[] spriteText;
    }
}
