using UnityEngine;

/// <summary>
/// Serializable so the achievement list can be edited in the inspector on AchievementModel.
/// </summary>
[System.Serializable]
public class Achievement {
	public string title;//should be taken from social platform directly
	public AchievementType type;//if level progress counter is level, if special exact value...
	public string socialID;
	public int level;
	public int bonus;//can be a special request or diamonds, whatever you like....
	public int value;
	public bool exactValue;//if exactValue is set true it is not done with >= but with the == value..., used for attemptsLeft for example...
	
	public bool accomplished;

	public Achievement() {
		
	}
}

public class AchievementModel : MonoBehaviour {
	//full len size
	public Achievement[] socialAchievements;

	// Use this for initialization
	void Awake () {
		// Registers in Awake so other components can reach it through AppModel as early as their
		// Start.
		AppModel.Instance.achievementModel = this;
	}
	
}
