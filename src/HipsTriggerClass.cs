/*
 * Empty component that Scene.Load puts on each fighter's Hips child.
 */
using UnityEngine;

public class HipsTriggerClass : MonoBehaviour {
}
