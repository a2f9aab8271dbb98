/*
 * Load builds the whole scene between EngineHost.LoadScene and EngineHost.ActivateScene. It
 * creates each object with the small helpers at the end of the class, adds its components and
 * fills their public fields the way inspector values would be. References run between objects, so
 * an object is made before the fields that point to it are set, and GameManager's references are
 * filled last, once the player, enemy, HUD and start menu exist. Many dialogs and menus start
 * inactive.
 */
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the Unity editor would have saved it: the objects with
/// their scripts and inspector values, placeholder objects for art, sound and effects, and the
/// prefabs. The scene is built inactive and activated as a whole.
/// </summary>
public static class Scene {

	public static void Load(){
		// Must come before any object is created; ActivateScene at the end turns the finished
		// scene on.
		EngineHost.LoadScene();

		GameObject mainCamera = Make("Main Camera", null);
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0, 1, -10);

		GameObject ground = Make("Ground", null);
		ground.AddComponent<Collider>();
		// The ground goes on the layer whose name is Floor, looked up by name.
		ground.layer = LayerMask.NameToLayer("Floor");

		// Prefabs and placeholder assets.
		AudioClip jumpSound = new AudioClip { name = "JumpSound" };
		// Each fighter is later given these same arrays, so both fighters share the spurt prefabs
		// and hit clips.
		GameObject[] bloodSpurts = { Effect("BloodSpurt0"), Effect("BloodSpurt1") };
		GameObject[] bloodlessSpurts = { Effect("BloodlessSpurt0"), Effect("BloodlessSpurt1") };
		AudioClip[] hitClips = { new AudioClip { name = "Hit0" }, new AudioClip { name = "Hit1" } };
		GameObject iceSpurt = Effect("IceSpurt");
		GameObject iceBallPrefab = Prefab("IceBall");
		iceBallPrefab.AddComponent<IceBallClass>();
		iceBallPrefab.AddComponent<Rigidbody>();
		iceBallPrefab.AddComponent<AudioSource>();
		iceBallPrefab.AddComponent<Collider>();
		GameObject lightningPrefab = Prefab("LightningStrike");
		lightningPrefab.AddComponent<AudioSource>();

		// The app model and its managers.
		GameObject appModelObject = Make("AppModel", null);
		// AppModel and its managers all live as components on one AppModel object.
		AppModel appModel = appModelObject.AddComponent<AppModel>();
		appModel.targetPlatform = AppModel.TargetPlatform.Google;
		appModel.unityads = true;
		appModelObject.AddComponent<AchievementModel>().socialAchievements = new Achievement[0];
		// The analytics manager is handed the GoogleAnalyticsV3 component added to the same
		// object.
		appModelObject.AddComponent<AnalyticsManagerClass>().googleAnalyticsV3 = appModelObject.AddComponent<GoogleAnalyticsV3>();
		appModelObject.AddComponent<SoundModelClass>().shopItemUpgrade = new AudioClip { name = "ShopItemUpgrade" };
		appModelObject.AddComponent<ShopModel>();
		NewsManagerClass newsManager = appModelObject.AddComponent<NewsManagerClass>();
		appModelObject.AddComponent<CoinManagerClass>();
		appModelObject.AddComponent<FPSHUD_OnGUI>();

		// Its fields are filled only at the end of Load, after the objects they point to have been
		// built.
		GameManagerClass gameManager = Make("GameManager", null).AddComponent<GameManagerClass>();

		// HUD with its dialogs and the special buttons.
		GameObject hudObject = Make("HUD", null);
		HUDClass hud = hudObject.AddComponent<HUDClass>();
		// Each dialog is an inactive child of HUD with a label child named Text holding its
		// message.
		hud.leaderboardsChangedDialog = Dialog("LeaderboardsChangedDialog", hudObject, "The leaderboards have changed");
		hud.coinsEarnedDialog = Dialog("CoinsEarnedDialog", hudObject, "Your treasure hunters found");
		hud.coinsEarnedLabel = Label("CoinsEarnedLabel", hud.coinsEarnedDialog, "");
		hud.cheatDetectedDialog = Dialog("CheatDetectedDialog", hudObject, "The clock was set back: your coins are gone");
		// The field name and the object name differ, so get and set use diamondsExplaindDialog
		// while a path such as HUD/DiamondsExplainedDialog uses the object name.
		hud.diamondsExplaindDialog = Dialog("DiamondsExplainedDialog", hudObject, "Diamonds buy any upgrade");
		newsManager.newsDialog = Dialog("NewsDialog", hudObject, "News");
		newsManager.newsLabel = Label("NewsLabel", newsManager.newsDialog, "");
		CoolDownClass iceBallButton = Make("IceBallButton", hudObject).AddComponent<CoolDownClass>();
		// CoolDownClass subtracts the player's profile reduction from these durations, so 20 s
		// with a reduction of 5 ends the ice ball cool-down after 15 s.
		iceBallButton.coolDownDuration = 20;
		iceBallButton.boostType = AppModel.BoostType.IceBall;
		CoolDownClass deathButton = Make("DeathButton", hudObject).AddComponent<CoolDownClass>();
		deathButton.coolDownDuration = 60;
		deathButton.boostType = AppModel.BoostType.Death;

