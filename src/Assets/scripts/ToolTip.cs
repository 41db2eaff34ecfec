/*
 * Stores a tooltip's text, offsets and enabled flag for other code to read.
 */
using UnityEngine;

public class ToolTip : MonoBehaviour {

	public string toolTipText;
	/// <summary>
	/// Only yOffset starts at 30; xOffset defaults to 0.
	/// </summary>
	public int xOffset, yOffset = 30;
	public bool toolTipEnabled = true;

	public string GetToolTipText()
	{
		return toolTipText;
	}

	public void SetToolTipText(string s)
	{
		toolTipText = s;
	}
}
