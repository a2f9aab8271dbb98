using UnityEngine;
using System;

/// <summary>
/// A special button's charges. A use takes a charge and starts the cool-down; once the cool-down
/// has passed since the last use, the charges are full again. The duration is shortened by what
/// the Faster shop item set on the player's profile.
/// </summary>
public class CoolDownClass : MonoBehaviour {
	public float coolDownDuration = 20;
	public AppModel.BoostType boostType = AppModel.BoostType.IceBall;
	public bool isCoolDownActive = false;
	private int stock = 0;
	private int charges = 0;
	private float lastUsageTime = 0;

	void Update () {
		DurationHasChanged();
	}

	float EffectiveDuration(){
		FighterProfileClass profile = AppModel.Instance.gameManager.playerClass.fighterModel.profile;
		if (boostType == AppModel.BoostType.Death)
			return coolDownDuration - profile.deathCooldownReduction;
		return coolDownDuration - profile.iceBallCooldownReduction;
	}

	public void SetStock(int newStock){
		stock = newStock;
		if (!isCoolDownActive)
			charges = stock;
	}

	public bool Use(){
		if (charges < 1)
			return false;
		charges--;
		isCoolDownActive = true;
		lastUsageTime = Time.timeSinceLevelLoad;
		return true;
	}

	public void EndCoolDown(){
		isCoolDownActive = false;
		charges = stock;
	}

	public void DurationHasChanged(){
		if (isCoolDownActive && Time.timeSinceLevelLoad - lastUsageTime >= EffectiveDuration())
			EndCoolDown();
	}

	/// <summary>
	/// The last use as DateTime.ToBinary text, or empty while no cool-down runs.
	/// </summary>
	public string GetLastUsage(){
		if (!isCoolDownActive)
			return string.Empty;
		return DateTime.UtcNow.AddSeconds(lastUsageTime - Time.timeSinceLevelLoad).ToBinary().ToString();
	}

	/// <summary>
	/// Restores a cool-down that was running at that time; the time away counts toward it.
	/// </summary>
	public void SetLastUsage(string lastUsage){
		if (lastUsage == string.Empty)
			return;
		DateTime usage = DateTime.FromBinary(Convert.ToInt64(lastUsage));
		lastUsageTime = Time.timeSinceLevelLoad - (float)(DateTime.UtcNow - usage).TotalSeconds;
		isCoolDownActive = true;
		charges = 0;
		DurationHasChanged();
	}
}
