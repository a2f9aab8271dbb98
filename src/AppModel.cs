/*
 * Holds the game's settings and session state as one persistent scene object reached through
 * Instance, which other managers register themselves into from their own Awake or Start. Awake
 * keeps the first instance alive across scenes, destroys any duplicate, and fills a seeded table
 * of terrain colors. Start, and each resume after a pause, runs GameStart, which loads saved
 * values from PlayerPrefs, handles a leaderboard version change and, in Epic mode, pays out gold
 * earned while the app was closed. Pausing or quitting runs GameExit, which writes the same keys
 * back. Number formatting and an HSV color helper sit alongside.
 */
using UnityEngine;
 
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Text;


public class AppModel : MonoBehaviour {
	
	public enum TargetPlatform {
		Standalone,
		iTunes,
		Google,
		Amazon,
		Facebook,
		Steam
	}
	
	public enum SocialPlatform {
		None,
		GameCenter,
		Google,
		GameCircle,
		Facebook
	}
	
	public enum BoostType {
		PlayerPower,
		PlayerHealth,
		PlayerJump,
		TreasureFinds,
		TreasureValue,
		IceBall,
		Death,
		Coins,
		Random1,
		Diamonds
	}
	public enum TweakType {
		Upgrade,
		Refill,
		Faster,
		More,
		Random1
	}
	
	public enum Mode {
		Single,
		TwoPlayer,
		Epic
	}


	public enum Rated
	{
		NotYet,
		Later,
		Never,
		Liked,
		Disliked,
		Rated
	}

	public enum Items {
		None
	}
	
	/// <summary>
	/// Filled in by each manager registering itself through Instance; each stays null until that
	/// manager's Awake or Start has run.
	/// </summary>
	[HideInInspector] public GameManagerClass gameManager;
	[HideInInspector] public ShopModel shopModel;
	[HideInInspector] public SoundModelClass soundModel;
	[HideInInspector] public AchievementModel achievementModel;
	[HideInInspector] public DropManagerClass dropManager;
	[HideInInspector] public CoinManagerClass coinManager;
	[HideInInspector] public AnimatedTextManager animTextGenerator;
	[HideInInspector] public AnalyticsManagerClass analyticsManager;
	[HideInInspector] public NewsManagerClass newsManager;
	[HideInInspector] public SpecialDropEffectClass specialDropEffectClass;
	[HideInInspector] public BonusManager bonusManager;
	/*
	 * NEWSFEED
	 */

	public string newsfeedURL = string.Empty;

	/*
	 * SETTINGS
	 */

	public string version;
	public TargetPlatform targetPlatform = TargetPlatform.Standalone;
	public string bundleID;
	public bool inAppPurchase = false;
	public bool paidVersion = false;
	public bool demo = false;
	public int vungleWeight = 100;
	public bool vungle = false;

	public bool unityads = false;
	public bool chartboost = false;
	public SocialPlatform socialPlatform = SocialPlatform.None;
	
	public bool soundEnabled = true;
	public bool musicEnabled = true;
	public bool bloodEnabled = true;
	public bool analyticsEnabled = true;
	public bool mobileEnabled = false;

	public int dropBoxInRoundChance = 10;
	public int dropBoxBetweenRoundsChance = 34;

	
	/*
	 * GAME STATES
	 */
	
	public bool isGameRunning = false;
	public bool isGameOver = false;
	public bool isRoundOver = false;
	public bool isPaused = false;

	public bool isGameAdPlaying = false;
	public bool autoFight = false;
	public bool developerMode = false;
	public bool classicFights = false;
	public bool decenterCenterOfMass = false;
	public bool fightlessMode = false;
	public bool newClassicStyle = true;

	public bool newStart = false;
	
	public int singlePlayerScore = 0;	
	public int localScoreNotAdded = 0;
	
	public int sessionCount = 0;
	
	public Mode gameMode = Mode.Single;
	
	public int playerScore = 0;
	public int enemyScore = 0;
	
	/*
	 * FACEBOOK
	 */

	public bool isFireTV = false;
	public bool switchSpecialKeys = false;

	/*
	 * EPIC RUN
	 */
	
