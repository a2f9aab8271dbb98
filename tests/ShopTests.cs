/*
 * Tests the upgrade shop: buying with coins, diamonds or ads, the labels and button states each
 * item shows, the ice ball charges that the cool-down and refill items restore, the auto-fight
 * purchase, and the price and value formulas of ShopItem. Button(n) finds the scene object
 * ShopButton n, and PlayerProfile reads the player's fighter profile, where several upgrades are
 * checked to land.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest {
	static ShopButtonClass Button(int index){
		return Find<ShopButtonClass>("ShopButton" + index);
	}

	static FighterProfileClass PlayerProfile { get { return Model.gameManager.playerClass.fighterModel.profile; } }

	[Fact]
	public void BuyingWithCoinsDiamondsOrAnAdRaisesTheLevel(){
		// Item 0 costs 100 at level 0, so 150 coins become 50. Health rises to 110, the level is
		// saved under its PlayerPrefs key, and the price label shows the next level's 150.
		Run("set AppModel coins 150", "wait 0.1", "send ShopButton0 PurchaseWithCoins");
		ShopButtonClass health = Button(0);
		Assert.Equal(50, Model.coins);
		Assert.Equal(1, health.shopItem.level);
		Assert.Equal(110, PlayerProfile.health);
		Assert.True(health.upgradeEffect.isPlaying);
		Assert.True(Model.gameManager.startMenu.shopClass.healthLabelEffect.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("ShopLevel_PlayerHealthUpgrade"));
		Assert.Equal("Lvl 1", health.levelLabel.text);
		Assert.Equal("150", health.priceLabel.text);
		Assert.Equal("50", Find<UILabel>("Shop/Coins").text);
		Assert.Equal("110", Find<UILabel>("Shop/Health").text);

		// With 50 coins and no diamonds, both purchases are refused and the level stays 1.
		Run("send ShopButton0 PurchaseWithCoins", "send ShopButton0 PurchaseWithDiamonds");
		Assert.Equal(50, Model.coins);
		Assert.Equal(1, health.shopItem.level);

		// The console is redirected by hand here to catch the analytics line logged for the
		// diamond purchase.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// One diamond purchase and one ad purchase take strength to level 2 and power 7, spending
		// the only diamond.
		Run("set AppModel diamonds 1", "send ShopButton1 PurchaseWithDiamonds", "send ShopButton1 PurchaseWithAds");
		Console.SetOut(console);
		Assert.Equal(0, Model.diamonds);
		Assert.Equal(2, Button(1).shopItem.level);
		Assert.Equal(7, PlayerProfile.power);
		Assert.Contains("GA LogEvent shop diamondused Strength 1", output.ToString());
	}

	[Fact]
	public void LabelsShowMaxFullAndStockAndTheFrameColour(){
		// At level 10 the death upgrade shows 99% (max), every purchase button is disabled and the
		// frame is grey.
		PlayerPrefs.SetInt("ShopLevel_DeathUpgrade", 10);
		Run("set AppModel coins 120", "set AppModel iceBallStock 2", "wait 0.1");
		ShopButtonClass death = Button(9);
		Assert.Equal("99% (max)", death.nextValue.text);
		Assert.False(death.coinButton.isEnabled || death.diamondButton.isEnabled || death.adButton.isEnabled);
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f), death.frameSprite.color);

		// Item 7 reads Full and cannot be bought while the ice ball is ready. After a throw the
		// label empties, buying is enabled and the frame takes the ice ball colour; with its
		// cool-down button cleared, the label shows Full again.
		ShopButtonClass refill = Button(7);
		Assert.Equal("Full", refill.currentValue.text);
		Assert.False(refill.coinButton.isEnabled);
		Run("send Player Special1", "send Shop UpdateShopInfo true");
		Assert.Equal(string.Empty, refill.currentValue.text);
		Assert.True(refill.coinButton.isEnabled);
		Assert.Equal(Model.gameManager.startMenu.shopClass.buttonIceballColor, refill.frameSprite.color);
		refill.iceBallCoolDownButtonClass = null;
		Run("send Shop UpdateShopInfo true");
		Assert.Equal("Full", refill.currentValue.text);

		// Item 8 shows the stock count, here 2x, under a Stock: label with a grey frame.
		Assert.Equal("Stock:", Button(8).levelLabel.text);
		Assert.Equal("2x", Button(8).currentValue.text);
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f), Button(8).frameSprite.color);

		Assert.True(refill.adButton.gameObject.activeSelf);
		// On Fire TV the ad button is hidden.
		Run("set AppModel isFireTV true", "send Shop UpdateShopInfo true");
		Assert.False(refill.adButton.gameObject.activeSelf);
	}

	[Fact]
	public void SpecialsTakeChargesThatTheCoolDownAndShopRefill(){
		// With 1 charge the first throw starts the cool-down, and a second throw creates no new
		// Iceball; the first one is renamed so that a new one would be found.
		Run("set AppModel coins 100000", "set AppModel iceBallStock 1", "wait 0.1", "send Player Special1", "wait 0.05");
		CoolDownClass iceBall = Find<CoolDownClass>("IceBallButton");
		Assert.True(iceBall.isCoolDownActive);
		EngineHost.FindObject("Iceball").name = "FirstIceball";
		Run("send Player Special1", "wait 0.05");
		Assert.Null(EngineHost.FindObject("Iceball"));

		// The cool-down is still active about 19.9 s after the first throw; about 0.2 s later the
		// ice ball can be thrown again.
		Run("wait 19.8");
		Assert.True(iceBall.isCoolDownActive);
		Run("wait 0.2", "send Player Special1", "wait 0.05");
		Assert.NotNull(EngineHost.FindObject("Iceball"));

		// Buying stock (item 8) adds a charge and ends the cool-down. Two throws then start it
		// again, and the refill (item 7) ends it once more.
		Run("send ShopButton8 PurchaseWithCoins");
		Assert.Equal(2, Model.iceBallStock);
		Assert.False(iceBall.isCoolDownActive);
		Run("send Player Special1", "send Player Special1");
		Assert.True(iceBall.isCoolDownActive);
		Run("send ShopButton7 PurchaseWithCoins");
		Assert.False(iceBall.isCoolDownActive);

		Run("send Player Special1", "wait 16.5");
		Assert.True(iceBall.isCoolDownActive);
		// Item 6, bought twice during a cool-down, ends it and then shows 16s as its current
		// value.
		Run("send ShopButton6 PurchaseWithCoins", "send ShopButton6 PurchaseWithCoins");
		Assert.False(iceBall.isCoolDownActive);
		Assert.Equal("16s", Button(6).currentValue.text);
	}

	[Fact]
	public void AutoFightIsBoughtWithADiamondOrAnAd(){
		// Opening the dialog pauses. With no diamonds the diamond button is disabled, and a
		// diamond purchase leaves auto-fight off but unpauses.
		Run("wait 0.1", "send AutoPlay ShowDialog");
		Assert.True(Model.isPaused);
		Assert.True(EngineHost.FindObject("AutoPlayDialog").activeSelf);
		Assert.False(Find<UIButton>("AutoPlay/AutoPlayDialog/DiamondButton").isEnabled);
		Run("send AutoPlay PurchaseWithDiamonds");
		Assert.False(Model.autoFight);
		Assert.False(Model.isPaused);

		// With one diamond the purchase turns auto-fight on and spends it; an ad purchase turns it
		// on as well.
		Run("set AppModel diamonds 1", "send AutoPlay ShowDialog");
		Assert.True(Find<UIButton>("AutoPlay/AutoPlayDialog/DiamondButton").isEnabled);
		Run("send AutoPlay PurchaseWithDiamonds");
		Assert.True(Model.autoFight);
		Assert.Equal(0, Model.diamonds);

		Run("set AppModel autoFight false", "send AutoPlay PurchaseWithAds");
		Assert.True(Model.autoFight);
		Run("send AutoPlay ShowDialog", "send AutoPlay HideDialog");
		Assert.False(Model.isPaused);
		Assert.False(EngineHost.FindObject("AutoPlayDialog").activeSelf);
	}

	[Fact]
	public void ShopItemPricesGrowValuesStopAtTheirMaximumAndReachTheProfile(){
		Run("wait 0.1");
		ShopItem strength = Model.shopModel.shopItems[1];
		// Strength's price for level 2 is 100 × 1.5², that is 225, checked to 3 decimal places;
		// its value at level 100 is 25.
		Assert.Equal(100 * 1.5f * 1.5f, strength.CalcUpgradePriceForLevel(2), 3);
		Assert.Equal(25, strength.CalcCurrentValueForLevel(100));
		strength.IncreaseLevel();
		Assert.Equal(6, PlayerProfile.power);

		// The first treasure-finds level sets the gold drop cool-down to 55 and turns
		// treasureFindsActive on.
		ShopItem treasureFinds = Model.shopModel.shopItems[3];
		Assert.False(Model.treasureFindsActive);
		treasureFinds.IncreaseLevel();
		Assert.Equal(55, PlayerProfile.nextGoldDropCooldown);
		Assert.True(Model.treasureFindsActive);

		// One level of item 2 sets the coin multiplier to 2, and one level of item 10 sets the
		// death cool-down reduction to 5.
		Model.shopModel.shopItems[2].IncreaseLevel();
		Assert.Equal(2, Model.coinMultiplier);
		Model.shopModel.shopItems[10].IncreaseLevel();
		Assert.Equal(5, PlayerProfile.deathCooldownReduction);
	}
}
