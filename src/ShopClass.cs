/*
 * Pairs each shop button with the catalogue item at the same index, and fills the labels with the
 * player's coins, diamonds, health, strength and coin multiplier, each read afresh from
 * AppModel.Instance. Start calls UpdateShopInfo(false), which skips the buttons' own UpdateLabels;
 * a caller that passes true also has every button refresh its labels.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop screen: hands the catalogue to its buttons and shows the player's currency and stats.
/// </summary>
public class ShopClass : MonoBehaviour {
	public ShopButtonClass[] shopButtons;
	public bool vungleActive = false;
	public int vungleButtonId;

	public ParticleSystem healthLabelEffect;
	public ParticleSystem strengthLabelEffect;
	public ParticleSystem coinsPerSecondLabelEffect;

	public Color buttonFighterColor;
	public Color buttonCoinsColor;
	public Color buttonIceballColor;
	public Color buttonDeathColor;

	public UILabel coinsLabel;
	public UILabel diamondsLabel;
	public UILabel healthLabel;
	public UILabel strengthLabel;
	public UILabel coinMultiplierLabel;

	void Start () {
		// Unity runs the Awake of every active object in a scene before any Start, so ShopModel
		// has registered itself on AppModel by the time this line runs.
		List<ShopItem> shopItems = AppModel.Instance.shopModel.shopItems;
		// Buttons beyond the catalogue get null and hide.
		for (int i=0; i<shopButtons.Length; i++) {
			shopButtons[i].shopItem = i < shopItems.Count ? shopItems[i] : null;
		}
		UpdateShopInfo(false);
	}

	public void UpdateShopInfo(bool updateButtons){
		FighterProfileClass profile = AppModel.Instance.gameManager.playerClass.fighterModel.profile;
		coinsLabel.text = AppModel.Instance.CreateFormattedStringFrom(AppModel.Instance.coins);
		diamondsLabel.text = AppModel.Instance.CreateFormattedStringFrom(AppModel.Instance.diamonds);
		healthLabel.text = AppModel.Instance.CreateFormattedStringFrom(profile.health);
		strengthLabel.text = AppModel.Instance.CreateFormattedStringFrom(profile.power);
		coinMultiplierLabel.text = "x" + AppModel.Instance.coinMultiplier;
		if (updateButtons) {
			foreach (ShopButtonClass shopButton in shopButtons) {
				shopButton.UpdateLabels();
			}
		}
	}
}
