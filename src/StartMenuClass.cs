/*
 * Holds inspector references only and has no behaviour of its own.
 */
using UnityEngine;

public class StartMenuClass : MonoBehaviour {
	public ShopClass shopClass;
	public RateItClass rateItClass;
	public GameObject gameHUD;
	public ShopIAPClass shopIAPClass;
}