	//unlock next
	public int epicProgress = 0;
	public int epicProgressInMeter = 0;
	public int epicTerrainPieces = 0;
	
	public int epicRestarts=0;
	public bool isWalking = false;
	
	/// <summary>
	/// Kept as a string in PlayerPrefs; "0" is both the field default and the load fallback.
	/// </summary>
	public string timeOfLastTwoPlayer = "0";
	public int freeTwoPlayerRounds = 3;
	public bool freeTwoPlayerUnlocked=false;
	
	public bool treasureFindsActive=false;
	
	/*
	 * CURRENCY MODEL
	 */
	
	
	public int coinMultiplier = 1;
	public float coins = 0;
	public int diamonds = 0;
	
	/*
	 * SPECIAL MODEL
	 */
	
	public string lastDeathUsage;
	public string lastIceballUsage;
	public int iceBallStock=0;
	public int deathStock=0;
	

	/*
	 * ADD MODEL
	 * 
	 */
	public int adCounter = 0;
	
	/*
	 * SOCIAL MODEL
	 */
	
	public bool isPlayerAuthenticated = false;
	public bool achievementsLoaded = false;
	public Rated hasRated = Rated.NotYet;
	
	/// <summary>
	/// Count detected clock rollbacks and resumes without one; both persist and drive the check in
	/// LoadExitTimestamp.
	/// </summary>
	private int numberOfPotentialTimeHacks = 0;
	private int numberOfNoTimeHacks=0;
	
	public int currentLeaderBoardVersion = 0;
	public int nextLeaderBoardVersion = 0;

	public bool hasSeenDiamondExplanation = false;
	public bool hasSeenPowerBoostExplanation = false;
	public bool hasSeenCoinBoostExplanation = false;

	public int newsVersion = -1;

	/*
	 * COLORS
	 */
	
	public Color[,] terrainColors;
	/// <summary>
	/// Seeds UnityEngine.Random in Awake, so the terrain color table comes out the same on every
	/// launch with the same seed.
	/// </summary>
	public int randomSeed = 44;
	// Singleton pattern
	private static AppModel _instance = null;
	/// <summary>
	/// Returns the cached AppModel, else the first one found in loaded scenes, else a new object
	/// named "AppModel1" with the component added, so callers never get null from it.
	/// </summary>
	public static AppModel Instance{
		get{
			if (!_instance){
				_instance = FindObjectOfType(typeof(AppModel)) as AppModel;
				if (!_instance){
					var obj = new GameObject("AppModel1");
					_instance = obj.AddComponent<AppModel>();
				}
			}
			return _instance;
		}
	}
	
	
	
	void Awake () {
		// A second AppModel, such as one in a reloaded scene, differs from the cached Instance and
		// removes itself before touching any state.
		if(gameObject.GetComponent<AppModel>() != Instance){
			Destroy(gameObject);
			Destroy(this);
			Debug.Log("Destroyed");
			return;
		}
		Application.targetFrameRate = 60;
	    // Keeping this object across scene loads is what lets later scenes reach the same state
	    // through Instance.
	    DontDestroyOnLoad (gameObject);

		// Only Google and iTunes/Amazon set the next leaderboard version; other platforms keep the
		// inspector value. GameStart compares it with the saved current version.
		switch (Instance.targetPlatform) {
		case AppModel.TargetPlatform.Google:
			nextLeaderBoardVersion = 1;			
			break;
		case AppModel.TargetPlatform.iTunes:
		case AppModel.TargetPlatform.Amazon:
			nextLeaderBoardVersion = 0;
			break;
		}
		
		// Reseeding resets the global generator, so random draws made after this Awake also
		// continue from the fixed seed.
		UnityEngine.Random.seed = Instance.randomSeed;
		Debug.Log("Set Seed:"+UnityEngine.Random.seed);
		Instance.terrainColors = new Color[2000,3];
		float lastV = 1000;
		// For each of 2000 rows three hues in 0..360 degrees are drawn; when the second lands
		// within 33 degrees of the first it is turned by 180, e.g. 100 then 120 gives
		// (120+180)%360 = 300, keeping the first two colors of a row apart.
		for (int i=0; i<2000; i++){
			for (int j=0; j<3; j++){
				
			    float h = UnityEngine.Random.Range(0f,360000f)/1000f;
				if (j==1 && Mathf.Abs(lastV-h)<33) {
					h = (h+180)%360;
				}
				lastV = h;
				terrainColors[i,j] = ColorFromHSV(h,1,1);
				if (j==2) terrainColors[i,j].a=0.5f;
			}
		}
	}
	void Start() {
		GameStart();
	}
	
