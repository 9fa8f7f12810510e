using UnityEngine;

/// <summary>
/// Script used on a Drop Area.
/// </summary>

[AddComponentMenu("NGUI/Examples/JE Drag and Drop Surface")]
public class JEDragDropSurface : MonoBehaviour
{
	/// <summary>
	/// If true, then the object will be rotated to match the normal of the hit surface;
	/// </summary>

	public bool rotatePlacedObject = false;

	/// <summary>
	/// If your item is being worn by a character (it's a piece of armor), you will want to swap the existing item (if any) with the new one.
	/// </summary>

	public bool replaceOnNewItem = true;

	/// <summary>
	/// Drop an object onto the surface.
	/// </summary>

	void OnDrop (GameObject go)
	{
		// Is this our draggable object?
		JEDragDropItem item = go.GetComponent<JEDragDropItem>();

		// Drops of objects without a JEDragDropItem are ignored.
		if (item != null)
		{
			// Spawns the item's prefab under this surface, at the point where the last UI ray hit.
			GameObject newObject = NGUITools.AddChild(gameObject, item.prefab);
			Transform t = newObject.transform;
			
			t.position = UICamera.lastHit.point;
			
			if (rotatePlacedObject)
			{
				// LookRotation points forward along the surface normal. The extra 90 degrees about
				// X turns the object's up axis onto the normal.
				t.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f,0f,0f);
			}

			// The dragged object is removed, so only the spawned copy remains.
			Destroy(go);
			
		}
	}
}
