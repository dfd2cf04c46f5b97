/*
 * Shows gui's def tooltip while hovered and hides it afterwards.
 */
using UnityEngine;

public class DefTooltipBtn : MonoBehaviour 
{
	public PlayerStatusWindow gui;

	void OnHover (bool hover)
	{
		if (hover)
			gui.ShowDefTooltip ();
		else
			gui.HideDefTooltip ();
	}
}
