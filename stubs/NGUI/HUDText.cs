// Stand-in for NGUI HUD Text (HUDText)
using UnityEngine;

public class HUDText : MonoBehaviour {
}