		GameObject gameHUD = Make("GameHUD", null);
		// Stays hidden until GameManagerClass.StartMultiPlayerGame activates it, and it holds both
		// status displays.
		gameHUD.SetActive(false);

		// The two controllers and their fighters.
		PlayerControllerClass player = Make("Player", null).AddComponent<PlayerControllerClass>();
		// The HealthClass sits on the controller object and drives a status display placed under
		// GameHUD; the fighter later receives this same instance.
		player.healthClass = Health(player.gameObject, Status("PlayerStatus", gameHUD));
		// Special1 and Special2 on the player take their charges from the CoolDownClass on these
		// HUD buttons.
		player.playerSpecial1Button = iceBallButton.gameObject;
		player.playerSpecial2Button = deathButton.gameObject;
		EnemyControllerClass enemy = Make("Enemy", null).AddComponent<EnemyControllerClass>();
		enemy.healthClass = Health(enemy.gameObject, Status("EnemyStatus", gameHUD));
		enemy.gameManagerClass = gameManager;
		enemy.explosionPoint = Make("ExplosionPoint", enemy.gameObject);
		enemy.sounds = new AudioSource[] { enemy.gameObject.AddComponent<AudioSource>() };

		FighterModelClass[] fighters = new FighterModelClass[2];
		string[] names = { "PlayerFighter", "EnemyFighter" };
		// Index 0 builds the player's fighter and index 1 the enemy's; each ternary below picks
		// between them.
		for (int i=0; i<2; i++) {
			GameObject fighterObject = Make(names[i], null);
			fighterObject.tag = i == 0 ? "Player" : "Enemy";
			// The fighters start at x = -3 and x = 3, mirrored around the origin.
			fighterObject.transform.position = new Vector3(i == 0 ? -3 : 3, 0.162f, 0);
			// Both start facing right; the enemy turns toward the player once a game runs.
			fighterObject.transform.eulerAngles = new Vector3(0, 180, 0);
			FighterModelClass fighter = fighters[i] = fighterObject.AddComponent<FighterModelClass>();
			FighterProfileClass profile = fighter.profile = fighterObject.AddComponent<FighterProfileClass>();
			// Both fighters start with identical profile values.
			profile.health = 100;
			profile.power = 5;
			profile.weight = 1;
			profile.lowerArmScale = new Vector3(0.2f, 0.6f, 0.2f);
			profile.upperArmScale = new Vector3(0.2f, 0.6f, 0.2f);
			profile.legScale = new Vector3(0.25f, 0.8f, 0.25f);
			profile.bodyScale = new Vector3(0.6f, 1f, 0.4f);
			profile.buttonJumpPower = 300;
			profile.buttonJumpForwardPower = 100;
			profile.minAttackTime = 1;
			profile.maxAttackTime = 2;
			profile.hardAttackTime = 0.4f;
			profile.fighterNamePrefix = new string[] { "Crazy", "Mighty", "Silent" };
			profile.goldPerTreasureDrop = 10;
			// Position on Z and rotation about X and Y are frozen, so the body moves only in the
			// XY plane and turns only about Z.
			fighterObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			fighterObject.AddComponent<Animator>();
			fighterObject.AddComponent<AudioSource>();
			fighter.springJoint = fighterObject.AddComponent<SpringJoint>();
			// Links each fighter back to its controller, whose healthClass it shares.
			fighter.myController = i == 0 ? player.gameObject : enemy.gameObject;
			fighter.healthClass = i == 0 ? player.healthClass : enemy.healthClass;
			fighter.bloodSpurtPrefabs = bloodSpurts;
			fighter.bloodlessSpurtPrefabs = bloodlessSpurts;
			fighter.hitAudioClips = hitClips;
			fighter.iceSpurt = iceSpurt;
			fighter.specialAttack1IceBallPrefab = iceBallPrefab;
			fighter.specialAttack1CompagnionPrefab = Effect("IceCompagnion");
			fighter.specialAttack2CompagnionPrefab = Effect("LightningCompagnion");
			fighter.specialAttack2LightningPrefab = lightningPrefab;
			fighter.jumpSound = jumpSound;

			// GameManagerClass.StartMultiPlayerGame copies the body colour to the fighter's
			// status, so these colours also tint each side's status.
			Color bodyColor = i == 0 ? new Color(0.9f, 0.2f, 0.2f) : new Color(0.2f, 0.4f, 0.9f);
			Color limbColor = i == 0 ? new Color(1f, 0.8f, 0.6f) : new Color(0.9f, 0.7f, 0.5f);
			fighter.body = Part("Body", fighterObject, bodyColor);
			fighter.upperArmL = Part("UpperArmL", fighterObject, limbColor);
			fighter.upperArmR = Part("UpperArmR", fighterObject, limbColor);
			fighter.lowerArmL = Part("LowerArmL", fighterObject, limbColor);
			fighter.lowerArmR = Part("LowerArmR", fighterObject, limbColor);
			fighter.lowerLegL = Part("LowerLegL", fighterObject, limbColor);
			fighter.lowerLegR = Part("LowerLegR", fighterObject, limbColor);
			// Parts listed together share one colour: the body alone, all four arm parts together,
			// and both lower legs together.
			fighter.body.AddComponent<BodyPartsColoringClass>().partsWithSameColorArray = new Transform[] { fighter.body.transform };
			fighter.upperArmL.AddComponent<BodyPartsColoringClass>().partsWithSameColorArray = new Transform[] {
				fighter.upperArmL.transform, fighter.upperArmR.transform, fighter.lowerArmL.transform, fighter.lowerArmR.transform };
			fighter.lowerLegL.AddComponent<BodyPartsColoringClass>().partsWithSameColorArray = new Transform[] {
				fighter.lowerLegL.transform, fighter.lowerLegR.transform };
			// The fist and foot hang under the right lower arm and right lower leg, with the foot
			// moved 0.162 below its leg.
			fighter.fighterFist = Make("Fist", fighter.lowerArmR);
			fighter.fighterFoot = Make("Foot", fighter.lowerLegR);
			fighter.fighterFoot.transform.localPosition = new Vector3(0, -0.162f, 0);
			fighter.hips = Make("Hips", fighterObject).AddComponent<HipsTriggerClass>();
		}
		// The controllers receive their fighters only after the loop, when both have been built.
		player.fighterModel = fighters[0];
		enemy.fighterModel = fighters[1];