	/// <summary>
	/// Each value falls back to its current field value when the key is absent, so inspector values
	/// act as first-launch defaults; bools are stored as 1 or 0 and read back with &gt; 0.
	/// </summary>
	public void LoadGameState(){
		Debug.Log ("LoadGameState");
		// With newStart set nothing is loaded and didInit stays false, so SaveGameState writes
		// nothing until a later load completes.
		if (newStart) {
			return;
		}
		Instance.soundEnabled = PlayerPrefs.GetInt("SoundEnabled", Instance.soundEnabled ? 1 : 0) > 0;
		Instance.musicEnabled = PlayerPrefs.GetInt("MusicEnabled", Instance.musicEnabled ? 1 : 0) > 0;
		Instance.bloodEnabled = PlayerPrefs.GetInt("BloodEnabled", Instance.bloodEnabled ? 1 : 0) > 0;

		Instance.hasRated = (Rated)PlayerPrefs.GetInt ("HasRated", (int)Instance.hasRated);
		Instance.hasSeenDiamondExplanation = PlayerPrefs.GetInt("HasSeenDiamondExplanation", Instance.hasSeenDiamondExplanation ? 1 : 0) > 0;
		Instance.hasSeenPowerBoostExplanation = PlayerPrefs.GetInt("HasSeenPowerBoostExplanation", Instance.hasSeenPowerBoostExplanation ? 1 : 0) > 0;
		Instance.hasSeenCoinBoostExplanation = PlayerPrefs.GetInt("HasSeenCoinBoostExplanation", Instance.hasSeenCoinBoostExplanation ? 1 : 0) > 0;


		Instance.coins = PlayerPrefs.GetFloat("BonusCount", Instance.coins);
		Instance.coinMultiplier = PlayerPrefs.GetInt ("BonusMultiplier", Instance.coinMultiplier);		
		Instance.diamonds = PlayerPrefs.GetInt("Diamonds", Instance.diamonds);

		Instance.epicProgress = PlayerPrefs.GetInt("EpicProgress", Instance.epicProgress);
		Instance.epicProgressInMeter = PlayerPrefs.GetInt("EpicProgressInMeter", Instance.epicProgressInMeter);
		Instance.epicTerrainPieces = PlayerPrefs.GetInt("EpicTerrainPieces", Instance.epicTerrainPieces);
		Instance.epicRestarts = PlayerPrefs.GetInt("EpicRestarts", Instance.epicRestarts);
		Instance.isWalking = PlayerPrefs.GetInt("EpicWalking", Instance.isWalking ? 1 : 0)>0;

		Instance.numberOfPotentialTimeHacks = PlayerPrefs.GetInt("NumberOfPotentialTimeHacks", Instance.numberOfPotentialTimeHacks);
		Instance.numberOfNoTimeHacks = PlayerPrefs.GetInt("NumberOfNoTimeHacks", Instance.numberOfNoTimeHacks);

		Instance.currentLeaderBoardVersion = PlayerPrefs.GetInt("CurrentLeaderBoardVersion", Instance.currentLeaderBoardVersion);

		Instance.timeOfLastTwoPlayer = PlayerPrefs.GetString("TimeOfLastTwoPlayer", "0");
		Instance.freeTwoPlayerRounds = PlayerPrefs.GetInt ("FreeTwoPlayerRounds", Instance.freeTwoPlayerRounds);
		Instance.freeTwoPlayerUnlocked = PlayerPrefs.GetInt ("FreeTwoPlayerUnlocked", Instance.freeTwoPlayerUnlocked ? 1 : 0)>0;

		Instance.iceBallStock = PlayerPrefs.GetInt("IceballStock", Instance.iceBallStock);
		Instance.deathStock = PlayerPrefs.GetInt ("DeathStock", Instance.deathStock);

		Instance.newsVersion = PlayerPrefs.GetInt ("NewsVersion", Instance.newsVersion);

		// Shop keys join the boost and tweak names, e.g. "ShopLevel_CoinsUpgrade"; unlike the
		// fields above, a missing key gives level 0 and multiplier 0, and the item then recomputes
		// its values for that level.
		if (Instance.shopModel != null) {
			foreach (ShopItem shopItem in Instance.shopModel.shopItems) {
				shopItem.level = PlayerPrefs.GetInt("ShopLevel_"+shopItem.boostType.ToString()+shopItem.tweakType.ToString(), 0);
				shopItem.resetMultiplier = PlayerPrefs.GetFloat("ShopMultiplier_"+shopItem.boostType.ToString()+shopItem.tweakType.ToString(), 0.0f);
				shopItem.SetShopItemValuesForCurrentLevel();
			}
		}
		// Set only after a full load; SaveGameState checks it so a save before loading cannot
		// overwrite stored progress with defaults.
		didInit = true;
	}
	bool didInit = false;
	public void SaveGameState(){
		if (!didInit) {
			return;
		}
		if (newStart) {
			newStart=false;
		}
		
		Debug.Log ("SaveGameState");
		//bool:1=true/0=false
		PlayerPrefs.SetInt ("SoundEnabled", Instance.soundEnabled?1:0);
		PlayerPrefs.SetInt ("MusicEnabled", Instance.musicEnabled?1:0);
		PlayerPrefs.SetInt ("BloodEnabled", Instance.bloodEnabled?1:0);
		PlayerPrefs.SetInt ("HasRated", (int)Instance.hasRated);
		PlayerPrefs.SetInt ("HasSeenDiamondExplanation", Instance.hasSeenDiamondExplanation?1:0);
		PlayerPrefs.SetInt ("HasSeenPowerBoostExplanation", Instance.hasSeenPowerBoostExplanation?1:0);
		PlayerPrefs.SetInt ("HasSeenCoinBoostExplanation", Instance.hasSeenCoinBoostExplanation?1:0);

		// Coins and the multiplier are stored under "BonusCount" and "BonusMultiplier";
		// LoadGameState reads the same keys.
		PlayerPrefs.SetFloat ("BonusCount", Instance.coins);
		PlayerPrefs.SetInt ("BonusMultiplier", Instance.coinMultiplier);
		PlayerPrefs.SetInt ("Diamonds", Instance.diamonds);

		PlayerPrefs.SetInt ("EpicProgress", Instance.epicProgress);
		PlayerPrefs.SetInt ("EpicProgressInMeter", Instance.epicProgressInMeter);
		PlayerPrefs.SetInt ("EpicTerrainPieces", Instance.epicTerrainPieces);
		PlayerPrefs.SetInt ("EpicRestarts", Instance.epicRestarts);
		PlayerPrefs.SetInt ("EpicWalking", Instance.isWalking?1:0);

		PlayerPrefs.SetInt ("NumberOfPotentialTimeHacks", Instance.numberOfPotentialTimeHacks);
		PlayerPrefs.SetInt ("NumberOfNoTimeHacks", Instance.numberOfNoTimeHacks);

		PlayerPrefs.SetInt ("CurrentLeaderBoardVersion", Instance.currentLeaderBoardVersion);
		PlayerPrefs.SetString ("TimeOfLastTwoPlayer", Instance.timeOfLastTwoPlayer);
		PlayerPrefs.SetInt ("FreeTwoPlayerRounds", Instance.freeTwoPlayerRounds);
		PlayerPrefs.SetInt ("FreeTwoPlayerUnlocked", Instance.freeTwoPlayerUnlocked?1:0);

		PlayerPrefs.SetInt ("NewsVersion", Instance.newsVersion);

		PlayerPrefs.SetInt("IceballStock", Instance.iceBallStock);
		PlayerPrefs.SetInt("DeathStock", Instance.deathStock);

		// Writes the same composed keys that LoadGameState reads for each shop item.
		if (Instance.shopModel != null) {
			foreach (ShopItem shopItem in Instance.shopModel.shopItems) {
				PlayerPrefs.SetInt("ShopLevel_"+shopItem.boostType.ToString()+shopItem.tweakType.ToString(), shopItem.level);
				PlayerPrefs.SetFloat("ShopMultiplier_"+shopItem.boostType.ToString()+shopItem.tweakType.ToString(), shopItem.resetMultiplier);
			}
		}
	}
	
	
	/// <summary>
	/// Compares now with the UTC exit time written by SaveExitTimestamp, checks for a clock set
	/// backwards, pays out offline gold for up to five hours, saves, then restores the two special
	/// buttons' cooldowns.
	/// </summary>
	public void LoadExitTimestamp(){
		System.DateTime newTime = System.DateTime.UtcNow;
		string oldTime = PlayerPrefs.GetString("TimeOfApplicationExit");
		Debug.Log("oldTime: " + oldTime);
		// Without a stored exit time or while treasureFindsActive is false, the payout, the save
		// and the cooldown restore are all skipped.
		if (oldTime == string.Empty || !treasureFindsActive) return;
		
        // The stored string is the DateTime.ToBinary value as a decimal number, turned back into a
        // DateTime here.
        long temp = Convert.ToInt64(oldTime);
		
		// Convert the old time from binary to a DataTime variable
        System.DateTime oldDate = System.DateTime.FromBinary(temp);
       	Debug.Log ("oldDate converted: " + oldDate);
		
		System.TimeSpan difference = newTime.Subtract(oldDate);

		bool hasCheated = false;
		// A gap below -31 minutes means the device clock went back. The first such case only
		// records it; another while the count is still set zeroes coins and shows the cheat
		// dialog. A first case still reaches the payout, where the negative gap clamps to zero
		// seconds.
		if (difference.TotalMinutes < -31) {
			if (numberOfPotentialTimeHacks == 0)
			{
				numberOfPotentialTimeHacks+=1;
				numberOfNoTimeHacks=0;
			} else if (numberOfPotentialTimeHacks >= 1)
			{
				numberOfPotentialTimeHacks = 1;
				StartCoroutine (ShowCheatDetectedDialog());
					Instance.coins = 0.0f;
				hasCheated = true;
			}
		}

		if (!hasCheated)
		{
			// After more than ten resumes without a rollback and with time having moved forward,
			// both counters reset, so an earlier recorded rollback no longer counts.
			numberOfNoTimeHacks+=1;
			if (numberOfNoTimeHacks > 10 && difference.TotalDays>0)
			{
				numberOfPotentialTimeHacks=0;
				numberOfNoTimeHacks=0;
			}


			float multiplicator = 0;

			// Offline time is clamped to 0..18000 seconds, i.e. five hours.
			float remainingSeconds = Mathf.Max(0,Mathf.Min((int)difference.TotalSeconds, 60*60*5));
			
			// The payout rate is 80% of the player's gold per treasure drop.
			float treasureValue = Instance.gameManager.playerClass.fighterModel.profile.goldPerTreasureDrop * 0.8f;

			// Each full hour earns half of the previous one, starting at a quarter: with
			// treasureValue 10 and 9000 seconds, hour one gives 3600*10/4 = 9000, hour two
			// 3600*10/8 = 4500, and the last 1800 seconds give 1800*10/16 = 1125, for 14625. The
			// five passes match the five-hour clamp.
			for (int addExp = 2; addExp <= 6; addExp++) {
					if (remainingSeconds >= 60*60) {
						multiplicator+= 60*60*(treasureValue)/Mathf.Pow(2, addExp);
						remainingSeconds-=60*60;
					} else {
						multiplicator+= remainingSeconds*(treasureValue)/Mathf.Pow(2, addExp);
						break;
					}
			}

			// Fractions are dropped before the amount is added to coins.
			multiplicator = (int)multiplicator;
			
			Debug.Log("Difference: " + difference.TotalSeconds);
			Debug.Log("You earned " + (int)multiplicator);

			Instance.coins += (int)multiplicator;
			if (Instance.coins < 0.0f) {
				Instance.coins = 0.0f;
			}
			// The dialog shows only when something was earned and at least 30 seconds passed.
			if ((int)multiplicator > 0 && difference.TotalSeconds >= 30)
				StartCoroutine (ShowCoinsEarnedDialog((int)multiplicator));
		}
		// Saved and flushed at once so the payout and the counters survive an abrupt exit.
		SaveGameState();
		PlayerPrefs.Save();
		// Cooldown times saved at exit are handed back to the two special buttons.
		gameManager.playerClass.playerSpecial1Button.GetComponent<CoolDownClass>()
			.SetLastUsage(PlayerPrefs.GetString ("LastDeathUsage"));
		gameManager.playerClass.playerSpecial2Button.GetComponent<CoolDownClass>()
			.SetLastUsage(PlayerPrefs.GetString ("LastIceballUsage"));
	}

