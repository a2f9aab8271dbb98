/*
 * Registers itself as AppModel.Instance.coinManager when it wakes.
 */
using UnityEngine;

public class CoinManagerClass : MonoBehaviour {

	void Awake () {
		AppModel.Instance.coinManager = this;
	}
}
