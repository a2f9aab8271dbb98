/*
 * Drives the drop manager through typed command lines in Epic mode and checks three things: the
 * boxes and diamonds a round spawns, that resolving drops left of a point applies each reward once
 * and saves it, and which dialog a diamond pickup opens. The constructor switches to Epic and lets
 * 0.1 s pass before each test. Drops is the manager's transform, and its children are the spawned
 * drops in spawn order, so child indices identify the drop.
 */
using UnityEngine;
using Xunit;

public class DropTests : SceneTest {
	public DropTests(){
		Run("set AppModel gameMode Epic", "wait 0.1");
	}

	static Transform Drops { get { return Model.dropManager.transform; } }

	[Fact]
	public void ARoundDropsABoxForEachUnlockedItemAndDiamondsOnTheirRounds(){
		// Raising shop item 1 to level 1 unlocks it before the round is dropped; the test counts
		// on it adding a box to the round.
		Model.shopModel.shopItems[1].level = 1;
		Run("set AppModel epicProgress 3", "send Drops DropForRound");
		Assert.Equal(5, Drops.childCount);
		BoxClass[] boxes = new BoxClass[5];
		for (int i=0; i<5; i++) {
			Transform drop = Drops.GetChild(i);
			boxes[i] = drop.GetComponent<BoxClass>();
			Assert.InRange(drop.position.x, 0f, 12f);
			Assert.Equal(5f, drop.position.y);
			Assert.Equal(8, drop.gameObject.layer);
		}
		Assert.Equal(AppModel.BoostType.PlayerHealth, boxes[0].boostType);
		Assert.Equal(AppModel.BoostType.Coins, boxes[1].boostType);
		Assert.Equal("CoinBoxFX(Clone)", Drops.GetChild(1).GetChild(0).name);
		Assert.Equal(AppModel.BoostType.TreasureValue, boxes[3].boostType);
		Assert.Equal(AppModel.TweakType.Upgrade, boxes[3].tweakType);
		Assert.Equal("Diamond", boxes[4].name);
		Assert.Equal(AppModel.BoostType.Diamonds, boxes[4].boostType);
		Assert.Equal(AppModel.TweakType.More, boxes[4].tweakType);

		Run("set AppModel epicProgress 4", "send Drops DropForRound");
		// A second round is added to the first rather than replacing it, so rounds can be told
		// apart by child index.
		Assert.Equal(5 + 5, Drops.childCount);
		Run("set AppModel epicProgress 20", "send Drops DropForRound");
		Assert.Equal("Diamond", Drops.GetChild(Drops.childCount - 1).name);
		// Rounds one and two fill indices 0 to 9, so index 15 is the sixth drop of the round at
		// progress 20.
		Assert.Equal("IceBoxFX(Clone)", Drops.GetChild(15).GetChild(0).name);
	}

	[Fact]
	public void DropsLeftOfThePlayerAreResolvedOnce(){
		// Three drops sit at x 2, 9 and 4; only those at 2 and 4 lie left of x 5.
		Run("send Drops DropBonusBox 2 PlayerPower Upgrade", "send Drops DropBonusBox 9 IceBall Faster", "send Drops DropDiamond 4");
		// Resolving twice at the same point must not apply a drop again: the level stays 1 and
		// diamonds stay 1.
		Run("send Drops CheckIfBoxIsLeftOfPositionAndResolve 5,0,0", "send Drops CheckIfBoxIsLeftOfPositionAndResolve 5,0,0");
		Assert.Equal(1, Model.shopModel.shopItems[1].level);
		Assert.Equal(6, Model.gameManager.playerClass.fighterModel.profile.power);
		Assert.Equal(1, PlayerPrefs.GetInt("ShopLevel_PlayerPowerUpgrade"));
		// The box at x 9 was never resolved, so shop item 6 keeps level 0.
		Assert.Equal(0, Model.shopModel.shopItems[6].level);
		Assert.Equal(1, Model.diamonds);
		Assert.Equal(1, PlayerPrefs.GetInt("Diamonds"));
		Assert.Equal("Strength Lvl 1", Find<UILabel>("SpecialDrop/SpecialDropLabel").text);
		// The special-drop label appears at the resolved box's x of 2 and its height of 5.
		Assert.Equal(new Vector3(2, 5, 0).ToString(), EngineHost.FindObject("SpecialDropLabel").transform.position.ToString());

		Run("wait 0.25");
		// The two resolved drops have gone after 0.25 s, and only the unresolved box at x 9
		// remains.
		Assert.Equal(1, Drops.childCount);
		Run("wait 2");
		Assert.False(EngineHost.FindObject("SpecialDropLabel").activeSelf);
		Run("send GameManager ResetGame true");
		// After a game reset the shop button still shows the level bought from the drop.
		Assert.Equal("Lvl 1", Find<UILabel>("Shop/ShopButton1/Level").text);
	}

	[Fact]
	public void ADiamondExplainsItselfEarlyElseAsksForARating(){
		// At epic progress 5 a diamond shows the explanation dialog and not the rating prompt.
		Run("set AppModel epicProgress 5", "send Drops DropDiamond 1", "send Drops CheckIfBoxIsLeftOfPositionAndResolve 5,0,0");
		Assert.True(Model.gameManager.hud.diamondsExplaindDialog.activeSelf);
		Assert.False(EngineHost.FindObject("RateIt").activeSelf);

		Model.gameManager.hud.diamondsExplaindDialog.SetActive(false);
		// From progress 6, with hasRated Later, a diamond opens the rating prompt and pauses the
		// game instead.
		Run("set AppModel epicProgress 6", "set AppModel hasRated Later", "send Drops DropDiamond 1", "send Drops CheckIfBoxIsLeftOfPositionAndResolve 5,0,0");
		Assert.False(Model.gameManager.hud.diamondsExplaindDialog.activeSelf);
		Assert.True(EngineHost.FindObject("RateIt").activeSelf);
		Assert.True(Model.isPaused);

		EngineHost.FindObject("RateIt").SetActive(false);
		// With hasRated Never no prompt opens, yet every pickup in the test still counts, giving
		// three diamonds.
		Run("set AppModel hasRated Never", "send Drops DropDiamond 1", "send Drops CheckIfBoxIsLeftOfPositionAndResolve 5,0,0");
		Assert.False(EngineHost.FindObject("RateIt").activeSelf);
		Assert.Equal(3, Model.diamonds);
	}
}
