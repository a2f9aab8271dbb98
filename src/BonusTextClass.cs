using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled floating text: it flies to its target, then hides and frees itself for reuse.
/// </summary>
public class BonusTextClass : MonoBehaviour {
	public bool isInUse = false;
	public float displayTime = 1.0f;

	public void createBonus(string text, Color color, Vector3 targetPosition){
		UILabel label = GetComponent<UILabel>();
		label.text = text;
		label.color = color;
		transform.positionTo(displayTime, targetPosition);
		StartCoroutine(HideAfterDisplayTime());
	}

	IEnumerator HideAfterDisplayTime(){
		yield return new WaitForSeconds(displayTime);
		StopEverything();
	}

	public void StopEverything(){
		StopAllCoroutines();
		gameObject.SetActive(false);
		isInUse = false;
	}
}
