/*
 * Describes a free gift shown to the player: its items, quest id and push type, plus either a text
 * id or a title and description.
 */
using System.Collections.Generic;
using Common.Types;
using Common;

public class FreeGiftData
{
    public List<InvGameItem> gameItems;
    public long freeGiftQuestId;
    public PushNotificationType pushType;
    public int textId;
    public string description;
    private string title;
    public FreeGiftData(List<InvGameItem> gItems, long giftQuestId,
        PushNotificationType pushType, int textId)
    {
        gameItems = gItems;
        freeGiftQuestId = giftQuestId;
        this.pushType = pushType;
        this.textId = textId;
    }
    public FreeGiftData(List<InvGameItem> gItems, long giftQuestId, string title, string description)
    {
        gameItems = gItems;
        freeGiftQuestId = giftQuestId;
        pushType = PushNotificationType.FreeGift;
        // если description начинается с 'Название | Описание', тогда title устанавливается из description, а исходный title игнорируется
        int idx = description.IndexOf('|');
        if (idx > 0)
        {
            this.title = description.Substring(0, idx);
            this.description = description.Substring(idx + 1);
        }
        else
        {
            this.title = title;
            this.description = description;
        }
    }
    public string Title
    {
        get
        {
            // Gifts built with the text-id constructor have no description, so their Title is
            // null. Otherwise a missing title falls back to the localized default.
            if (description == null)
                return null;

            return title ?? Language.Get("Screens:Gift.Free");
        }
    }
}
