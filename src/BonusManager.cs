/*
 * Shows colored floating text by taking a label object from a reusable pool, placing it over a
 * spawn transform and handing it the text, color and target position. Objects are marked in use
 * when taken, and the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusManager : MonoBehaviour
{
	const int maxBonusObjects = 20;
	public GameObject bonusPrefab;
	List<BonusTextClass> bonusPool;

	void Awake() {
		AppModel.Instance.bonusManager = this;
	}

	// Use this for initialization
	void Start ()
	{
		// The pool starts empty here, so CreateBonus must not be called before Start has run.
		bonusPool = new List<BonusTextClass>();
	}
    
	// Update is called once per frame
	void Update ()
	{
        
	}
	public void CreateBonus(string text, Transform spawnTransform, Transform targetTransform, Color color){
		// The bonus amount 10 and display time 1.0 are fixed for every call through this method.
		CreateBonusWithString(text, 10, color, 1.0f, spawnTransform, targetTransform);
	}

	void CreateBonusWithString(string bonusString, int bonus, Color color, float displayTime, Transform spawnTransform, Transform targetTransform)
	{
		GameObject bonusObject = CreateBonusObject();
		bonusObject.GetComponent<UILabel>().color = color;
		BonusTextClass bonusClass = bonusObject.GetComponent<BonusTextClass>();
		bonusObject.transform.parent = transform;
		bonusObject.transform.OverlayPosition(spawnTransform);
		bonusObject.transform.position = new Vector3(bonusObject.transform.position.x, bonusObject.transform.position.y, 0);
		bonusClass.createBonus(bonusString, color, targetTransform.position);
	}

	public void CancelAllTexts()
	{
		int numChildren = transform.childCount;
		for (int i = 0; i < numChildren; i++) {
			// Calls StopEverything on each child of this object, so every child must carry a
			// BonusTextClass.
			transform.GetChild(i).GetComponent<BonusTextClass>().StopEverything();
		}
	}

	/// <summary>
	/// Returns the first pooled object not in use, reactivated; when all are busy a new prefab
	/// instance joins the pool. A new instance is parented only later, in CreateBonusWithString.
	/// </summary>
	GameObject CreateBonusObject()
	{
		GameObject result = null;
		foreach (BonusTextClass bonusClass in bonusPool)
		{
			if (bonusClass.isInUse) continue;
			
			bonusClass.isInUse = true;
			result = bonusClass.gameObject;
			result.SetActive(true);
			break;
		}
		
		// Create a new infoObject.
		if (!result) {
			result = (GameObject)Instantiate(bonusPrefab);
			BonusTextClass bonusClass = result.GetComponent<BonusTextClass>();
			bonusPool.Add(bonusClass);
			bonusClass.isInUse = true;
		}
		return result;
	}
}