	/// <summary>
	/// Each dialog coroutine waits one second before opening its HUD dialog and setting isPaused.
	/// </summary>
	IEnumerator ShowLeaderboardsGotUpdatedDialog(){
		// wait for menu to be created
		yield return new WaitForSeconds(1.0f);
		Instance.gameManager.hud.leaderboardsChangedDialog.SetActive(true);
		Instance.isPaused = true;
	}

	IEnumerator ShowCoinsEarnedDialog(int earnedCoins){
		// wait for menu to be created
		yield return new WaitForSeconds(1.0f);
		Instance.gameManager.hud.coinsEarnedLabel.text = CreateFormattedStringFrom(earnedCoins);
		Instance.gameManager.hud.coinsEarnedDialog.SetActive(true);
		Instance.isPaused = true;
	}

	IEnumerator ShowCheatDetectedDialog()
	{
		// wait for menu to be created
		yield return new WaitForSeconds(1.0f);
		Instance.gameManager.hud.cheatDetectedDialog.SetActive(true);
		Instance.isPaused = true;
	}

	/// <summary>
	/// Writes the exit time as a ToBinary string plus each special button's last use; GameExit
	/// calls it only in Epic mode, so the stored time is that of the last Epic exit.
	/// </summary>
	public void SaveExitTimestamp(){
		
		PlayerPrefs.SetString("TimeOfApplicationExit", System.DateTime.UtcNow.ToBinary().ToString());
		PlayerPrefs.SetString("LastDeathUsage", gameManager.playerClass.playerSpecial1Button.GetComponent<CoolDownClass>().GetLastUsage());//check if special1
		PlayerPrefs.SetString("LastIceballUsage", gameManager.playerClass.playerSpecial2Button.GetComponent<CoolDownClass>().GetLastUsage());
	}
	
