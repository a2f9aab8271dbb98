/*
 * Pauses by zeroing Time.timeScale and showing this menu; Continue restores the HUD and normal
 * time, while Abort hides the menu and resets the game.
 */
using UnityEngine;

public class PauseMenuClass : MonoBehaviour {
	
	public void ShowPauseMenu(){
		Time.timeScale = 0.0f;
		transform.gameObject.SetActive(true);
	}
	
	public void ContinueButtonClick(){
		transform.gameObject.SetActive(false);
		AppModel.Instance.gameManager.startMenu.gameHUD.SetActive(true);
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
	
	public void AbortButtonClick(){
		transform.gameObject.SetActive(false);
		AppModel.Instance.gameManager.ResetGame(true);
	}
}
