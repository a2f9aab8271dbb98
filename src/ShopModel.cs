/*
 * Builds the shop catalogue in a field initialiser and registers itself with AppModel in Awake, so
 * ShopClass reaches the list through AppModel.Instance.shopModel. ShopClass gives item i to button
 * i, so list order is button order, and every item starts at level 0 because level is left unset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop's catalogue: one item for each boost and tweak pair the game handles.
/// </summary>
public class ShopModel : MonoBehaviour {

	/// <summary>
	/// Items that share a boostType differ by tweakType, which picks the branch in
	/// SetShopItemValuesForCurrentLevel. Coin Multiplier costs 500, 1000 and 2000 at levels 0, 1
	/// and 2, and its value 1 + level reaches the cap of 10 at level 9. Treasure Finds adds 5 per
	/// level up to 45, so the gold cooldown falls from 60 to 15 by level 9. Refill items keep
	/// priceFactor 1, so their price never grows, and Refill and More items leave the value fields
	/// at 0.
	/// </summary>
	public List<ShopItem> shopItems = new List<ShopItem> {
		new ShopItem { title = "Health", symbol = "health", boostType = AppModel.BoostType.PlayerHealth, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Fighter, enableInRound = 0, basePrice = 100, priceFactor = 1.5f, baseValue = 100, valueStep = 10, maxValue = 300 },
		new ShopItem { title = "Strength", symbol = "strength", boostType = AppModel.BoostType.PlayerPower, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Fighter, enableInRound = 0, basePrice = 100, priceFactor = 1.5f, baseValue = 5, valueStep = 1, maxValue = 25 },
		new ShopItem { title = "Coin Multiplier", symbol = "coins", boostType = AppModel.BoostType.Coins, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Coins, enableInRound = 1, basePrice = 500, priceFactor = 2, baseValue = 1, valueStep = 1, maxValue = 10 },
		new ShopItem { title = "Treasure Finds", symbol = "treasure", boostType = AppModel.BoostType.TreasureFinds, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Coins, enableInRound = 2, basePrice = 300, priceFactor = 1.6f, baseValue = 0, valueStep = 5, maxValue = 45 },
		new ShopItem { title = "Treasure Value", symbol = "gold", boostType = AppModel.BoostType.TreasureValue, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Coins, enableInRound = 3, basePrice = 300, priceFactor = 1.6f, baseValue = 10, valueStep = 5, maxValue = 100 },
		new ShopItem { title = "Ice Ball", symbol = "iceball", boostType = AppModel.BoostType.IceBall, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Iceball, enableInRound = 4, basePrice = 200, priceFactor = 1.5f, baseValue = 10, valueStep = 5, maxValue = 100 },
		new ShopItem { title = "Ice Ball Faster", symbol = "iceball", boostType = AppModel.BoostType.IceBall, tweakType = AppModel.TweakType.Faster, categogy = ShopItem.ShopItemCategory.Iceball, enableInRound = 5, basePrice = 300, priceFactor = 1.5f, baseValue = 0, valueStep = 2, maxValue = 10 },
		new ShopItem { title = "Ice Ball Refill", symbol = "iceball", boostType = AppModel.BoostType.IceBall, tweakType = AppModel.TweakType.Refill, categogy = ShopItem.ShopItemCategory.Iceball, enableInRound = 5, basePrice = 100, priceFactor = 1 },
		new ShopItem { title = "Ice Ball Stock", symbol = "iceball", boostType = AppModel.BoostType.IceBall, tweakType = AppModel.TweakType.More, categogy = ShopItem.ShopItemCategory.Iceball, enableInRound = 6, basePrice = 300, priceFactor = 1.5f },
		new ShopItem { title = "Death", symbol = "death", boostType = AppModel.BoostType.Death, tweakType = AppModel.TweakType.Upgrade, categogy = ShopItem.ShopItemCategory.Death, enableInRound = 8, basePrice = 100, priceFactor = 1.5f, baseValue = 0, valueStep = 3, maxValue = 30 },
		new ShopItem { title = "Death Faster", symbol = "death", boostType = AppModel.BoostType.Death, tweakType = AppModel.TweakType.Faster, categogy = ShopItem.ShopItemCategory.Death, enableInRound = 9, basePrice = 100, priceFactor = 1.5f, baseValue = 0, valueStep = 5, maxValue = 30 },
		new ShopItem { title = "Death Refill", symbol = "death", boostType = AppModel.BoostType.Death, tweakType = AppModel.TweakType.Refill, categogy = ShopItem.ShopItemCategory.Death, enableInRound = 9, basePrice = 200, priceFactor = 1 },
		new ShopItem { title = "Death Stock", symbol = "death", boostType = AppModel.BoostType.Death, tweakType = AppModel.TweakType.More, categogy = ShopItem.ShopItemCategory.Death, enableInRound = 10, basePrice = 300, priceFactor = 1.5f }
	};

	/// <summary>
	/// If a scene held a second ShopModel, the one that awakes last would replace the first.
	/// </summary>
	void Awake () {
		AppModel.Instance.shopModel = this;
	}
}