	void OnApplicationPause(bool pauseStatus) {
		Debug.Log("OnApplicationPause:" + pauseStatus);
		if (_instance == null) return;
	    // Pausing saves as a quit does. Resuming after a pause reloads and runs the offline payout
	    // again; the unpause sent at launch is left to Start.
	    if (pauseStatus) {
			wasApplicationPaused = true;
			GameExit();
		}
		else if (wasApplicationPaused) {
			wasApplicationPaused = false;
			GameStart();
		}
    }
	/// <summary>
	/// Set on pause so that only an unpause following a pause reruns GameStart.
	/// </summary>
	bool wasApplicationPaused = false;

	void OnApplicationQuit() {
	    GameExit();
    }

	/// <summary>
	/// Saves state, then the Epic exit time, then calls PlayerPrefs.Save to flush both to disk.
	/// </summary>
	void GameExit(){
		SaveGameState();
		if (Instance.gameMode == Mode.Epic)
			SaveExitTimestamp();
		PlayerPrefs.Save();
	}

	void GameStart(){
		LoadGameState();
		// A newer leaderboard version is adopted silently only while epicProgress is 0; with
		// progress the version stays and ShowLeaderboardResetDialog opens the dialog instead.
		if (nextLeaderBoardVersion > currentLeaderBoardVersion && epicProgress == 0) {
			currentLeaderBoardVersion = nextLeaderBoardVersion;
			SaveGameState();
			PlayerPrefs.Save();
		}
		// While that dialog is up the offline payout waits; ResetRequestGotCancelled runs it when
		// the reset request is cancelled.
		if (Instance.gameMode == Mode.Epic && !ShowLeaderboardResetDialog()) {
			LoadExitTimestamp();
		}
		// News starts on every GameStart, including each resume.
		Instance.newsManager.StartNewsSystem();
	}
	public bool ShowLeaderboardResetDialog()
	{
		if (nextLeaderBoardVersion > currentLeaderBoardVersion && epicProgress != 0) {
			StartCoroutine (ShowLeaderboardsGotUpdatedDialog());
			return true;
		}
		return false;
	}

