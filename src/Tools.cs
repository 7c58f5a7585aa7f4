/*
 * Static helpers built around a 1280x720 reference size: a -1 sentinel, decimal-based number text
 * with trailing zeros trimmed, and background scaling.
 */
using System;
using UnityEngine;

public static class Tools
{
	public const int m_none = -1;

	public const float m_width = 1280f;

	public const float m_height = 720f;

	public static int getEffectiveValue(int value)
	{
		return (value == -1) ? 0 : value;
	}

	/// <summary>
	/// For example, 0.25 becomes 25.00, which is trimmed to "25%".
	/// </summary>
	public static string getPercentToFloat(float value)
	{
		return (Convert.ToDecimal(value) * 100m).ToString().TrimEnd('0')
			.TrimEnd('.') + "%";
	}

	/// <summary>
	/// The '.' check keeps whole sums intact: 10 + 10 stays "20", while 1.5 + 2.5 goes from "4.0"
	/// to "4".
	/// </summary>
	public static string GetTwoValueAdd(float arg0, float arg1)
	{
		string text = (Convert.ToDecimal(arg0) + Convert.ToDecimal(arg1)).ToString();
		return (text.IndexOf('.') >= 0) ? text.TrimEnd('0')
			.TrimEnd('.') : text;
	}

	/// <summary>
	/// Takes the larger ratio so the background covers the screen; at 2400x1080 that is 1.875 on
	/// every axis.
	/// </summary>
	public static void setFitBGScale(Transform bg)
	{
		float x = (float)Screen.width / 1280f;
		float y = (float)Screen.height / 720f;
		if (x > y)
		{
			bg.localScale = new Vector3(x, x, x);
		}
		else
		{
			bg.localScale = new Vector3(y, y, y);
		}
	}
}