		// Drops, bonus texts, gold texts and the drop effect.
		DropManagerClass drops = Make("Drops", null).AddComponent<DropManagerClass>();
		drops.boxPrefab = Prefab("Box");
		// The box and the diamond prefab carry the same BoxClass and differ only by prefab.
		drops.boxPrefab.AddComponent<BoxClass>();
		drops.boxPrefab.AddComponent<Renderer>();
		drops.diamondPrefab = Prefab("Diamond");
		drops.diamondPrefab.AddComponent<BoxClass>();
		drops.diamondPrefab.AddComponent<Renderer>();
		drops.coinBoxFX = Effect("CoinBoxFX");
		drops.iceBoxFX = Effect("IceBoxFX");
		drops.buttonAppearFX = Effect("ButtonAppearFX");
		drops.firstDiamondDrop = 3;
		drops.diamondDropInterval = 10;

		BonusManager bonuses = Make("Bonuses", null).AddComponent<BonusManager>();
		bonuses.bonusPrefab = Prefab("BonusText");
		// BonusTextClass.createBonus takes its UILabel from its own object, so the prefab carries
		// both components.
		bonuses.bonusPrefab.AddComponent<UILabel>();
		bonuses.bonusPrefab.AddComponent<BonusTextClass>();

		AnimatedTextManager goldTexts = Make("GoldTexts", null).AddComponent<AnimatedTextManager>();
		goldTexts.textPrefab = Prefab("GoldText");
		goldTexts.textPrefab.AddComponent<UILabel>();

		SpecialDropEffectClass specialDrop = Make("SpecialDrop", null).AddComponent<SpecialDropEffectClass>();
		specialDrop.effect = Make("SpecialDropLabel", specialDrop.gameObject);
		specialDrop.effectLabel = specialDrop.effect.AddComponent<UILabel>();
		// The drop label starts hidden under SpecialDrop.
		specialDrop.effect.SetActive(false);

