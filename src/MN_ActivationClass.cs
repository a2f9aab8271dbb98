using UnityEngine;

public class MN_ActivationClass : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Activates the whole GameObject, children included, unlike EnableRenderer which keeps scripts
	/// running either way.
	/// </summary>
	public void Show(){
		gameObject.SetActive(true);
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Skips objects without a renderer instead of throwing; this uses the legacy renderer shortcut
	/// property.
	/// </summary>
	public void EnableRenderer(){
		if(renderer)
			renderer.enabled = true;
	}
	public void DisableRenderer(){
		if(renderer)
			renderer.enabled = false;
	}
}
