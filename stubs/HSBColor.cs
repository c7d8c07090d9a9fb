// Stand-in for the HSBColor helper: a colour as hue, saturation, brightness and alpha (HSV), each 0..1.
using System;
using UnityEngine;

public struct HSBColor {
	public float h, s, b;
	float a;

	public HSBColor(Color color) {
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float min = Math.Min(color.r, Math.Min(color.g, color.b));
		float range = max - min;
		h = 0;
		if (range > 0) {
			if (max == color.r) {
				h = (color.g - color.b) / range;
			}
			else if (max == color.g) {
				h = 2 + (color.b - color.r) / range;
			}
			else {
				h = 4 + (color.r - color.g) / range;
			}
			h /= 6;
			if (h < 0) {
				h += 1;
			}
		}
		s = max > 0 ? range / max : 0;
		b = max;
		a = color.a;
	}

	/// <summary>The hue wraps around (1 is red again, as 0 is).</summary>
	public Color ToColor() {
		float sixth = (h - (float)Math.Floor(h)) * 6;
		int sector = (int)sixth % 6;
		float f = sixth - (int)sixth;
		float p = b * (1 - s);
		float q = b * (1 - s * f);
		float t = b * (1 - s * (1 - f));
		switch (sector) {
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
