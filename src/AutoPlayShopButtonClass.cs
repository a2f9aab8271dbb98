/*
 * Shows a dialog that offers auto-fight for one diamond or a rewarded ad. ShowDialog pauses the
 * game and works out which buttons are usable. Purchase closes the dialog, which unpauses the
 * game, and then charges or starts an ad. A diamond payment, or a Unity Ads video that reaches
 * Finished, ends in DidPurchaseAutoFight, which sets AppModel.Instance.autoFight. On the Vungle
 * path, this class only records its id on the shop class and plays the ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AutoPlayShopButtonClass : MonoBehaviour {

    public enum PurchaseType { Coins, Diamonds, Ads }

    public GameObject dialog;
    public UIButton diamondButton;
    public UIButton adButton;
    public int id;

    public void ShowDialog() {
        AppModel.Instance.isPaused = true;
        dialog.SetActive(true);
        // The diamond button needs at least one diamond, which matches the single diamond Purchase
        // deducts.
        diamondButton.isEnabled = AppModel.Instance.diamonds > 0;
        // The ad button is usable when Vungle is configured and active in the shop, or when Unity
        // Ads is configured and has an ad ready.
        adButton.isEnabled = 
            (AppModel.Instance.vungle && AppModel.Instance.gameManager.startMenu.shopClass.vungleActive) || 
            (AppModel.Instance.unityads && Advertisement.isReady());

        // The ad button is shown when either network is configured, so it can be visible but
        // disabled.
        adButton.gameObject.SetActive( AppModel.Instance.vungle || AppModel.Instance.unityads);
    }

    public void HideDialog() {
        dialog.SetActive(false);
        AppModel.Instance.isPaused = false; 
    }

    public void PurchaseWithDiamonds() {
        Purchase(PurchaseType.Diamonds);
    }

    public void PurchaseWithAds() {
        Purchase(PurchaseType.Ads);
    }

    public void Purchase(PurchaseType purchaseType) {
        AppModel.Instance.DebugLog("purchase button clicked with purchase type " + purchaseType);
        // The dialog is closed and the game unpaused before any charge, so an early return is not
        // possible once this line runs.
        HideDialog();
        bool didPurchase = false;
        switch (purchaseType) {
            case PurchaseType.Diamonds:
                if (AppModel.Instance.diamonds >= 1) {
                    AppModel.Instance.diamonds--;
                    didPurchase = true;
                }
                break;
            case PurchaseType.Ads:
                bool didShowAd = false;
                // Random.Range on ints returns 0..99, so with vungleWeight 30 the values 70..99
                // pick Vungle, a 30% chance; weight 0 never picks it and weight 100 always does.
                bool preferVungle = Random.Range(0, 100) >= (100 - AppModel.Instance.vungleWeight);
                if (!preferVungle) {
                        // If Unity Ads is off or not ready, Vungle is tried anyway rather than
                        // showing nothing.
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
                }
                // This also covers the case where Vungle was chosen but had no video available.
                if (!didShowAd && AppModel.Instance.unityads && Advertisement.isReady()) {
                    didShowAd = true;

                    ShowOptions options = new ShowOptions();
                    options.pause = true;
                    options.resultCallback = result => {
                        Debug.Log("UNITY ADS played with result=" + result);
                        switch (result)
                        {
                            case ShowResult.Finished:
                                // SendMessage calls DidPurchaseAutoFight on this GameObject's
                                // components. Skipped or failed ads grant nothing.
                                SendMessage("DidPurchaseAutoFight");
                                break;
                        }
                    };

                    Advertisement.Show(null, options);
                }
                break;
        }

        // Only the diamond branch sets this flag, because ad rewards arrive later through the
        // callback.
        if (didPurchase) {
            DidPurchaseAutoFight();
        }
    }

    public void DidPurchaseAutoFight() {
        AppModel.Instance.autoFight = true;
    }

}
