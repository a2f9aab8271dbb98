using UnityEngine;
using System.Collections;

/// <summary>
/// Shows which shop item a resolved box raised, at the box, for a moment.
/// </summary>
public class SpecialDropEffectClass : MonoBehaviour {
	public GameObject effect;
	public UILabel effectLabel;
	public float displayTime = 2.0f;

	void Awake () {
		AppModel.Instance.specialDropEffectClass = this;
	}

	public void ShowSpecialDropEffect(ShopItem shopItem, Vector3 position){
		effectLabel.text = shopItem.title + " Lvl " + shopItem.level;
		effect.transform.position = position;
		effect.SetActive(true);
		StartCoroutine(HideEffect());
	}

	IEnumerator HideEffect(){
		yield return new WaitForSeconds(displayTime);
		effect.SetActive(false);
	}
}
