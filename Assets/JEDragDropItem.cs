using UnityEngine;

// A draggable NGUI item for JEDragDropSurface (which spawns prefab); released elsewhere it goes back.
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
