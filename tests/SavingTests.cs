/*
 * Exercises persistence through PlayerPrefs: quitting saves and a reload restores values, time
 * spent away pays coins on resume, a clock set back is caught, a leaderboard version change asks
 * before resetting, and a news feed with a higher version shows once. ExitedHoursAgo stores a past
 * exit time as DateTime binary text; a negative argument puts it in the future.
 * EpicWithTreasureFinds sets the treasure upgrade to level 1 and switches to Epic mode, and the
 * payout tests below use that setup.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SavingTests : SceneTest {
	static void ExitedHoursAgo(double hours){
		PlayerPrefs.SetString("TimeOfApplicationExit", DateTime.UtcNow.AddHours(-hours).ToBinary().ToString());
	}

	static void EpicWithTreasureFinds(){
		PlayerPrefs.SetInt("ShopLevel_TreasureFindsUpgrade", 1);
		Run("set AppModel gameMode Epic");
	}

	[Fact]
	public void QuitSavesAndTheNextStartOrResumeLoads(){
		// Buying the first shop item takes 100 of the 5000 coins, leaving 4900, and gives health
		// 110. "quit" must save these values, because they are read back after the reload.
		Run("set AppModel coins 5000", "set AppModel diamonds 3", "set AppModel epicProgress 4", "wait 1",
			"send ShopButton0 PurchaseWithCoins", "quit");
		Scene.Load();
		Run("wait 0.1");
		Assert.Equal(4900, Model.coins);
		Assert.Equal(3, Model.diamonds);
		Assert.Equal(4, Model.epicProgress);
		Assert.Equal(1, Model.shopModel.shopItems[0].level);
		Assert.Equal(110, Model.gameManager.playerClass.fighterModel.profile.health);

		// The value set while paused is replaced by the saved 4900 on resume.
		Run("pause", "set AppModel coins 1", "resume");
		Assert.Equal(4900, Model.coins);
	}

	[Fact]
	public void TimeAwayPaysTreasureAndRestoresTheCoolDowns(){
		EpicWithTreasureFinds();
		PlayerPrefs.SetInt("CurrentLeaderBoardVersion", 1);
		ExitedHoursAgo(1);
		PlayerPrefs.SetString("LastDeathUsage", DateTime.UtcNow.AddSeconds(-5).ToBinary().ToString());
		// The engine's unpause at launch comes before Start; only Start pays.
		Run("resume", "wait 0.5");
		// One hour away pays 7200 coins. The coins-earned dialog is still hidden at 0.5 s but
		// shown by 1.1 s, with the total in K form and the game paused.
		Assert.Equal(7200, Model.coins);
		Assert.False(Model.gameManager.hud.coinsEarnedDialog.activeSelf);
		Run("wait 0.6");
		Assert.True(Model.gameManager.hud.coinsEarnedDialog.activeSelf);
		Assert.Equal("7.2K", Model.gameManager.hud.coinsEarnedLabel.text);
		Assert.True(Model.isPaused);
		// After the restore only the ice ball cool-down is active; the death button, last used 5 s
		// before, is not.
		Assert.True(Find<CoolDownClass>("IceBallButton").isCoolDownActive);
		Assert.False(Find<CoolDownClass>("DeathButton").isCoolDownActive);

		Run("pause");
		ExitedHoursAgo(6);
		Run("resume");
		// Six hours away pays 13950 more, so the payout does not scale linearly with time (six
		// times 7200 would be 43200).
		Assert.Equal(7200 + 13950, Model.coins);
	}

	[Fact]
	public void AClockSetBackPaysNothingThenEmptiesTheCoins(){
		EpicWithTreasureFinds();
		PlayerPrefs.SetInt("CurrentLeaderBoardVersion", 1);
		Run("set AppModel coins 500");
		// An exit time one hour in the future pays nothing. The first such resume keeps the 500
		// coins; the second empties them and shows the cheat dialog.
		ExitedHoursAgo(-1);
		Run("resume", "wait 1.1");
		Assert.Equal(500, Model.coins);
		Assert.False(Model.gameManager.hud.cheatDetectedDialog.activeSelf);

		Run("pause");
		ExitedHoursAgo(-1);
		Run("resume", "wait 1.1");
		Assert.Equal(0, Model.coins);
		Assert.True(Model.gameManager.hud.cheatDetectedDialog.activeSelf);
	}

	[Fact]
	public void ANewLeaderboardVersionIsAdoptedOrAsksFirst(){
		Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLeaderBoardVersion"));

		// With the default prefs the version becomes 1 by itself. After clearing and starting with
		// epic progress, the change dialog appears instead, the version stays 0 and the hour's
		// 7200 coins are only paid once the reset request is cancelled.
		PlayerPrefs.DeleteAll();
		Scene.Load();
		EpicWithTreasureFinds();
		ExitedHoursAgo(1);
		Run("set AppModel epicProgress 4", "wait 1.1");
		Assert.True(Model.gameManager.hud.leaderboardsChangedDialog.activeSelf);
		Assert.Equal(0, Model.currentLeaderBoardVersion);
		Assert.Equal(0, Model.coins);
		Run("send AppModel ResetRequestGotCancelled");
		Assert.Equal(7200, Model.coins);
	}

	[Fact]
	public void ANewerNewsFeedShowsOnce(){
		string feed = Path.GetFullPath("news.txt");
		File.WriteAllLines(feed, new[] { "3", "Double coins this weekend" });
		Run("set AppModel newsfeedURL file://" + feed, "wait 0.1");
		GameObject newsDialog = EngineHost.FindObject("NewsDialog");
		Assert.True(newsDialog.activeSelf);
		Assert.Equal("Double coins this weekend", Find<UILabel>("NewsLabel").text);
		Assert.Equal(3, PlayerPrefs.GetInt("NewsVersion"));

		Scene.Load();
		Run("set AppModel newsfeedURL " + feed, "wait 0.1");
		Assert.False(EngineHost.FindObject("NewsDialog").activeSelf);

		Scene.Load();
		Run("wait 0.1");
		Assert.False(EngineHost.FindObject("NewsDialog").activeSelf);
	}
}
