using System;
using System.Globalization;

/// <summary>
/// Number formats for the UI.
/// </summary>
public static class ClickerUtils {
	/// <summary>
	/// Below a million with thousands separators (12,345); from a million on as two decimals and a
	/// power of ten (1.23e6).
	/// </summary>
	public static string FormatValue(double value) {
		if (Math.Abs(value) < 1e6) {
			return value.ToString("#,##0", CultureInfo.InvariantCulture);
		}
		int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)));
		// Rounds down, so 9,999,999 shows as 9.99e6 rather than 10.00e6.
		double mantissa = Math.Floor(value / Math.Pow(10, exponent - 2) + 1e-9) / 100;
		return mantissa.ToString("0.00", CultureInfo.InvariantCulture) + "e" + exponent;
	}

	public static string FormatSeconds(float seconds) {
		return seconds.ToString("0.0", CultureInfo.InvariantCulture) + "s";
	}
}
