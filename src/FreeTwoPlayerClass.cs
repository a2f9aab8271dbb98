/*
 * Gates two-player games behind a count of free rounds stored in AppModel.
 * CheckMultiPlayerLimitation starts the game at once if unlimited play is unlocked. Otherwise it
 * refills the count to 3 when more than 12 hours have passed since the stored timestamp and shows
 * the dialog, whose OK spends a round, saves and starts the game.
 */
using UnityEngine;
using System;

public class FreeTwoPlayerClass : MonoBehaviour {
	
	public GameObject okButton;
	public GameObject unlimitedButton;
	
	public UILabel dialogLabel;
	
	
	public void CheckMultiPlayerLimitation(){
		if(AppModel.Instance.freeTwoPlayerUnlocked){
			AppModel.Instance.gameManager.StartMultiPlayerGame();
			return;
		}
		
		// timeOfLastTwoPlayer holds a DateTime.ToBinary value as a decimal string, written by OK;
		// Convert.ToInt64 parses it back.
		float hours = (float)(DateTime.UtcNow - DateTime.FromBinary(Convert.ToInt64(AppModel.Instance.timeOfLastTwoPlayer))).TotalHours;
		
		if(hours > 12){
			// replenish every 12 hours
			AppModel.Instance.freeTwoPlayerRounds = 3;
		}
		
		Show();
	}
	
	
	public void Show(){
		if(AppModel.Instance.freeTwoPlayerRounds <1){
			okButton.SetActive(false);
			dialogLabel.text = "Come back tomorrow for free rounds or consider supporting Fighter Physics with purchasing unlimited Two-Player games";
			UICamera.selectedObject = unlimitedButton;
		} else {
			
			dialogLabel.text = "You can play " + AppModel.Instance.freeTwoPlayerRounds + " more times today";
			UICamera.selectedObject = okButton;
		}
		
		gameObject.SetActive(true);
	}
	public void BuyUnlimited(){
		gameObject.SetActive(false);
		AppModel.Instance.gameManager.startMenu.shopIAPClass.Show("BUY UNLIMITED");
	}
	public void OK(){
		
		gameObject.SetActive(false);
		
		
		AppModel.Instance.freeTwoPlayerRounds--;
		AppModel.Instance.timeOfLastTwoPlayer = DateTime.UtcNow.ToBinary().ToString();
		AppModel.Instance.SaveGameState();
		
		AppModel.Instance.gameManager.StartMultiPlayerGame();
	}
	public void Cancel(){
		gameObject.SetActive(false);
	}
}
