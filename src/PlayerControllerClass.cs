using UnityEngine;

/// <summary>
/// The player's side of the fight: its two special buttons throw an ice ball (special 1) or
/// strike the opponent with lightning (special 2) while their cool-down buttons hold a charge.
/// </summary>
public class PlayerControllerClass : MonoBehaviour {
	public FighterModelClass fighterModel;
	public HealthClass healthClass;
	public GameObject playerSpecial1Button;
	public GameObject playerSpecial2Button;

	void Start () {
		playerSpecial1Button.GetComponent<CoolDownClass>().SetStock(AppModel.Instance.iceBallStock);
		playerSpecial2Button.GetComponent<CoolDownClass>().SetStock(AppModel.Instance.deathStock);
	}

	public void Special1(){
		if (playerSpecial1Button.GetComponent<CoolDownClass>().Use()) {
			fighterModel.StartSpecialAttack1(0, fighterModel.profile.iceBallPowerLevel);
		}
	}

	public void Special2(){
		if (playerSpecial2Button.GetComponent<CoolDownClass>().Use()) {
			fighterModel.StartSpecialAttack2();
		}
	}

	public void DidHit(){
		fighterModel.currentAttackHasHit = true;
	}

	public void LightOpponent(){
		AppModel.Instance.gameManager.enemyClass.fighterModel.GetHitByLightning();
	}
}
