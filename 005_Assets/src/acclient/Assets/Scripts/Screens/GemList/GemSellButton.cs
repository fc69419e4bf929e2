/*
 * Hands SellButton the inventory item of the linked gem row.
 */
using static CustomNetwork;

public class GemSellButton : SellButton
{
    public GemListItem gemListItem;

    protected override InvGameItem Item
    {
        get
        {
            return gemListItem.GameItem;
        }
    }
}
