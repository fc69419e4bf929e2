/*
 * Inventory UI behaviours. A sell button, or its RefuseButton variant that holds its own item,
 * blocks equipped items, logs statistics and sells only after an OK/Cancel confirmation. The
 * inventory screen ticks a filter tab passed on open and warns when more than 50 pocket items are
 * held. A small popup closes itself and then runs an optional callback.
 */
using Common.Types;
using UnityEngine;
using Language = Common.Language;

/// <summary>
/// Sells an item assigned directly instead of the one held by a slot.
/// </summary>
public class RefuseButton : SellButton
{
    public InvGameItem item;
    protected override InvGameItem Item
    {
        get
        {
            return item;
        }
    }
}
public class SellButton : MonoBehaviour
{
    public UIInventorySlot slot;
    protected virtual InvGameItem Item
    {
        get    {            return slot.SlotItem;        }
    }
    void OnClick()
    {
        if (Item.Equiped)
        {
            AlertManager.ShowAlertLang("Screens:Alert.Inventory.Sell");
            return;
        }

        Funds price = Item.SellPrice;
        // Both statistics events are recorded as soon as the dialog is shown, whether or not the
        // player then confirms.
        Statistics.AddFundsReceiveEvent(RewardSource.Sell, Item.baseItemID, price);
        Statistics.AddFlurryFundsEvent( "FundsReceive", price, "RewardSource", RewardSource.Sell, "ItemId", Item.baseItemID );


        AlertManager.ShowAlertOkCancel(
            Language.Get("Screens:Alert.Inventory.SellConfirm.Title"),
            Language.GetFormatted("Screens:Alert.Inventory.Sell.SellFormat", Item.name, price.ToPriceStr()),
            SellItem
        );
    }

    private void SellItem()
    {
        // Reads Item again at confirm time, so a SellButton sells whatever its slot holds when OK
        // is pressed.
        AccountState.CurrentHero.HeroInventory.SellItem(Item);
        EffectsManager.instance.PlaySFX("CoinsSFX");
    }
}

public class UIInventoryScreen : UIScreen
{

    public UICheckbox[] checkboxes;
    public override void CloseScreen()
    {
        if (UIInventory.Instance != null && UIInventory.Instance.needsUpdate)
            UIInventory.Instance.UpdateCurrentHero();

        base.CloseScreen();
    }
    public override void Open(object[] param)
    {
        if (param != null && param.Length > 0)
        {
            // Slot values map to tabs from 1 upward: value 1 ticks checkboxes[0].
            SlotType tab = (SlotType)((int)param[0]);
            CheckboxesEnable(tab);
            // The tab is ticked now and again after the frame end and the next fixed update.
            StartCoroutine(DoFilter(tab));
        }
        if (Inventory.PocketItemsCount > 50)
        {
            FullInventory fullpopup= PopUpController.OpenPopUp(Popups.InventoryFull, false, "Alert", false).GetComponent<FullInventory>();
            // The label shows the limit and the excess; for example, 57 items shows 50 and 7.
            fullpopup.itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", 50, Inventory.PocketItemsCount - 50);
        }
        
    }
    System.Collections.IEnumerator DoFilter(SlotType slot)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();
        CheckboxesEnable(slot);
    }
    private void CheckboxesEnable(SlotType slot)
    {
        checkboxes[(int)slot - 1].isChecked = true;
    }

}

public class MigratePopup : MonoBehaviour
{
    public System.Action onEvent;
    public void OnClick()
    {
        // The popup is closed before the optional callback runs.
        PopUpController.ClosePopUp(false);
        if(onEvent != null) onEvent();
    }
}
