// Stand-in for the NGUI kit: the widgets the game's scripts set. Plain: values only, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1f;
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public static GameObject selectedObject;
	public static ControlScheme currentScheme = ControlScheme.Mouse;
}

public static class NGUITools
{
	/// <summary>No sound output here.</summary>
	public static void PlaySound(AudioClip clip, float volume)
	{
	}
}

public static class NGUIMath
{
	/// <summary>Puts the widget over the target's position.</summary>
	public static void OverlayPosition(this Transform widget, Transform target)
	{
		widget.position = target.position;
	}
}