		// The start menu with the shop, and the menus and dialogs.
		StartMenuClass startMenu = Make("StartMenu", null).AddComponent<StartMenuClass>();
		// This GameObject is what GameManagerClass toggles when a game starts or is reset.
		startMenu.gameHUD = gameHUD;
		// The shop is a child of StartMenu, so deactivating the start menu hides it too.
		ShopClass shop = startMenu.shopClass = Make("Shop", startMenu.gameObject).AddComponent<ShopClass>();
		// This overload adds a plain child ParticleSystem rather than a separate prefab.
		shop.healthLabelEffect = Effect("HealthLabelEffect", shop.gameObject);
		shop.strengthLabelEffect = Effect("StrengthLabelEffect", shop.gameObject);
		shop.coinsPerSecondLabelEffect = Effect("CoinsPerSecondLabelEffect", shop.gameObject);
		shop.buttonFighterColor = new Color(0.9f, 0.3f, 0.3f);
		shop.buttonCoinsColor = new Color(1f, 0.8f, 0.1f);
		shop.buttonIceballColor = new Color(0.4f, 0.8f, 1f);
		shop.buttonDeathColor = new Color(0.5f, 0.2f, 0.7f);
		shop.coinsLabel = Label("Coins", shop.gameObject, "");
		shop.diamondsLabel = Label("Diamonds", shop.gameObject, "");
		shop.healthLabel = Label("Health", shop.gameObject, "");
		shop.strengthLabel = Label("Strength", shop.gameObject, "");
		shop.coinMultiplierLabel = Label("CoinMultiplier", shop.gameObject, "");
		// One button is built per shop item, so three items give ShopButton0 to ShopButton2 with
		// ids 0 to 2.
		int itemCount = appModelObject.GetComponent<ShopModel>().shopItems.Count;
		shop.shopButtons = new ShopButtonClass[itemCount];
		for (int i=0; i<itemCount; i++) {
			ShopButtonClass button = shop.shopButtons[i] = Make("ShopButton" + i, shop.gameObject).AddComponent<ShopButtonClass>();
			GameObject o = button.gameObject;
			button.id = i;
			// Every button has children with the same names, so commands reach them by path, for
			// example StartMenu/Shop/ShopButton0/Price.
			button.titleLabel = Label("Title", o, "");
			button.priceLabel = Label("Price", o, "");
			button.levelLabel = Label("Level", o, "");
			button.currentValue = Label("Current", o, "");
			button.nextArrow = Label("Arrow", o, "");
			button.nextValue = Label("Next", o, "");
			button.price2Label = Label("Price2", o, "");
			button.frameSprite = o.AddComponent<UISprite>();
			button.iconSprite = Make("Icon", o).AddComponent<UISprite>();
			button.iceBallCoolDownButtonClass = iceBallButton;
			button.deathCoolDownButtonClass = deathButton;
			button.playerControllerClass = player;
			button.upgradeEffect = Effect("UpgradeEffect", o);
			button.coinButton = Make("CoinButton", o).AddComponent<UIButton>();
			button.coinSprite = button.coinButton.gameObject.AddComponent<UISprite>();
			// Each of the three sub-buttons gets its own child named Frame, told apart by its
			// parent in a path.
			button.coinButtonFrame = Make("Frame", button.coinButton.gameObject).AddComponent<UISprite>();
			button.diamondButton = Make("DiamondButton", o).AddComponent<UIButton>();
			button.diamondSprite = button.diamondButton.gameObject.AddComponent<UISprite>();
			button.diamondButtonFrame = Make("Frame", button.diamondButton.gameObject).AddComponent<UISprite>();
			button.adButton = Make("AdButton", o).AddComponent<UIButton>();
			button.adSprite = button.adButton.gameObject.AddComponent<UISprite>();
			button.adButtonFrame = Make("Frame", button.adButton.gameObject).AddComponent<UISprite>();
			button.adLabel = Label("AdLabel", button.adButton.gameObject, "Watch");
		}

		RateItClass rateIt = startMenu.rateItClass = Make("RateIt", null).AddComponent<RateItClass>();
		rateIt.dialog1 = Dialog("RateDialog1", rateIt.gameObject, "Do you like this game?");
		rateIt.dialog2 = Dialog("RateDialog2", rateIt.gameObject, "Please rate us in the store");
		rateIt.dialog3 = Dialog("RateDialog3", rateIt.gameObject, "Tell us what to improve by e-mail?");
		// The whole RateIt object starts inactive, so its three dialogs stay hidden with it.
		rateIt.gameObject.SetActive(false);

		ShopIAPClass shopIAP = startMenu.shopIAPClass = Make("ShopIAP", null).AddComponent<ShopIAPClass>();
		shopIAP.titleLabel = Label("Title", shopIAP.gameObject, "");
		shopIAP.gameObject.SetActive(false);

