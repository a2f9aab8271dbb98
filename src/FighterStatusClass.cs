/*
 * Holds the UI widgets of a fighter's status panel; setting color tints the box and bar sprites
 * together.
 */
using UnityEngine;

public class FighterStatusClass : MonoBehaviour {
	
	public UISprite fighterBox;
	public UISprite fighterBar;
	public UIProgressBar progressBar;
	public UILabel fighterName;
	public UILabel hitPointsLabel;
	public UILabel strengthLabel;
	
	private Color _color;
	
	public Color color {
    get { return _color; }
	    set 
	    { 
	        // The comparison skips widget writes when the colour is unchanged.
	        if( _color != value){
	            _color = value;
	            fighterBox.color = _color;
	            fighterBar.color = _color;
	        }
	    }
	}
}
