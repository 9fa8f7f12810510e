using UnityEngine;

/// <summary>
/// An NGUI touch stick. While a finger is down, deltaMove is the drag: the sum since the press when
/// accumulatedDelta is set, otherwise this frame's movement.
/// </summary>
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
