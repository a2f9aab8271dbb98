/*
 * Exercises fighters through typed command lines and timed waits. The tests cover the enemy's
 * turning, attacks and hard hits, its pause, hide and reset behaviour, ice-ball freezes and
 * lightning, the spin's body settings, generated opponents and their Epic colours, pooled hit
 * effects with their sounds, and pooled bonus texts. The constructor stocks one ice ball and one
 * death and lets 0.1 s pass; StartGame answers the free two-player check so that a game runs. The
 * static properties read the live enemy controller, fighter model, animator and health bar, so
 * each assertion sees the state that the preceding Run advanced.
 */
using UnityEngine;
using Xunit;

public class FightTests : SceneTest {
	public FightTests(){
		Run("set AppModel iceBallStock 1", "set AppModel deathStock 1", "wait 0.1");
	}

	static void StartGame(){
		Run("send FreeTwoPlayer CheckMultiPlayerLimitation", "send FreeTwoPlayer OK");
	}

	static EnemyControllerClass Enemy { get { return Model.gameManager.enemyClass; } }
	static FighterModelClass EnemyFighter { get { return Enemy.fighterModel; } }
	static Animator EnemyAnimator { get { return EnemyFighter.GetComponent<Animator>(); } }
	static UIProgressBar EnemyBar { get { return Enemy.healthClass.fighterStatus.progressBar; } }

	/// <summary>
	/// The material colour of the body renderer is what freezing, lightning and Epic colouring
	/// change, so tests read it before and after each effect.
	/// </summary>
	static Color BodyColor(FighterModelClass fighter){
		return fighter.body.renderer.material.color;
	}

	[Fact]
	public void TheEnemyTurnsAttacksJumpsAndHitsHardAfterAHit(){
		StartGame();
		Assert.True(Model.isGameRunning);
		Run("wait 0.4");
		// At 0.4 s the enemy faces 180 degrees, and by 0.9 s it has turned to 0.
		Assert.Equal(180, EnemyFighter.transform.eulerAngles.y);
		Run("wait 0.5");
		Assert.Equal(0, EnemyFighter.transform.eulerAngles.y);

		Run("wait 1.2");
		// About 2.1 s in, the enemy attacks with an upward velocity of 300.
		Assert.True(Enemy.isAttacking);
		Assert.Equal(1, EnemyAnimator.GetInteger("isAttacking"));
		Assert.Equal(300, EnemyFighter.rigidbody.velocity.y);
		// Advances in steps of about 1/60 s for at most 120 frames, roughly two seconds, so an
		// attack that never ends fails the next assert instead of looping forever.
		for (int frame=0; frame<120 && Enemy.isAttacking; frame++) Run("wait 0.0167");
		Assert.False(Enemy.isAttacking);
		Assert.Equal(0, EnemyAnimator.GetInteger("isAttacking"));

		// A reported hit plus one point of damage to the player makes the enemy hit hard within
		// 0.1 s, then start an attack that is over by 0.45 s.
		Run("send Enemy DidHit");
		Model.gameManager.playerClass.healthClass.ApplyDamage(1);
		Run("wait 0.1");
		Assert.True(Enemy.isHittingHard);
		Run("wait 0.15");
		Assert.True(Enemy.isAttacking);
		Run("wait 0.2");
		Assert.False(Enemy.isAttacking);
	}

	[Fact]
	public void TheEnemyFacesThePlayerUnlessThePlayerComesBackInFront(){
		StartGame();
		Run("set PlayerFighter position 5,0,0", "wait 1");
		Assert.Equal(180, EnemyFighter.transform.eulerAngles.y);
		// A 0.3 s visit to x -3 before returning to x 5 still leaves the enemy facing 180.
		Run("set PlayerFighter position -3,0,0", "wait 0.3", "set PlayerFighter position 5,0,0", "wait 0.5");
		Assert.Equal(180, EnemyFighter.transform.eulerAngles.y);
	}

