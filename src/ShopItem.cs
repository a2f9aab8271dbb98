/*
 * Holds one upgrade's level and turns a level into a price and a value, then writes that value
 * into the player's FighterProfileClass or into AppModel. IncreaseLevel raises the level and
 * applies it in one step; SetShopItemValuesForCurrentLevel on its own reapplies the stored level.
 */
using UnityEngine;

/// <summary>
/// One shop upgrade. Its price grows by priceFactor per level; its value grows by valueStep per
/// level up to maxValue, and SetShopItemValuesForCurrentLevel puts it where the game reads it.
/// Refill and More items have no value.
/// </summary>
[System.Serializable]
public class ShopItem {
	public enum ShopItemCategory {
		Fighter,
		Coins,
		Iceball,
		Death
	}

	public string title;
	public string symbol;
	public AppModel.BoostType boostType;
	public AppModel.TweakType tweakType;
	public ShopItemCategory categogy;
	public int enableInRound;
	public int level;
	public float resetMultiplier;

	public float basePrice;
	public float priceFactor;
	public float baseValue;
	public float valueStep;
	public float maxValue;

	public float CalcUpgradePriceForLevel(int forLevel){
		// Level 0 costs basePrice; Health at level 2 costs 100 * 1.5^2 = 225.
		return basePrice * Mathf.Pow(priceFactor, forLevel);
	}

	public float CalcCurrentValueForLevel(int forLevel){
		// Strength at level 25 gives 5 + 25 = 30, which is capped to 25.
		return Mathf.Min(baseValue + valueStep * forLevel, maxValue);
	}

	public float GetCurrentShopItemValue(){
		return CalcCurrentValueForLevel(level);
	}

	public void IncreaseLevel(){
		level++;
		SetShopItemValuesForCurrentLevel();
	}

	public void SetShopItemValuesForCurrentLevel(){
		FighterProfileClass profile = AppModel.Instance.gameManager.playerClass.fighterModel.profile;
		float value = GetCurrentShopItemValue();
		if (tweakType == AppModel.TweakType.Upgrade) {
			switch (boostType) {
			case AppModel.BoostType.PlayerHealth:
				profile.health = value;
				break;
			case AppModel.BoostType.PlayerPower:
				profile.power = value;
				break;
			case AppModel.BoostType.TreasureValue:
				profile.goldPerTreasureDrop = value;
				break;
			case AppModel.BoostType.TreasureFinds:
				// Treasure Finds at level 3 gives 15, so the cooldown is 45; at level 0 it stays
				// 60 and the flag is false.
				profile.nextGoldDropCooldown = 60 - value;
				AppModel.Instance.treasureFindsActive = level > 0;
				break;
			case AppModel.BoostType.IceBall:
				profile.iceBallPowerLevel = value;
				break;
			case AppModel.BoostType.Death:
				profile.deathPowerLevel = value;
				break;
			case AppModel.BoostType.Coins:
				AppModel.Instance.coinMultiplier = (int)value;
				break;
			}
		} else if (tweakType == AppModel.TweakType.Faster) {
			// Every Faster item whose boostType is not IceBall writes the death cooldown; Refill
			// and More items match neither branch and change nothing.
			if (boostType == AppModel.BoostType.IceBall)
				profile.iceBallCooldownReduction = value;
			else
				profile.deathCooldownReduction = value;
		}
	}
}
