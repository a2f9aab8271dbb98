using UnityEngine;

/// <summary>
/// A dropped box or diamond; DropManagerClass sets its contents and resolves it once.
/// </summary>
public class BoxClass : MonoBehaviour {
	public AppModel.BoostType boostType;
	public AppModel.TweakType tweakType;
	public bool hasBeenResolved = false;
}
