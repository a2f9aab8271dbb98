// Stand-in for the ColorHSL colour helper: a colour's hue, saturation and lightness, each 0 to 1.
using System;
using UnityEngine;

public struct ColorHSL
{
	public float h, s, l;

	public static ColorHSL FromColor(Color color)
	{
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float min = Math.Min(color.r, Math.Min(color.g, color.b));
		float delta = max - min;
		ColorHSL hsl = new ColorHSL { l = (max + min) / 2f };
		if (delta == 0) return hsl;
		hsl.s = hsl.l > 0.5f ? delta / (2f - max - min) : delta / (max + min);
		float hue;
		if (max == color.r) hue = (color.g - color.b) / delta + (color.g < color.b ? 6f : 0f);
		else if (max == color.g) hue = (color.b - color.r) / delta + 2f;
		else hue = (color.r - color.g) / delta + 4f;
		hsl.h = hue / 6f;
		return hsl;
	}
}
