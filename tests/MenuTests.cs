/*
 * Drives menu and dialog behaviour through scripted commands: the limited free two-player rounds
 * and their 12-hour refill, the pause menu, the rating flow, a HUD dialog, rising gold text, the
 * FPS label, render queue and status colour, and analytics output. The constructor runs "wait 0.1"
 * before every test. Output swaps Console.Out for a StringWriter around a Run call, so tests can
 * match text written by calls such as OpenURL or the analytics logging.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
	public MenuTests(){
		Run("wait 0.1");
	}

	static GameObject Object(string path){
		return Program.Find(path);
	}

	/// <summary>
	/// Returns everything the given commands write to the console and then puts the previous writer
	/// back, so later output goes to the real console again.
	/// </summary>
	static string Output(params string[] lines){
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		Run(lines);
		Console.SetOut(console);
		return output.ToString();
	}

	[Fact]
	public void FreeTwoPlayerRoundsAreCountedOrUnlocked(){
		// With the default allowance the label reports 3 rounds left and focus goes to OK.
		// Accepting spends one, so 3 becomes 2 both in Model and in PlayerPrefs, starts a
		// two-player game and swaps the start menu for the HUD.
		Run("send FreeTwoPlayer CheckMultiPlayerLimitation");
		Assert.Equal("You can play 3 more times today", Find<UILabel>("FreeTwoPlayer/Text").text);
		Assert.Same(Object("FreeTwoPlayer/OKButton"), UICamera.selectedObject);
		Run("send FreeTwoPlayer OK");
		Assert.False(Object("FreeTwoPlayer").activeSelf);
		Assert.Equal(2, Model.freeTwoPlayerRounds);
		Assert.Equal(2, PlayerPrefs.GetInt("FreeTwoPlayerRounds"));
		// timeOfLastTwoPlayer holds DateTime.ToBinary as decimal text, hence long.Parse then
		// FromBinary; the stored time must lie within 5 seconds of now.
		Assert.True((DateTime.UtcNow - DateTime.FromBinary(long.Parse(Model.timeOfLastTwoPlayer))).TotalSeconds < 5);
		Assert.True(Model.isGameRunning);
		Assert.Equal(AppModel.Mode.TwoPlayer, Model.gameMode);
		Assert.False(Object("StartMenu").activeSelf);
		Assert.True(Object("GameHUD").activeSelf);

		// With no rounds left the OK button is hidden and the unlimited purchase gets focus.
		// Choosing it opens the IAP shop titled BUY UNLIMITED but does not unlock anything by
		// itself.
		Run("set AppModel freeTwoPlayerRounds 0", "send FreeTwoPlayer CheckMultiPlayerLimitation");
		Assert.False(Object("FreeTwoPlayer/OKButton").activeSelf);
		Assert.StartsWith("Come back tomorrow", Find<UILabel>("FreeTwoPlayer/Text").text);
		Assert.Same(Object("FreeTwoPlayer/UnlimitedButton"), UICamera.selectedObject);
		Run("send FreeTwoPlayer BuyUnlimited");
		Assert.False(Object("FreeTwoPlayer").activeSelf);
		Assert.True(Object("ShopIAP").activeSelf);
		Assert.Equal("BUY UNLIMITED", Find<UILabel>("ShopIAP/Title").text);
		Assert.False(Model.freeTwoPlayerUnlocked);

		Run("send FreeTwoPlayer CheckMultiPlayerLimitation", "send FreeTwoPlayer Cancel");
		Assert.False(Object("FreeTwoPlayer").activeSelf);
		// Cleared by hand so the next assertion can show that an unlocked player gets a running
		// game straight away, with the dialog left closed.
		Model.isGameRunning = false;
		Run("set AppModel freeTwoPlayerUnlocked true", "send FreeTwoPlayer CheckMultiPlayerLimitation");
		Assert.True(Model.isGameRunning);
		Assert.False(Object("FreeTwoPlayer").activeSelf);
	}

	[Fact]
	public void FreeRoundsRefillTwelveHoursAfterTheLastRound(){
		Model.freeTwoPlayerRounds = 0;
		// 11.9 hours after the last round the count stays at 0.
		Model.timeOfLastTwoPlayer = DateTime.UtcNow.AddHours(-11.9).ToBinary().ToString();
		Run("send FreeTwoPlayer CheckMultiPlayerLimitation");
		Assert.Equal(0, Model.freeTwoPlayerRounds);
		// 12.1 hours after, it is refilled to 3, so the refill boundary lies between the two
		// times.
		Model.timeOfLastTwoPlayer = DateTime.UtcNow.AddHours(-12.1).ToBinary().ToString();
		Run("send FreeTwoPlayer CheckMultiPlayerLimitation");
		Assert.Equal(3, Model.freeTwoPlayerRounds);
	}

	[Fact]
	public void ThePauseMenuStopsTimeContinuesOrAbortsTheGame(){
		// Starts a game through the unlocked path and reports a punch on the enemy. The abort
		// below is then expected to release the bonus text and set the enemy health bar back to 1.
		Run("set AppModel freeTwoPlayerUnlocked true", "send FreeTwoPlayer CheckMultiPlayerLimitation", "wait 0.1");
		Run("send EnemyFighter ReportDamage punch 5 EnemyFighter", "send PauseMenu ShowPauseMenu");
		// Showing the pause menu sets Time.timeScale to 0; both continue and abort put it back to
		// 1.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Object("PauseMenu").activeSelf);
		Run("send PauseMenu ContinueButtonClick");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Object("GameHUD").activeSelf);
		Assert.False(Object("PauseMenu").activeSelf);

		Run("send PauseMenu ShowPauseMenu", "send PauseMenu AbortButtonClick");
		Assert.False(Object("PauseMenu").activeSelf);
		Assert.False(Model.isGameRunning);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Find<BonusTextClass>("Bonuses/BonusText(Clone)").isInUse);
		Assert.Equal(1, Model.gameManager.enemyClass.healthClass.fighterStatus.progressBar.value);
		Assert.True(Object("StartMenu").activeSelf);
		Assert.False(Object("GameHUD").activeSelf);
	}

	[Fact]
	public void RatingGoesThroughThePopUpTheStoreOrEMail(){
		// Showing the rating dialog pauses the game; a like followed by a RATED answer from the
		// Android pop-up records Rated, closes the dialog and unpauses.
		Run("send RateIt Show");
		Assert.True(Model.isPaused);
		Assert.True(Object("RateIt/RateDialog1").activeSelf);
		Run("send RateIt LikeClick", "send AndroidRateUsPopUp OnRatePopUpAnswer RATED");
		Assert.Equal(AppModel.Rated.Rated, Model.hasRated);
		Assert.False(Model.isPaused);
		Assert.False(Object("RateIt/RateDialog1").activeSelf);

		// A dislike opens the e-mail dialog. Sending opens a mailto: URL and declining closes the
		// dialog, and either way the game ends up unpaused.
		Run("send RateIt Show", "send RateIt DislikeClick");
		Assert.Equal(AppModel.Rated.Disliked, Model.hasRated);
		Assert.True(Object("RateIt/RateDialog3").activeSelf);
		Assert.Contains("OpenURL: mailto:", Output("send RateIt SendEmail"));
		Assert.False(Model.isPaused);
		Run("send RateIt Show", "send RateIt DislikeClick", "send RateIt NoEmailClick");
		Assert.False(Model.isPaused || Object("RateIt/RateDialog3").activeSelf);

		// On the Amazon platform a like opens a second dialog whose RateNow opens the Amazon store
		// link; RateLater and RateNever each store their own answer.
		Run("set AppModel targetPlatform Amazon", "send RateIt Show", "send RateIt LikeClick");
		Assert.True(Object("RateIt/RateDialog2").activeSelf);
		Assert.Contains("OpenURL: http://www.amazon.com/gp/mas/dl/android", Output("send RateIt RateNow"));
		Assert.Equal(AppModel.Rated.Rated, Model.hasRated);
		Run("send RateIt Show", "send RateIt LikeClick", "send RateIt RateLater");
		Assert.Equal(AppModel.Rated.Later, Model.hasRated);
		Run("send RateIt Show", "send RateIt LikeClick", "send RateIt RateNever");
		Assert.Equal(AppModel.Rated.Never, Model.hasRated);
		Assert.False(Model.isPaused);

		// The dialog is deactivated first, so the check shows that on Fire TV, Show neither
		// reactivates it nor pauses.
		Object("RateIt").SetActive(false);
		Run("set AppModel isFireTV true", "send RateIt Show");
		Assert.False(Model.isPaused || Object("RateIt").activeSelf);
	}

	[Fact]
	public void DialogsShowHideAndSwitchTheirRenderer(){
		GameObject dialog = Object("HUD/CheatDetectedDialog");
		Run("send HUD/CheatDetectedDialog Show");
		Assert.True(dialog.activeSelf);
		Run("send HUD/CheatDetectedDialog DisableRenderer");
		Assert.False(dialog.renderer.enabled);
		Run("send HUD/CheatDetectedDialog EnableRenderer");
		Assert.True(dialog.renderer.enabled);
		Run("send HUD/CheatDetectedDialog Hide");
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void GoldTextRisesOverTheFighterAndGoes(){
		// The text starts 20 units below the fighter, is 30 units above it (50 higher) after 0.25
		// s, and is gone after a further 0.3 s. Positions are compared through Vector3.ToString,
		// so only its printed precision counts.
		Run("send GoldTexts CreateText PlayerFighter 12.5");
		GameObject text = Object("GoldTexts/GoldText(Clone)");
		Assert.Equal("+12.5 Gold", text.GetComponent<UILabel>().text);
		Vector3 player = Object("PlayerFighter").transform.position;
		Assert.Equal(new Vector3(player.x, player.y - 20, 0).ToString(), text.transform.position.ToString());
		Run("wait 0.25");
		Assert.Equal(new Vector3(player.x, player.y + 30, 0).ToString(), text.transform.position.ToString());
		Run("wait 0.3");
		Assert.Null(Object("GoldTexts/GoldText(Clone)"));
	}

	[Fact]
	public void FpsRenderQueueAndStatusColour(){
		// With the HUD selected, the debug label drawn after 0.6 s starts with a 60.00 FPS reading
		// and ends with the selected object's name.
		UICamera.selectedObject = Object("HUD");
		Run("wait 0.6");
		Assert.StartsWith("60.00 FPS  Mouse-", GUI.lastLabel);
		Assert.EndsWith("Mouse-HUD", GUI.lastLabel);
		UICamera.selectedObject = null;

		// In Unity, reading Renderer.material gives a per-renderer copy, so it differs from
		// sharedMaterial; that copy must have render queue 3100.
		Renderer spurt = Object("BloodSpurt0(Clone)").renderer;
		Assert.Equal(3100, spurt.material.renderQueue);
		Assert.NotSame(spurt.sharedMaterial, spurt.material);

		FighterStatusClass status = Find<FighterStatusClass>("GameHUD/PlayerStatus");
		// Setting the status colour must reach both the box and the bar.
		status.color = Color.yellow;
		Assert.Equal(Color.yellow, status.fighterBox.color);
		Assert.Equal(Color.yellow, status.fighterBar.color);
	}

	[Fact]
	public void AnalyticsReachGoogleOnlyWhileEnabledAndWithoutFlurry(){
		// With analytics disabled nothing is written. Once enabled, the first call also writes a
		// GA session start, and each call is logged with its arguments in order. Carriage returns
		// are stripped so the expected text holds with either line ending.
		Run("set AppModel analyticsEnabled false");
		Assert.Equal(string.Empty, Output("send AppModel SendEvent shop buy item 1"));
		Run("set AppModel analyticsEnabled true");
		string output = Output("send AppModel SendEvent shop buy item 1", "send AppModel SendCustomScreen Menu 2 free", "send AppModel SendTiming load 120 start menu");
		Assert.Equal("GA StartSession\nGA LogEvent shop buy item 1\nGA LogScreen Menu 2 free\nGA LogTiming load 120 start menu\n", output.Replace("\r", ""));

		// After a reload with flurry set, events write nothing to the console, so the GA lines
		// appear only while flurry is off.
		Scene.Load();
		Run("set AppModel flurry true", "wait 0.1");
		Assert.Equal(string.Empty, Output("send AppModel SendEvent shop buy item 1"));
	}
}
