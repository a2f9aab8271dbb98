using UnityEngine;
using System.Collections;

/// <summary>
/// Starts and ends games, and holds the scene's fighters and menus for the other scripts.
/// </summary>
public class GameManagerClass : MonoBehaviour {
	public PlayerControllerClass playerClass;
	public EnemyControllerClass enemyClass;
	public HUDClass hud;
	public StartMenuClass startMenu;

	void Awake () {
		AppModel.Instance.gameManager = this;
	}

	/// <summary>
	/// Moves the main camera to and fro for a moment, further for a higher strength, then puts it
	/// back.
	/// </summary>
	public IEnumerator Shake(int strength){
		Transform cameraTransform = Camera.main.transform;
		Vector3 startPosition = cameraTransform.position;
		for (int i=0; i<6; i++) {
			float offset = (i%2==0 ? 0.1f : -0.1f) * strength;
			cameraTransform.position = startPosition + new Vector3(offset, offset, 0);
			yield return new WaitForSeconds(0.05f);
		}
		cameraTransform.position = startPosition;
	}

	public void StartMultiPlayerGame(){
		AppModel.Instance.gameMode = AppModel.Mode.TwoPlayer;
		AppModel.Instance.playerScore = 0;
		AppModel.Instance.enemyScore = 0;
		AppModel.Instance.isGameRunning = true;
		AppModel.Instance.isGameOver = false;
		AppModel.Instance.isRoundOver = false;
		AppModel.Instance.isPaused = false;
		startMenu.gameObject.SetActive(false);
		startMenu.gameHUD.SetActive(true);
		enemyClass.ShowAll();
		// Bonus texts take the status colour, so each status shows its fighter's body colour.
		playerClass.healthClass.fighterStatus.color = playerClass.fighterModel.body.renderer.material.color;
		enemyClass.healthClass.fighterStatus.color = enemyClass.fighterModel.body.renderer.material.color;
	}

	public void ResetGame(bool showStartMenu){
		AppModel.Instance.isGameRunning = false;
		Time.timeScale = 1.0f;
		AppModel.Instance.bonusManager.CancelAllTexts();
		enemyClass.Reset();
		startMenu.gameHUD.SetActive(false);
		startMenu.gameObject.SetActive(showStartMenu);
		if(showStartMenu) startMenu.shopClass.UpdateShopInfo(true);
	}

	public bool isFireTV(){
		return AppModel.Instance.isFireTV;
	}
}
