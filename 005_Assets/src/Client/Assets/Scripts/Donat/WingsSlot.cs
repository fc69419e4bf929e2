/*
 * Drives one row of the wings shop. It shows an item's name, icon, stats text, price and level
 * lock. It turns the single action button into Buy, Equip or Unequip, depending on the mode the
 * shop passes to SetItem. Clicks go back to the owning WingsShop, except Buy. Buy asks for
 * confirmation and sends a buy request; on success it adds the item to the inventory and equips it
 * through the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common.Operations.RequestAndResponse;
using Obravel.Operations.CustomOperations.Disconnecting;
using Obravel.Logger;
using Newtonsoft.Json;
using System;
using Mono.Rocks;
using Obravel.Common;
using Obravel.Common.Data.ItemStatistic;
using Common;

public class WingsSlot : MonoBehaviour
{
    public UISprite icon;
    public GameObject previewLabel;
    public UISprite background;
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public EmoticonsLabel priceLabel;
    public UIButton buyButton;
    public UILabel buyLabelActive;
    public UILabel buyLabelInactive;
    public UISprite buyButtonSprite;
    public GameObject reqiredLevelBlock;
    public UILabel requiredLevelLabel;

    /// <summary>
    /// Holds the catalog template in Buy mode and the inventory instance otherwise. After a
    /// purchase it is replaced by the bought instance.
    /// </summary>
    [HideInInspector]
    public InvGameItem gameItem;

    public enum Mode
    {
        Buy,
        Equip,
        Unequip,
    }

    /// <summary>
    /// Both are set by SetItem, which must run before any click handler uses them.
    /// </summary>
    Mode mode;
    WingsShop shop;

    public void SetItem(InvGameItem item, Mode mode, WingsShop shop)
    {
        this.mode = mode;
        this.shop = shop;
        gameItem = item;

        titleLabel.text = item.name;
        item.SetItemLabelColorByQualityType(titleLabel);
        icon.atlas = item.baseItem.iconAtlas;
        icon.spriteName = item.baseItem.iconName;

        // The check is strictly greater, so a level-10 hero can use a level-10 wing, but a level-9
        // hero is locked out of it.
        bool isLocked = item.baseItem.MinHeroLevel > AccountState.CurrentHeroLevel;

        // The level label is optional. The block's active state, which SetPreviewMode reads, is
        // only updated when the label exists.
        if (requiredLevelLabel != null)
        {
            requiredLevelLabel.text = String.Format(Language.Get("Screens:ItemShop.List.Item.RequiredLevel"), item.baseItem.MinHeroLevel);
            requiredLevelLabel.gameObject.SetActive(isLocked);
            reqiredLevelBlock.SetActive(isLocked);
        }

        buyButton.isEnabled = !isLocked;
        buyLabelActive.gameObject.SetActive(!isLocked);
        buyLabelInactive.gameObject.SetActive(isLocked);

        // The first stat amount is turned into a jump distance. For example, one stat of amount 2
        // fills {0} with 50. Two or more stats also fill {1} and {2} with raw amounts, up to three
        // stats in all.
        var wing = item.CalculateStats(null);

        if (wing.Count <= 1)
            descriptionLabel.text = String.Format(item.description,
                GetJumpDistance((int)wing[0].amount));
        else if (wing.Count <= 2)
            descriptionLabel.text = String.Format(item.description,
            GetJumpDistance((int)wing[0].amount),
             wing[1].amount);
        else
            descriptionLabel.text = String.Format(item.description,
            GetJumpDistance((int)wing[0].amount),
            wing[1].amount,
            wing[2].amount);

        if (mode == Mode.Buy)
        {
            // Builds the crystals part, then the gold part, joined by two spaces when both are
            // set. Crystals 5 and Gold 100 give "€ 5  $ 100", and Gold 100 alone gives "$ 100".
            var price = string.Empty;
            if (item.baseItem.Crystals > 0)
                price += "€ " + item.baseItem.Crystals;

            if (item.baseItem.Gold > 0)
                price += (price.Length > 0 ? "  " : string.Empty) + "$ " + item.baseItem.Gold;
            priceLabel.text = price;
        }
        else
            priceLabel.gameObject.SetActive(false);

        string buttonSprite = string.Empty;
        string buttonText = string.Empty;

        // The mode picks the button sprite, the localization key suffix and whether the slot
        // starts highlighted. Only Unequip, the worn pair, is highlighted.
        switch (mode)
        {
            case Mode.Buy:
                buttonSprite = "blue_btn";
                buttonText = "Buy";
                SetPreviewMode(false);
                break;
            case Mode.Equip:
                buttonSprite = "orange_btn";
                buttonText = "Equip";
                SetPreviewMode(false);
                break;
            case Mode.Unequip:
                buttonSprite = "orange_btn";
                buttonText = "Unequip";
                SetPreviewMode(true);
                break;
        }

        // A locked item gets the inactive sprite and no button text, since its active label is
        // hidden.
        if (buyButton.isEnabled)
        {
            buyButtonSprite.spriteName = buttonSprite;
            buyButtonSprite.MakePixelPerfect();
            buyLabelActive.text = Language.Get("Screens:WingsShop.List.Item." + buttonText);
        }
        else
        {
            buyButtonSprite.spriteName = "buy_btn_nact";
            buyButtonSprite.MakePixelPerfect();
        }
    }

    public void SetPreviewMode(bool isPreview)
    {
        // A locked slot never shows the preview highlight, because its required-level block is
        // active.
        bool previewMode = isPreview && !reqiredLevelBlock.activeSelf;

        previewLabel.SetActive(previewMode);
        if (previewMode)
            background.color = new Color(0.985f, 0.740f, 0.28f);
        else
            background.color = new Color(1, 1, 1);
    }

    public void OnPreview()
    {
        shop.Preview(this);
    }

    public void OnActionClick()
    {
        // Buying only goes ahead when AlertManager.CheckPrice accepts the price. The
        // confirmation's second button has no action and just cancels.
        if (mode == Mode.Buy)
        {
            if (AlertManager.CheckPrice(gameItem.baseItem.BuyPrice, null))
                AlertManager.ShowAlert(Language.Get("Screens:Shop.BuyConfirm.Title"),
                    Language.GetFormatted("Screens:Shop.BuyConfirm.Text", gameItem.name, gameItem.baseItem.BuyPrice.ToPriceStr()),
                    new DelegateButton.ButtonAction[] { new DelegateButton.ButtonAction(Confirm), null },
                    new string[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") },
                    OnClickSound.SoundType.Click);
        }
        else if (mode == Mode.Equip)
        {
            shop.Equip(this);
        }
        else
        {
            shop.Unequip();
        }
    }

    void Confirm()
    {
        // Shows a loading alert while the request is in flight. Both response handlers hide it
        // first.
        AlertManager.ShowLoadingAlert(null, 30);
        Operations.BuyItemOp.SendRequest(new OperationResponseHandler<BuyItemResponse>(OnBuyItemHandler),
            new BuyItemRequest(gameItem.baseItemID),
            new FailCallback(OnBuyItemFail));
    }

    void OnBuyItemFail(short returnCode)
    {
        AlertManager.HideAlert();
        Log.i("Buy item response code: " + returnCode + "  ");
        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Wings item not bought: {0}.", returnCode);
        AlertManager.ShowAlertLang("Screens:WingsShop.BuyFailed");
    }

    void OnBuyItemHandler(BuyItemResponse response)
    {
        AlertManager.HideAlert();
        Log.i("Buy item response " + response.ToString());
        // Only the first returned item is read.
        ItemResponseData itemData = ItemResponseData.Deserialize(response.Items[0]);
        if (itemData != null)
        {
            // Swapping in the owned instance means the Equip below and any later clicks work on
            // the inventory copy rather than the catalog template.
            this.gameItem = new InvGameItem(itemData);
            AccountState.CurrentHero.HeroInventory.AddItem(this.gameItem);
            AchievementMngr.CheckItemQuality();
            Statistics.AddShopEvent(this.gameItem.baseItem, this.gameItem.baseItem.BuyPrice);
            // Equip puts this slot into Unequip mode, so the row no longer offers Buy.
            shop.Equip(this);
            AlertManager.ShowAlert(Language.Get("Screens:WingsShop.List.Item.BuySuccess.Title"),
                                       Language.GetFormatted("Screens:Shop.BuySuccess.Text", "[fbbc47]" + this.gameItem.name + "[-]"));
        }
        else
        {
            // On a null item the slot stays in Buy mode and nothing is added to the inventory.
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Received wings item is null:.");
        }
    }

    /// <summary>
    /// Maps a wing's jump stat level to a distance. Levels 1, 2 and 3 give 25, 50 and 100, and any
    /// other value gives -1.
    /// </summary>
    private int GetJumpDistance(int wingJumpAmount)
    {
        switch (wingJumpAmount)
        {
            case 1: return 25;
            case 2: return 50;
            case 3: return 100;
            default: return -1;
        }
    }
}