	[Fact]
	public void TheEnemyRestsWhilePausedOrHiddenAndResets(){
		StartGame();
		// While paused for 3 s, the enemy neither attacks nor turns away from 180.
		Run("set AppModel isPaused true", "wait 3");
		Assert.Equal(0, EnemyAnimator.GetInteger("isAttacking"));
		Assert.Equal(180, EnemyFighter.transform.eulerAngles.y);

		// HideAll disables the body renderer, makes the body kinematic and parks it at y -100; the
		// enemy does not attack over the following 3 s.
		Run("set AppModel isPaused false", "send Enemy HideAll", "wait 3");
		Assert.Equal(0, EnemyAnimator.GetInteger("isAttacking"));
		Assert.False(EnemyFighter.body.renderer.enabled);
		Assert.True(EnemyFighter.rigidbody.isKinematic);
		Assert.Equal(-100, EnemyFighter.transform.position.y);

		Run("send Enemy ShowAll");
		Assert.True(EnemyFighter.body.renderer.enabled && EnemyFighter.lowerLegL.collider.enabled);
		Assert.False(EnemyFighter.rigidbody.isKinematic);

		// Reset must undo both a changed power and 50 damage, restoring power 5, health 100, a
		// full bar and the start position.
		EnemyFighter.profile.power = 9;
		Enemy.healthClass.ApplyDamage(50);
		Run("send Enemy Reset");
		Assert.Equal(5, EnemyFighter.profile.power);
		Assert.Equal(100, EnemyFighter.profile.health);
		Assert.Equal(1, EnemyBar.value);
		Assert.Equal(new Vector3(3, 0.162f, 0).ToString(), EnemyFighter.transform.position.ToString());
	}

	[Fact]
	public void AnIceBallDamagesShakesAndFreezesTheEnemyForFiveSeconds(){
		StartGame();
		Color ownColor = BodyColor(EnemyFighter);
		Vector3 cameraPosition = Camera.main.transform.position;
		Run("send Player Special1", "wait 0.05");
		GameObject iceBall = EngineHost.FindObject("Iceball");
		Assert.Equal("Player", iceBall.tag);
		// A damage of 25 against 100 health gives the expected bar of 0.75 and label of 75.
		iceBall.GetComponent<IceBallClass>().iceBallDamage = 25;
		// The trigger is sent directly, so the test does not depend on the ball's flight.
		Run("send EnemyFighter OnTriggerEnter Iceball");
		Assert.Equal(0.75f, EnemyBar.value);
		Assert.Equal("75", Enemy.healthClass.fighterStatus.hitPointsLabel.text);
		Assert.True(EnemyFighter.isFrozen);
		Assert.Equal(RigidbodyConstraints.FreezeAll, EnemyFighter.rigidbody.constraints);
		Assert.Equal(Color.white, BodyColor(EnemyFighter));
		Assert.Contains(Find<BonusManager>("Bonuses").GetComponentsInChildrenTexts(), t => t == "COMBO-HIT -25");
		// The hit shakes the camera, and after one second the camera is back at exactly its old
		// position.
		Assert.NotEqual(cameraPosition.ToString(), Camera.main.transform.position.ToString());

		Run("wait 1");
		Assert.Equal(cameraPosition.ToString(), Camera.main.transform.position.ToString());
		Run("wait 4.1");
		Assert.False(EnemyFighter.isFrozen);
		Assert.Equal(ownColor, BodyColor(EnemyFighter));
		// Once the freeze ends, the constraints return to the usual lock: position Z and rotations
		// X and Y.
		Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, EnemyFighter.rigidbody.constraints);

