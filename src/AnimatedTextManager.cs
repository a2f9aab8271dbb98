/*
 * Spawns a gold label over a target transform, floats it 50 units upward and destroys it after
 * half a second.
 */
using UnityEngine;

public class AnimatedTextManager : MonoBehaviour {
	public GameObject textPrefab;

	// Use this for initialization
	void Awake () {
		AppModel.Instance.animTextGenerator = this;
	}
	
	void Start () {
		
	}

	void Update () {
		
	}

	public void CreateText(Transform targetTransform, float value){
		if(textPrefab){
			
			GameObject text = (GameObject)Instantiate(textPrefab, Vector3.zero, Quaternion.identity);
			// The "#.##" format drops trailing and leading zeros: 2.5 shows "+2.5 Gold", 0.5 shows
			// "+.5 Gold".
			text.GetComponent<UILabel>().text = "+" + value.ToString("#.##") + " Gold";
			text.transform.parent = transform;
			text.transform.OverlayPosition(targetTransform);
			text.transform.localPosition = new Vector3(text.transform.localPosition.x, text.transform.localPosition.y-20, 0);
			text.transform.localScale = Vector3.one;
			text.transform.localPositionTo(0.2f, Vector3.up*50, true);
			Destroy(text, 0.5f);
			
		}
	}
}
