/*
 * An empty component with no fields or behaviour; its constructor does nothing.
 */
using UnityEngine;


public class FlurryPlugin : MonoBehaviour{	
	
    public FlurryPlugin(){
	}
}
