using UnityEngine;

/// <summary>
/// The in-app purchase dialog. There is no store here, so it only shows what is offered.
/// </summary>
public class ShopIAPClass : MonoBehaviour {
	public UILabel titleLabel;

	public void Show(string title){
		titleLabel.text = title;
		gameObject.SetActive(true);
	}
}
