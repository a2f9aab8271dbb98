/*
 * Registers itself on AppModel.Instance in Awake, exposing volume and clip.
 */
using UnityEngine;

public class SoundModelClass : MonoBehaviour {
	public float effectVolume = 1.0f;
	public AudioClip shopItemUpgrade;

	void Awake () {
		AppModel.Instance.soundModel = this;
	}
}