	public void ResetRequestGotCancelled()
	{
		if (Instance.gameMode == Mode.Epic) {
			LoadExitTimestamp ();
		}
	}


	/// <summary>
	/// Chooses decimals by magnitude so about three significant digits show: 3.456 gives "3.46",
	/// 12345 gives "12.3K", 2500000 gives "2.5M". From 1e21 up it returns "AAA".
	/// </summary>
	public string CreateFormattedStringFrom(float number){
		
		if (number < 10)
			return string.Format("{0:0.##}", number);
		if (number < 100)
			return string.Format("{0:0.#}", number);
		if (number < 1000)
			return string.Format("{0:0}", number);
		
		if (number < 10000)
			return (number/1000).ToString("0.##") + "K";
		if (number < 100000)
			return (number/1000).ToString("0.#") + "K";
		if (number < 1000000)
			return (number/1000).ToString("0") + "K";
		
		
		if (number < 10000000)
			return (number/1000000).ToString("0.##") + "M";
		if (number < 100000000)
			return (number/1000000).ToString("0.#") + "M";
		if (number < 1000000000)
			return (number/1000000).ToString("0") + "M";

		if (number < 10000000000)
			return (number/1000000000).ToString("0.##") + "B";
		if (number < 100000000000)
			return (number/1000000000).ToString("0.#") + "B";
		if (number < 1000000000000)
			return (number/1000000000).ToString("0") + "B";
		
		
		if (number < 10000000000000)
			return (number/1000000000000).ToString("0.##") + "T";
		if (number < 100000000000000)
			return (number/1000000000000).ToString("0.#") + "T";
		if (number < 1000000000000000)
			return (number/1000000000000).ToString("0") + "T";
		
		if (number < 10000000000000000)
			return (number/1000000000000000).ToString("0.##") + "S";
		if (number < 100000000000000000)
			return (number/1000000000000000).ToString("0.#") + "S";
		if (number < 1000000000000000000)
			return (number/1000000000000000).ToString("0") + "S";

		// Above 1e18 the divisor stays 1e18 and a lowercase "s" marks the step.
		if (number < 1e21f)
			return (number/1000000000000000000).ToString("0") + "s";

		return "AAA";
	}
		
