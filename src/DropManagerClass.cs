using System;
using UnityEngine;

/// <summary>
/// Spawns bonus boxes and diamonds as children of this transform and resolves their contents once
/// the player passes them. Registers itself on AppModel in Awake so other code can reach it.
/// </summary>
public class DropManagerClass : MonoBehaviour {

	public DesertManagerClass desertManagerClass;
	public GameObject boxPrefab;
	public GameObject buttonAppearFX;
	public GameObject iceBoxFX;
	public GameObject coinBoxFX;
	public int firstDiamondDrop;
	public int diamondDropInterval;
	public GameObject diamondPrefab;
	
	// Use this for initialization
	void Awake () 
	{
		AppModel.Instance.dropManager = this;
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void DropForRound () 
	{
		// Check whether we have unlocked any new stuff and if we did...drop boxes
		bool didDropABox = false;
		
		// Every shop item still at level 0 whose unlock round has been reached gets a box on each
		// call, so an item keeps dropping until resolving a box raises its level.
		foreach (ShopItem item in AppModel.Instance.shopModel.shopItems) 
		{
			if (item.level == 0 && AppModel.Instance.epicProgress >= item.enableInRound)
			{
				// Boxes land 0 to 12 units to the right of the camera, so they appear ahead of the
				// player.
				DropBonusBox(Camera.main.transform.position.x+UnityEngine.Random.Range(0f, 12f), item.boostType, item.tweakType);
				didDropABox = true;
			}
		}
		
		// Progress 0 is skipped because 0 % diamondDropInterval is 0 and would drop a diamond at
		// the start. A diamondDropInterval of 0 would throw here.
		if (AppModel.Instance.epicProgress > 0)
		{
			// With firstDiamondDrop 3 and interval 10, diamonds drop at progress 3, 10, 20 and so
			// on.
			if (AppModel.Instance.epicProgress==firstDiamondDrop || AppModel.Instance.epicProgress%diamondDropInterval==0)
			{
				DropDiamond(Camera.main.transform.position.x+UnityEngine.Random.Range(0f, 12f));
			}
		}
	}
	
	/// <summary>
	/// position is local x relative to this transform. Boxes spawn 5 units up and fall onto the
	/// ground through the Floor layer.
	/// </summary>
	public void DropBonusBox (float position, AppModel.BoostType boostType, AppModel.TweakType tweakType) 
	{
	
		GameObject boxInst = (GameObject) Instantiate (boxPrefab, Vector3.zero, Quaternion.identity);
		
		// Make the box a child of this transform
		boxInst.transform.parent = this.transform;
		// Assign the position based on this transform
		boxInst.transform.localPosition = new Vector3(position, 5f, 0f);
		// Assign the name according to the prefab
		boxInst.name = "Box";
		// Set layer to floor for colliding of box with ground
		boxInst.layer = LayerMask.NameToLayer("Floor");
		
		// Assign boost type
		boxInst.GetComponent<BoxClass>().boostType = boostType;
		boxInst.GetComponent<BoxClass>().tweakType = tweakType;
		
		if (boostType == AppModel.BoostType.Coins)
		{
			GameObject boxCoinFX = (GameObject) Instantiate (coinBoxFX);
			boxCoinFX.transform.parent = boxInst.transform;
			boxCoinFX.transform.localPosition = Vector3.zero;
		}
		
		if (boostType == AppModel.BoostType.IceBall)
		{
			GameObject boxIceFX = (GameObject) Instantiate (iceBoxFX);
			boxIceFX.transform.parent = boxInst.transform;
			boxIceFX.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Resolves every unresolved box or diamond whose world x is less than position.x.
	/// hasBeenResolved stops a second resolve during the 0.2 s before Destroy removes the child.
	/// </summary>
	public void CheckIfBoxIsLeftOfPositionAndResolve (Vector3 position)
	{
		foreach (Transform child in this.transform) 
		{
			if (child.position.x < position.x)
			{
				BoxClass box = child.GetComponent<BoxClass>();
				
				if (!box.hasBeenResolved)
				{
					ResolveBoxContentAt(child.position, box.boostType, box.tweakType);
					box.hasBeenResolved = true;
				
					Destroy(child.gameObject, 0.2f);
				}
			}
		}
	}
	
	/// <summary>
	/// Looks up the shop item matching the boost and tweak pair. Diamond and coin boxes return
	/// early, so only upgrade boxes use shopItem and show the drop effect.
	/// </summary>
	public void ResolveBoxContentAt (Vector3 position, AppModel.BoostType boostType, AppModel.TweakType tweakType) 
	{
		ShopItem shopItem = null;
		foreach (ShopItem item in AppModel.Instance.shopModel.shopItems) 
		{
			if (item.boostType == boostType && item.tweakType == tweakType)
			{
				shopItem = item;
				break;
			}
		}
		
		
		if (boostType == AppModel.BoostType.Diamonds && tweakType == AppModel.TweakType.More)
		{
			AppModel.Instance.diamonds++;
			AppModel.Instance.SaveGameState();
			
			// The diamond explanation only shows for diamonds collected within two rounds of the
			// first drop. Otherwise a rating prompt shows while the player has not rated or chose
			// Later.
			if (AppModel.Instance.epicProgress <= firstDiamondDrop+2 && !AppModel.Instance.hasSeenDiamondExplanation)
			{
				AppModel.Instance.gameManager.hud.diamondsExplaindDialog.SetActive(true);
			}
			else if (AppModel.Instance.hasRated==AppModel.Rated.NotYet || AppModel.Instance.hasRated==AppModel.Rated.Later)
			{
				AppModel.Instance.gameManager.startMenu.rateItClass.Show();
			}
			
			return;
		}
		else if (boostType == AppModel.BoostType.Coins && tweakType == AppModel.TweakType.More)
		{
			Debug.Log ("resolveboxcontent with coin, this SHOULD NOT HAPPEN ANYMORE");
			return;
		}
		else
		{
			// shopItem stays null when no item matches the pair, so this line requires a matching
			// shop item for every upgrade box dropped.
			shopItem.IncreaseLevel();
			AppModel.Instance.SaveGameState();
		}
		
		AppModel.Instance.specialDropEffectClass.ShowSpecialDropEffect(shopItem, position);
	}
	
	public void DropDiamond (float position) 
	{
	
		GameObject diamondInst = (GameObject) Instantiate (diamondPrefab, Vector3.zero, Quaternion.identity);
		
		// Make the box a child of this transform
		diamondInst.transform.parent = this.transform;
		// Assign the position based on this transform
		diamondInst.transform.localPosition = new Vector3(position, 5f, 0f);
		// The -90 degree x rotation is applied to every diamond as it spawns.
		diamondInst.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
		// Assign the name according to the prefab
		diamondInst.name = "Diamond";
		// Set layer to floor for colliding of box with ground
		diamondInst.layer = LayerMask.NameToLayer("Floor");
		
		// Assign boost type
		diamondInst.GetComponent<BoxClass>().boostType = AppModel.BoostType.Diamonds;
		diamondInst.GetComponent<BoxClass>().tweakType = AppModel.TweakType.More;
	}
	
}
