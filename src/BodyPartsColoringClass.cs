using UnityEngine;
/*
 * This class can be used to color all bodyparts with the same Transform[] array at once
 * Used for palettswap and shop.
 */
public class BodyPartsColoringClass : MonoBehaviour
{

	public Transform[] partsWithSameColorArray;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// renderer.material gives each part its own material copy. Parts without a renderer are
	/// skipped.
	/// </summary>
	public void ColorAllPartsWith(Color color){
		foreach (Transform part in partsWithSameColorArray) {
			if(part.renderer){
				part.renderer.material.color = color;
			}
		}
	}
}