		AutoPlayShopButtonClass autoPlay = Make("AutoPlay", null).AddComponent<AutoPlayShopButtonClass>();
		// AutoPlay itself stays active; only its dialog is inactive, and the dialog holds the
		// diamond and ad buttons.
		autoPlay.dialog = Dialog("AutoPlayDialog", autoPlay.gameObject, "Let the fighter fight by itself");
		autoPlay.diamondButton = Make("DiamondButton", autoPlay.dialog).AddComponent<UIButton>();
		autoPlay.adButton = Make("AdButton", autoPlay.dialog).AddComponent<UIButton>();

		FreeTwoPlayerClass freeTwoPlayer = Make("FreeTwoPlayer", null).AddComponent<FreeTwoPlayerClass>();
		freeTwoPlayer.dialogLabel = Label("Text", freeTwoPlayer.gameObject, "");
		freeTwoPlayer.okButton = Make("OKButton", freeTwoPlayer.gameObject);
		freeTwoPlayer.unlimitedButton = Make("UnlimitedButton", freeTwoPlayer.gameObject);
		freeTwoPlayer.gameObject.SetActive(false);

		GameObject pauseMenu = Make("PauseMenu", null);
		pauseMenu.AddComponent<PauseMenuClass>();
		// The pause menu starts inactive.
		pauseMenu.SetActive(false);

		// Set last, after the player, enemy, HUD and start menu all exist.
		gameManager.playerClass = player;
		gameManager.enemyClass = enemy;
		gameManager.hud = hud;
		gameManager.startMenu = startMenu;

		EngineHost.ActivateScene();
	}

	/// <summary>
	/// Without a parent the object is a scene root, which Find can reach by its name alone.
	/// </summary>
	static GameObject Make(string name, GameObject parent){
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Like Make but without a parent, and registered through EngineHost.MakePrefab.
	/// </summary>
	static GameObject Prefab(string name){
		GameObject go = new GameObject(name);
		EngineHost.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// A particle effect prefab whose renderer draws over the UI.
	/// </summary>
	static GameObject Effect(string name){
		// Each effect prefab gets a particle system, a renderer with a new material of its own,
		// and a SetRenderQueue.
		GameObject go = Prefab(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<Renderer>().sharedMaterial = new Material();
		go.AddComponent<SetRenderQueue>();
		return go;
	}

	/// <summary>
	/// Unlike the one-argument Effect, this makes a child object with only a ParticleSystem and
	/// returns that component.
	/// </summary>
	static ParticleSystem Effect(string name, GameObject parent){
		return Make(name, parent).AddComponent<ParticleSystem>();
	}

	static UILabel Label(string name, GameObject parent, string text){
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Returns the dialog inactive, with the message in a child label named Text.
	/// </summary>
	static GameObject Dialog(string name, GameObject parent, string text){
		GameObject dialog = Make(name, parent);
		dialog.AddComponent<MN_ActivationClass>();
		dialog.AddComponent<Renderer>();
		Label("Text", dialog, text);
		dialog.SetActive(false);
		return dialog;
	}

	/// <summary>
	/// Each body part gets a renderer tinted with the given colour and a collider of its own.
	/// </summary>
	static GameObject Part(string name, GameObject fighter, Color color){
		GameObject part = Make(name, fighter);
		part.AddComponent<Renderer>().material.color = color;
		part.AddComponent<Collider>();
		return part;
	}

	/// <summary>
	/// The HealthClass goes on the controller, not on the fighter object.
	/// </summary>
	static HealthClass Health(GameObject controller, FighterStatusClass status){
		HealthClass health = controller.AddComponent<HealthClass>();
		health.fighterStatus = status;
		return health;
	}

	static FighterStatusClass Status(string name, GameObject parent){
		GameObject o = Make(name, parent);
		FighterStatusClass status = o.AddComponent<FighterStatusClass>();
		status.fighterBox = Make("Box", o).AddComponent<UISprite>();
		status.fighterBar = Make("Bar", o).AddComponent<UISprite>();
		status.progressBar = Make("ProgressBar", o).AddComponent<UIProgressBar>();
		// Initial texts match the profiles set in Load: the name comes from the status name, hit
		// points 100 and strength 5.
		status.fighterName = Label("Name", o, name == "PlayerStatus" ? "Player" : "Enemy");
		status.hitPointsLabel = Label("HitPoints", o, "100");
		status.strengthLabel = Label("Strength", o, "5");
		return status;
	}
}
