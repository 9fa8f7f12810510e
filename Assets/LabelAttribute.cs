/*
 * Property attribute carrying display text and an optional tooltip. The one-argument constructor
 * leaves the tooltip null.
 */
using UnityEngine;

public class LabelAttribute : PropertyAttribute
{
	public readonly string text;
	public readonly string tooltip;

	public LabelAttribute(string text)
	{
		this.text = text;
        this.tooltip = null;
	}

	public LabelAttribute(string text, string tooltip)
	{
		this.text = text;
		this.tooltip = tooltip;
	}
}
