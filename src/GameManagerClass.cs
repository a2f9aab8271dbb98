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

	private int shakesRunning = 0;
	private Vector3 cameraRestPosition;

	/// <summary>
	/// Moves the main camera to and fro for a moment, further for a higher strength, then puts it
	/// back. A shake that starts during another keeps the first one's rest position.
	/// </summary>
	public IEnumerator Shake(int strength){
		Transform cameraTransform = Camera.main.transform;
		if (shakesRunning++ == 0) cameraRestPosition = cameraTransform.position;
		for (int i=0; i<6; i++) {
			float offset = (i%2==0 ? 0.1f : -0.1f) * strength;
			cameraTransform.position = cameraRestPosition + new Vector3(offset, offset, 0);
			yield return new WaitForSeconds(0.05f);
		}
		shakesRunning--;
		cameraTransform.position = cameraRestPosition;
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
