/*
 * Converts a Color32 to a #RRGGBB string, dropping alpha, and parses hex strings back to a colour,
 * throwing when fewer than six digits remain.
 */
using System.Globalization;
using UnityEngine;

public class HexUtility {
	public static string colorToHex (Color32 color) {
		string hex = "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
	}

	public static Color hexToColor(string hex) {
		hex = hex.Replace ("0x", string.Empty);
		hex = hex.Replace ("#", string.Empty);
		byte a = 255;
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.AllowHexSpecifier);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.AllowHexSpecifier);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.AllowHexSpecifier);
		// Alpha is parsed only when exactly eight digits remain; otherwise it stays 255.
		if (hex.Length == 8) {
			a = byte.Parse(hex.Substring(6,2), NumberStyles.AllowHexSpecifier);
		}
		return new Color32 (r, g, b, a);
	}
}
