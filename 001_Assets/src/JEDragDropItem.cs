using UnityEngine;

/// <summary>
/// A draggable NGUI item. It follows the drag; a JEDragDropSurface it is dropped on spawns prefab
/// and destroys it, otherwise it returns to where the drag began.
/// </summary>
public class JEDragDropItem : MonoBehaviour
{
	public GameObject prefab;

	bool dragging;
	Vector3 startPosition;

	void OnDrag(Vector2 delta)
	{
		if(!dragging)
		{
			dragging = true;
			startPosition = transform.localPosition;
		}
		transform.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	void OnPress(bool isPressed)
	{
		if(isPressed || !dragging)
			return;
		dragging = false;
		transform.localPosition = startPosition;
	}
}
