/*
 * Drives one shop row for a ShopItem. The row shows its labels, enables the coin, diamond and ad
 * buttons and colours them. A purchase can be paid with coins, one diamond or a rewarded ad.
 * Purchase charges the player, and on success, directly or through the Unity Ads callback,
 * DidPurchase raises the item level and applies side effects to cooldown buttons and stock counts.
 * DidPurchase then saves the game, refreshes this row with UpdateLabels and asks the start menu's
 * shop to refresh. Everything it reads and writes lives on AppModel.Instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ShopButtonClass : MonoBehaviour {

    public enum PurchaseType { Coins, Diamonds, Ads }

    public UILabel titleLabel;
    public UILabel priceLabel;
    public UILabel levelLabel;
    public UILabel currentValue;
    public UILabel nextValue;
    public UILabel nextArrow;

    public UILabel price2Label;

    public UISprite frameSprite;
    public UISprite iconSprite;

    private ShopItem _shopItem;
    public ShopItem shopItem {
        get { return _shopItem; }
        // UpdateLabels returns at once for null, so assigning null only hides the row and leaves
        // the old texts in place.
        set {
            _shopItem = value;
            UpdateLabels();
            gameObject.SetActive(value != null);
        }
    }

    /// <summary>
    /// DidPurchase and UpdateLabels read boostType and tweakType from shopItem, not from these
    /// fields.
    /// </summary>
    public AppModel.BoostType boostType;
    public AppModel.TweakType tweakType;

    /// <summary>
    /// These may be left unassigned; every use below tests them through Unity's object-to-bool
    /// conversion first.
    /// </summary>
    public CoolDownClass iceBallCoolDownButtonClass;
    public CoolDownClass deathCoolDownButtonClass;
    public PlayerControllerClass playerControllerClass;

    public UILabel pauseCoinLabel;
    public UILabel pauseDiamondLabel;

    /// <summary>
    /// Copied into shopClass.vungleButtonId before a Vungle ad is played.
    /// </summary>
    public int id;
    public GameObject PurchasePanel;

    public ParticleSystem upgradeEffect;


    public UIButton coinButton;
    public UISprite coinSprite;
    public UISprite coinButtonFrame;

    public UIButton diamondButton;
    public UISprite diamondSprite;
    public UISprite diamondButtonFrame;

    public UIButton adButton;
    public UISprite adSprite;
    public UISprite adButtonFrame;
    public UILabel adLabel;


    // purchase specific items
    public void PurchaseWithCoins() {
        Purchase(PurchaseType.Coins);
    }

    public void PurchaseWithDiamonds() {
        Purchase(PurchaseType.Diamonds);
    }

    public void PurchaseWithAds() {
        Purchase(PurchaseType.Ads);
    }

    public void Purchase(PurchaseType purchaseType){
        // A row without an item cannot buy anything.
        if(shopItem == null){
            return;
        }

        AppModel.Instance.DebugLog("purchase button clicked with purchase type " + purchaseType);
        bool didPurchase = false;
        switch (purchaseType) {
            case PurchaseType.Coins:
                    // The price is for level + enableInRound, the same level UpdateLabels shows,
                    // and the cast drops any fraction, e.g. 149.7 becomes 149.
                    int currentPrice = (int)shopItem.CalcUpgradePriceForLevel( shopItem.level + shopItem.enableInRound) ;
                    if (AppModel.Instance.coins >= currentPrice) {
                        AppModel.Instance.coins -= currentPrice;
                        didPurchase = true;
                    }
                    break;
            case PurchaseType.Diamonds:
                    if (AppModel.Instance.diamonds >= 1) {
                        AppModel.Instance.diamonds--;
                        didPurchase = true;
                        // This analytics event is sent only when the diamond was actually spent.
                        AppModel.Instance.analyticsManager.SendEvent("shop", "diamondused", shopItem.title, 1);
                    }
                    break;
            case PurchaseType.Ads:
                    bool didShowAd = false;
                    // Random.Range(0, 100) yields 0..99, so a vungleWeight of 40 picks Vungle for
                    // 60..99, a 40% chance.
                    bool preferVungle = Random.Range(0, 100) >= (100 - AppModel.Instance.vungleWeight);
                    if (!preferVungle) {
                        // If Unity Ads is unavailable, Vungle becomes the choice regardless of the
                        // roll.
                        if (!AppModel.Instance.unityads || !Advertisement.isReady()) {
                            preferVungle = true;
                        }
                    }

                    if (AppModel.Instance.gameManager.startMenu.shopClass.vungleActive && preferVungle) {

                        AppModel.Instance.gameManager.startMenu.shopClass.vungleButtonId = id;

                        if (VungleAndroid.isVideoAvailable ()) {
                            didShowAd = true;
                            if (SoundKit.instance.backgroundSound != null && SoundKit.instance.backgroundSound.audioSource != null) {
                                SoundKit.instance.backgroundSound.audioSource.Pause ();
                            }

                            VungleAndroid.playModalAd ();
                        }
                        AppModel.Instance.analyticsManager.SendEvent("shop", "watchedvideo", shopItem.title, 1);
                    }
                    // This is reached when Vungle was not chosen, is inactive, or had no video.
                    if (!didShowAd && AppModel.Instance.unityads && Advertisement.isReady()) {
                        didShowAd = true;

                        ShowOptions options = new ShowOptions();
                        options.pause = true;
                        // Only Finished rewards the player. SendMessage runs DidPurchase on this
                        // GameObject, which raises the level and saves as with a paid purchase.
                        options.resultCallback = result => {
                            Debug.Log("UNITY ADS played with result=" + result);
                            switch (result)
                            {
                                case ShowResult.Finished:
                                    SendMessage("DidPurchase");
                                    break;
                            }
                        };

                        Advertisement.Show(null, options);
                    }
                    break;
        }

        // Ad purchases never set this flag; their reward comes only from the callback above.
        if (didPurchase) {
            DidPurchase();
        }
    }
    public void DidPurchase() {
        //rewarded with shop item
        shopItem.IncreaseLevel();

        NGUITools.PlaySound(AppModel.Instance.soundModel.shopItemUpgrade, 0.5f);
			
		upgradeEffect.Play ();

        // Health and power upgrades flash their stat label and mark the power-boost explanation as
        // seen; coin upgrades do the same for the coin-boost explanation.
        if (shopItem.boostType == AppModel.BoostType.PlayerHealth) {
            AppModel.Instance.gameManager.startMenu.shopClass.healthLabelEffect.Play();
            AppModel.Instance.hasSeenPowerBoostExplanation = true;
        } else if (shopItem.boostType == AppModel.BoostType.PlayerPower) {
            AppModel.Instance.gameManager.startMenu.shopClass.strengthLabelEffect.Play();
            AppModel.Instance.hasSeenPowerBoostExplanation = true;
        } else if (shopItem.boostType == AppModel.BoostType.Coins) {
            AppModel.Instance.gameManager.startMenu.shopClass.coinsPerSecondLabelEffect.Play();
            AppModel.Instance.hasSeenCoinBoostExplanation = true;
        }

        // Faster upgrades tell the matching cooldown button its duration changed. Refill upgrades
        // below end the running cooldown instead.
        if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.Faster && iceBallCoolDownButtonClass) {
            iceBallCoolDownButtonClass.DurationHasChanged();
        }
        if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Faster && deathCoolDownButtonClass) {
            deathCoolDownButtonClass.DurationHasChanged();
        }

        if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Refill && deathCoolDownButtonClass) {
            deathCoolDownButtonClass.EndCoolDown();
        }

        if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.Refill && iceBallCoolDownButtonClass) {
            iceBallCoolDownButtonClass.EndCoolDown();
        }

        // More adds one charge, pushes the new stock to the cooldown button and ends its cooldown,
        // so the charge can be used at once.
        if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.More) {
            AppModel.Instance.deathStock += 1;
            if (deathCoolDownButtonClass) {

                deathCoolDownButtonClass.SetStock(AppModel.Instance.deathStock);
                deathCoolDownButtonClass.EndCoolDown();
            }
        }

        if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.More) {
            AppModel.Instance.iceBallStock += 1;
            if (iceBallCoolDownButtonClass) {
                iceBallCoolDownButtonClass.SetStock(AppModel.Instance.iceBallStock);
                iceBallCoolDownButtonClass.EndCoolDown();
            }
        }

        // The game is saved after every change above, and this row is refreshed before the
        // shop-wide update.
        AppModel.Instance.SaveGameState();
        this.UpdateLabels();
        AppModel.Instance.gameManager.startMenu.shopClass.UpdateShopInfo(false);
    }
    /// <summary>
    /// Fills the labels according to the item's boost and tweak type, decides whether the item can
    /// still be bought, then enables and colours the buttons to match.
    /// </summary>
    public void UpdateLabels() {

        if(shopItem == null){
            return;
        }

        titleLabel.text = shopItem.title;
        // This is the same price expression Purchase uses for coins, kept as a float here.
        float upgradePriceCoins = shopItem.CalcUpgradePriceForLevel(shopItem.level + shopItem.enableInRound);
        priceLabel.text = AppModel.Instance.CreateFormattedStringFrom(upgradePriceCoins);

        if (shopItem.boostType == AppModel.BoostType.TreasureFinds && shopItem.tweakType == AppModel.TweakType.Upgrade) {
            levelLabel.text = "Lvl " + shopItem.level;
            // The value is shown as 60 minus it, in seconds; a value of 15 displays as 45 before
            // formatting, followed by "s".
            currentValue.text = AppModel.Instance.CreateFormattedStringFrom(60 - shopItem.GetCurrentShopItemValue()) + "s";
            nextValue.text = AppModel.Instance.CreateFormattedStringFrom(60 - shopItem.CalcCurrentValueForLevel(shopItem.level + 1)) + "s";
            nextArrow.text = "=>";
        }
        else if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.Faster) {
            levelLabel.text = "Lvl " + shopItem.level;
            // The value is subtracted from the ice ball button's base cooldown duration and
            // printed with ToString, without CreateFormattedStringFrom.
            currentValue.text = (AppModel.Instance.gameManager.playerClass.playerSpecial1Button.GetComponent<CoolDownClass>().coolDownDuration - shopItem.GetCurrentShopItemValue()).ToString() + "s";
            nextValue.text = (AppModel.Instance.gameManager.playerClass.playerSpecial1Button.GetComponent<CoolDownClass>().coolDownDuration - shopItem.CalcCurrentValueForLevel(shopItem.level + 1)) + "s";
            nextArrow.text = "=>";
        }
        else if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Upgrade) { 
            levelLabel.text = "Lvl " + shopItem.level;
            // The value is shown as 69 plus it, in percent.
            currentValue.text = AppModel.Instance.CreateFormattedStringFrom(69 + shopItem.GetCurrentShopItemValue()) + "%";
            nextValue.text = AppModel.Instance.CreateFormattedStringFrom(69 + shopItem.CalcCurrentValueForLevel(shopItem.level + 1)) + "%";
            nextArrow.text = "=>";
        }
        else if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Faster) {
            levelLabel.text = "Lvl " + shopItem.level;
            currentValue.text = (AppModel.Instance.gameManager.playerClass.playerSpecial2Button.GetComponent<CoolDownClass>().coolDownDuration - shopItem.GetCurrentShopItemValue()).ToString() + "s";
            nextValue.text = (AppModel.Instance.gameManager.playerClass.playerSpecial2Button.GetComponent<CoolDownClass>().coolDownDuration - shopItem.CalcCurrentValueForLevel(shopItem.level + 1)) + "s";
            nextArrow.text = "=>";
        }
        else if (shopItem.tweakType == AppModel.TweakType.Refill) {
            levelLabel.text = string.Empty;
            currentValue.text = string.Empty;
            nextValue.text = string.Empty;
            nextArrow.text = string.Empty;
        }
        else if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.More) {
            // Stock rows show the current stock count and leave the next value blank.
            levelLabel.text = "Stock:";
            currentValue.text = AppModel.Instance.iceBallStock + "x";
            nextValue.text = string.Empty;
            nextArrow.text = string.Empty;
        }
        else if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.More) {
            levelLabel.text = "Stock:";
            currentValue.text = AppModel.Instance.deathStock + "x";
            nextValue.text = string.Empty;
            nextArrow.text = string.Empty;
        }
        else {
            levelLabel.text = "Lvl " + shopItem.level;
            currentValue.text = AppModel.Instance.CreateFormattedStringFrom(shopItem.GetCurrentShopItemValue());
            nextValue.text = AppModel.Instance.CreateFormattedStringFrom(shopItem.CalcCurrentValueForLevel(shopItem.level + 1));
            nextArrow.text = "=>";
        }

        // A single grey colour marks disabled buttons and frames.
        Color deactivatedColor = new Color(0.7f, 0.7f, 0.7f);

        // False blocks all three buttons.
        bool isPurchasable = true;

        // Equal, non-empty texts mean the next level adds nothing, so the item counts as maxed.
        // Refill rows are empty and More rows have an empty next value, so neither matches.
        if (currentValue.text == nextValue.text && currentValue.text != string.Empty) {
            currentValue.text = string.Empty;
            if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Upgrade) {
                // A maxed Death upgrade shows its final percentage with "(max)"; every other maxed
                // item shows ∞.
                nextValue.text = AppModel.Instance.CreateFormattedStringFrom(69 + shopItem.GetCurrentShopItemValue()) + "% (max)";
            } else {
                nextValue.text = "∞";
            }

            nextArrow.text = string.Empty;

            isPurchasable = false;
        }

        // Refill cannot be bought while the cooldown is not running, since charges are full; with no
        // cooldown button assigned there is none to run.
        if (shopItem.boostType == AppModel.BoostType.Death && shopItem.tweakType == AppModel.TweakType.Refill && (!deathCoolDownButtonClass || !deathCoolDownButtonClass.isCoolDownActive)) {
            currentValue.text = "Full";
            isPurchasable = false;
        }
        if (shopItem.boostType == AppModel.BoostType.IceBall && shopItem.tweakType == AppModel.TweakType.Refill && (!iceBallCoolDownButtonClass || !iceBallCoolDownButtonClass.isCoolDownActive)) {
            currentValue.text = "Full";
            isPurchasable = false;
        }


        // The coins are compared with the untruncated float price.
        coinButton.isEnabled = AppModel.Instance.coins >= upgradePriceCoins && isPurchasable;
        diamondButton.isEnabled = AppModel.Instance.diamonds > 0 && isPurchasable;
        // Besides being purchasable, the ad button needs Vungle configured and active in the shop,
        // or Unity Ads configured and ready. It is hidden entirely on Fire TV or when neither
        // network is configured.
        adButton.isEnabled = ((AppModel.Instance.vungle  && AppModel.Instance.gameManager.startMenu.shopClass.vungleActive ) ||
                (AppModel.Instance.unityads && Advertisement.isReady() )) && isPurchasable;

        adButton.gameObject.SetActive( (AppModel.Instance.vungle || AppModel.Instance.unityads) && !AppModel.Instance.gameManager.isFireTV());

        // The frame gets its category colour only if the item is purchasable and affordable with
        // coins or a diamond; whether an ad is available does not affect it.
        if (AppModel.Instance.coins >= upgradePriceCoins || AppModel.Instance.diamonds > 0) {
            if (isPurchasable) {

                switch (shopItem.categogy) {
                    case ShopItem.ShopItemCategory.Fighter:
                            frameSprite.color = AppModel.Instance.gameManager.startMenu.shopClass.buttonFighterColor;
                            break;
                    case ShopItem.ShopItemCategory.Coins:
                            frameSprite.color = AppModel.Instance.gameManager.startMenu.shopClass.buttonCoinsColor;
                            break;
                    case ShopItem.ShopItemCategory.Iceball:
                            frameSprite.color = AppModel.Instance.gameManager.startMenu.shopClass.buttonIceballColor;
                            break;
                    // Any category other than Fighter, Coins and Iceball uses the Death colour.
                    default:
                            frameSprite.color = AppModel.Instance.gameManager.startMenu.shopClass.buttonDeathColor;
                            break;
                }
                    
            } else {
                frameSprite.color = deactivatedColor;
            }
        } else {
            frameSprite.color = deactivatedColor;
        }

        // With an empty symbol, the icon keeps whatever sprite it already had.
        if (shopItem.symbol.Length > 0) {
            iconSprite.spriteName = shopItem.symbol + "_small";
        }

        // The diamond price is always one, matching the single diamond Purchase deducts.
        price2Label.text = "1";

        // Enabled buttons show white contents in a yellow frame; disabled ones are grey
        // throughout. The diamond and ad blocks below follow the same pattern.
        if (coinButton.isEnabled) {

            priceLabel.color = Color.white;
            coinSprite.color = Color.white;
            coinButtonFrame.color = Color.yellow;
        } else {
            priceLabel.color = deactivatedColor;
            coinSprite.color = deactivatedColor;
            coinButtonFrame.color = deactivatedColor;
        }

        if (diamondButton.isEnabled) {
            price2Label.color = Color.white;
            diamondSprite.color = Color.white;
            diamondButtonFrame.color = Color.yellow;
        } else {
            price2Label.color = deactivatedColor;
            diamondSprite.color = deactivatedColor;
            diamondButtonFrame.color = deactivatedColor;
        }

        if (adButton.isEnabled) {
            adLabel.color = Color.white;
            adSprite.color = Color.white;
            adButtonFrame.color = Color.yellow;
        } else {
            adLabel.color = deactivatedColor;
            adSprite.color = deactivatedColor;
            adButtonFrame.color = deactivatedColor;
        }

    }

}
