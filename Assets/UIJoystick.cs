using UnityEngine;

// An NGUI touch stick: while pressed, deltaMove is the drag (since the press when accumulatedDelta).
public class UIJoystick : MonoBehaviour
{
	public bool accumulatedDelta = false;
	public Vector2 deltaMove = Vector2.zero;

	bool fingerDown;
	UICamera.MouseOrTouch touch;
	Vector2 accumulated = Vector2.zero;

	public bool IsFingerDown()
	{
		return fingerDown;
	}

	void OnPress(bool isPressed)
	{
		fingerDown = isPressed;
		touch = UICamera.currentTouch;
		accumulated = Vector2.zero;
		deltaMove = Vector2.zero;
	}

	void Update()
	{
		if(!fingerDown || touch == null)
			return;
		accumulated += touch.delta;
		deltaMove = accumulatedDelta ? accumulated : touch.delta;
	}
}
