using UnityEngine;

/// <summary>
/// A fighter's hit points, shown on its status bar and label.
/// </summary>
public class HealthClass : MonoBehaviour {
	public FighterStatusClass fighterStatus;
	public float lastHitTime = 0;
	private float maxHealth = 100;
	private float health = 100;

	public void ResetHealth(float max){
		maxHealth = max;
		health = max;
		UpdateStatus();
	}

	public void ApplyDamage(float damage){
		health = Mathf.Max(0, health - damage);
		lastHitTime = Time.timeSinceLevelLoad;
		UpdateStatus();
	}

	void UpdateStatus(){
		fighterStatus.progressBar.value = health / maxHealth;
		fighterStatus.hitPointsLabel.text = AppModel.Instance.CreateFormattedStringFrom(health);
	}
}
