// Stand-in for NGUI HUD Text (HUDText)
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour {
	public List<string> entries = new List<string>();

	public void Add(object text, Color color, float stayDuration) {
		entries.Add(text.ToString());
	}
}
