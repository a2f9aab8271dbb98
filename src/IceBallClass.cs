/*
 * Holds an ice ball's damage value; Scene.Load adds it to the IceBall prefab.
 */
using UnityEngine;

public class IceBallClass : MonoBehaviour {
	public float iceBallDamage;
}
