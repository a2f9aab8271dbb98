/*
 * Holds the HUD's dialogs and coins-earned label, which Scene.Load fills in.
 */
using UnityEngine;

public class HUDClass : MonoBehaviour {
	public GameObject leaderboardsChangedDialog;
	public GameObject coinsEarnedDialog;
	public UILabel coinsEarnedLabel;
	public GameObject cheatDetectedDialog;
	public GameObject diamondsExplaindDialog;
}