		// A second freeze during the first holds for its own five seconds.
		Run("send EnemyFighter Freeze true", "wait 3", "send EnemyFighter Freeze true", "wait 2.5");
		// The second freeze starts at 3 s and runs to 8 s, so the fighter is frozen at 5.5 s and
		// thawed at 8.1 s.
		Assert.True(EnemyFighter.isFrozen);
		Run("wait 2.6");
		Assert.False(EnemyFighter.isFrozen);
	}

	[Fact]
	public void LightningBlackensThenStrikesAndTheFreezeKeepsTheBodysOwnColours(){
		StartGame();
		Color ownColor = BodyColor(EnemyFighter);
		Vector3 cameraPosition = Camera.main.transform.position;
		Run("send Player Special1", "wait 0.05", "send EnemyFighter OnTriggerEnter Iceball", "send Player Special2");
		Assert.True(EnemyFighter.isFrozen);
		// Lightning cast on a frozen enemy turns the body black while the freeze still holds.
		Assert.Equal(Color.black, BodyColor(EnemyFighter));
		Run("wait 0.9");
		// At 0.9 s only the ice ball's damage shows; the strike lands between 0.9 s and 1.1 s.
		Assert.Equal(0.9f, EnemyBar.value, 3);
		Run("wait 0.2");
		// 10 from the ice ball, then 69% of the profile's 100 health.
		Assert.Equal(0.21f, EnemyBar.value, 3);
		Run("wait 4");
		// After four more seconds both effects are over: the body shows its own colour, neither
		// white nor black, and the camera is back.
		Assert.Equal(ownColor, BodyColor(EnemyFighter));
		Assert.Equal(cameraPosition.ToString(), Camera.main.transform.position.ToString());
	}

	[Fact]
	public void TheSpinSetsAndRestoresTheBody(){
		Run("send PlayerFighter StartSpecialAttack3");
		Rigidbody body = Model.gameManager.playerClass.fighterModel.rigidbody;
		// During the spin, rotation Y is freed and position Y is locked, with no angular drag and
		// a maximum angular velocity of 100; stopping restores drag 1 and a limit of 10.
		Assert.Equal(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, body.constraints);
		Assert.Equal(0, body.angularDrag);
		Assert.Equal(100, body.maxAngularVelocity);
		Run("send PlayerFighter StopSpecialAttack3");
		Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, body.constraints);
		Assert.Equal(1, body.angularDrag);
		Assert.Equal(10, body.maxAngularVelocity);
	}

	[Fact]
	public void ANewOpponentIsGeneratedForItsLevelAndColouredInEpic(){
		FighterProfileClass profile = EnemyFighter.profile;
		Run("send EnemyFighter GenerateFighter 7 true");
		string name = profile.fighterName;
		float health = profile.health;
		Assert.StartsWith("Boss ", name);
		Assert.InRange(profile.scale, 1.5f, 2f);
		Assert.True(health > 150);
		// Generating the same level a second time must give the same name and health, so the
		// values depend only on the arguments.
		Run("send EnemyFighter GenerateFighter 7 true");
		Assert.Equal(name, profile.fighterName);
		Assert.Equal(health, profile.health);

		Run("send Enemy Reset");
		Assert.Equal(profile.scale, EnemyFighter.transform.localScale.x);
		// Reset applies the profile's scale to the transform and hangs the lower arm below -0.11
		// by half its y scale; a y scale of 0.2, for example, puts it at -0.21.
		Assert.Equal(-0.11f - profile.lowerArmScale.y / 2, EnemyFighter.lowerArmL.transform.localPosition.y, 4);
		Run("send EnemyFighter Reset");
		// Resetting the fighter itself clears the generated profile back to an empty name, 100
		// health and scale 1.
		Assert.Equal(string.Empty, profile.fighterName);
		Assert.Equal(100, profile.health);
		Assert.Equal(1, profile.scale);

		// The first random hue of a seed colours the body; find a progress whose body hue is flipped.
		int progress = 0;
		int hue = 0;
		// Reseeds with randomSeed plus each progress and draws a hue until one lies above 200. The
		// loop steps one past the match, so a hit at progress 2 exits with 3, and progress - 1
		// below gives 2 back.
		for (; hue <= 200 || hue >= 256; progress++) {
			UnityEngine.Random.seed = Model.randomSeed + progress;
			hue = UnityEngine.Random.Range(0, 256);
		}
		Run("set AppModel gameMode Epic", "set AppModel epicProgress " + (progress - 1), "send Enemy ShowAll");
		Color body = BodyColor(EnemyFighter);
		// A drawn hue of 230, for example, is expected as the full-saturation colour of hue 50.
		// Only r, g and b are compared, to three places.
		Color expected = AppModel.ColorFromHSV(hue - 180, 1, 1, 1);
		Assert.Equal(expected.r, body.r, 3);
		Assert.Equal(expected.g, body.g, 3);
		Assert.Equal(expected.b, body.b, 3);
		Assert.Equal(EnemyFighter.upperArmR.renderer.material.color, EnemyFighter.lowerArmL.renderer.material.color);
		Assert.NotEqual(new Color(0.9f, 0.7f, 0.5f), EnemyFighter.lowerArmL.renderer.material.color);
	}

	[Fact]
	public void HitEffectsPlayFromThePoolWithTheirSounds(){
		FighterModelClass player = Model.gameManager.playerClass.fighterModel;
		AudioSource audio = player.audio;
		Run("send PlayerFighter PlayBloodSpurt 1 1,2,0");
		GameObject spurt = EngineHost.FindObject("BloodSpurt1(Clone)");
		Assert.True(spurt.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(new Vector3(1, 2, 0).ToString(), spurt.transform.position.ToString());
		// Spurt index 1 plays a pooled BloodSpurt1 clone at the given point, together with hit
		// clip 1.
		Assert.Same(player.hitAudioClips[1], audio.lastOneShot);

		Run("set AppModel bloodEnabled false", "send PlayerFighter PlayBloodSpurt 0 1,2,0");
		// With blood disabled, index 0 plays the bloodless variant instead, and the bloody one
		// stays idle.
		Assert.True(EngineHost.FindObject("BloodlessSpurt0(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(EngineHost.FindObject("BloodSpurt0(Clone)").GetComponent<ParticleSystem>().isPlaying);

		int played = audio.oneShotCount;
		// Two jump sounds in the same instant and a third 0.03 s later play once; a fourth at 0.06
		// s plays, so the allowed gap lies between 0.03 s and 0.06 s.
		Run("send PlayerFighter PlayJumpSound", "send PlayerFighter PlayJumpSound", "wait 0.03", "send PlayerFighter PlayJumpSound");
		Assert.Equal(played + 1, audio.oneShotCount);
		Assert.Same(player.jumpSound, audio.lastOneShot);
		Run("wait 0.03", "send PlayerFighter PlayJumpSound");
		Assert.Equal(played + 2, audio.oneShotCount);
	}

	[Fact]
	public void BonusTextsComeFromThePoolFlyToTheStatusAndFreeThemselves(){
		StartGame();
		FighterStatusClass status = Enemy.healthClass.fighterStatus;
		// The enemy's status, and its box, take the enemy body's colour.
		Assert.Equal(BodyColor(EnemyFighter), status.color);
		Assert.Equal(status.color, status.fighterBox.color);
		Transform bonuses = Find<BonusManager>("Bonuses").transform;

		EnemyFighter.ReportDamage("punch", 5, EnemyFighter.transform);
		BonusTextClass first = bonuses.GetChild(0).GetComponent<BonusTextClass>();
		Assert.Equal("-5", first.GetComponent<UILabel>().text);
		Assert.Equal(status.color, first.GetComponent<UILabel>().color);
		EnemyFighter.ReportDamage("punch", 6, EnemyFighter.transform);
		// Each damage report takes its own text while earlier texts are still in use.
		Assert.Equal(2, bonuses.childCount);

		Run("wait 1.05");
		// After 1.05 s the first text has reached the status's x and y and has returned itself to
		// the pool as inactive.
		Assert.Equal(status.transform.position.ToString(), new Vector3(first.transform.position.x, first.transform.position.y, status.transform.position.z).ToString());
		Assert.False(first.isInUse);
		Assert.False(first.gameObject.activeSelf);
		EnemyFighter.ReportDamage("punch", 7, EnemyFighter.transform);
		// The third report reuses the freed first text instead of adding a child.
		Assert.Equal(2, bonuses.childCount);
		Assert.True(first.isInUse);

		Run("send Bonuses CancelAllTexts");
		// CancelAllTexts frees a text that is still in flight.
		Assert.False(first.isInUse || first.gameObject.activeSelf);
	}
}

static class BonusTexts {
	/// <summary>
	/// Collects the UILabel text of each child of the bonus manager in child order, so tests can
	/// search the texts on show.
	/// </summary>
	public static string[] GetComponentsInChildrenTexts(this BonusManager manager){
		string[] texts = new string[manager.transform.childCount];
		for (int i=0; i<texts.Length; i++) texts[i] = manager.transform.GetChild(i).GetComponent<UILabel>().text;
		return texts;
	}
}