	/// <summary>
	/// Converts a hue in degrees with saturation and value in 0..1 to RGB by splitting the hue into
	/// six 60-degree sectors. For h=90, s=v=1: sector 1, f=0.5, so p=0, q=0.5 and the result is
	/// (0.5, 1, 0).
	/// </summary>
	public static Color ColorFromHSV(float h, float s, float v, float a=1)
	{
		if (s == 0)
			return new Color(v,v,v,a);
		
		float hnew = h / 60;			// sector 0 to 5
		int i = (int)hnew;
		float f = hnew - i;			// fractional part of h
		float p = v * (1 - s);
		float q = v * (1 - s * f);
		float t = v * (1 - s * (1 - f));
		
		Color r = new Color(0,0,0,a);
		switch(i)
		{
		case 0:
			r.r = v;
			r.g = t;
			r.b = p;
			break;
		case 1:
			r.r = q;
			r.g = v;
			r.b = p;
			break;
		case 2:
			r.r = p;
			r.g = v;
			r.b = t;
			break;
		case 3:
			r.r = p;
			r.g = q;
			r.b = v;
			break;
		case 4:
			r.r = t;
			r.g = p;
			r.b = v;
			break;
		default:		// case 5:
			r.r = v;
			r.g = p;
			r.b = q;
			break;
		}
		return r;
	}
		

	
	/// <summary>
	/// Used by the analytics manager; prints only when developerMode is on.
	/// </summary>
	public void DebugLog(string log) {
        if (developerMode) Debug.Log(log);
    }
}
