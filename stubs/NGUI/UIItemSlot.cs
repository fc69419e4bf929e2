// Stand-in for NGUI 2.x (Tasharen) example class UIItemSlot (Examples/Inventory) in the game's modified form:
// a slot showing the observed InvGameItem (icon, name, craft level); a click hands the item to Replace.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;
    public UILabel nameLbl;

    protected abstract InvGameItem ObservedItem { get; }

    public abstract InvGameItem Replace(InvGameItem item);

    protected virtual bool CanShowCraftLevel() { return true; }

    public virtual void UpdateItem()
    {
        InvGameItem item = ObservedItem;
        InvBaseItem baseItem = item != null ? item.baseItem : null;
        if (icon != null)
        {
            icon.enabled = baseItem != null;
            if (baseItem != null) { icon.atlas = baseItem.iconAtlas; icon.spriteName = baseItem.iconName; }
        }
        if (nameLbl != null)
        {
            nameLbl.text = item != null ? item.name : "";
            if (baseItem != null) item.SetItemLabelColorByQualityType(nameLbl);
        }
        if (label != null)
            label.text = item != null && item.Craftable && item.CraftLevel > 0 && CanShowCraftLevel() ? "+" + item.CraftLevel : "";
    }

    // The example picks the item up; here (no dragging) a click offers the slot's item to Replace.
    public virtual void OnClick()
    {
        if (ObservedItem != null) Replace(ObservedItem);
    }
}
