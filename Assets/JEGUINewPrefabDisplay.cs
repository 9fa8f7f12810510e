/*
 * Keeps a static registry of displays keyed by their reaction prefab's instance id, so code
 * elsewhere can fire a display's onActivated by id through Notify.
 */
using UnityEngine;
using System.Collections.Generic;

public class JEGUINewPrefabDisplay : MonoBehaviour {

    public GameObject reactionPrefab;

    public OnTriggerInteraction onActivated;
    public OnTriggerInteraction markedAsRead;

    [ShowOnly]
    public int id;

    public static Dictionary<int, JEGUINewPrefabDisplay> displays = new Dictionary<int, JEGUINewPrefabDisplay>();

    public static void Notify(int id)
    {
        JEGUINewPrefabDisplay display = null;
        // An id with no registered display is ignored.
        if(displays.TryGetValue(id, out display))
        {
            display.onActivated.Trigger();
        }
    }

    public int DetectionId { get { return id; } }

    private void Awake()
    {
        // Removing first lets a newer display with the same id take over the entry, since Add
        // would throw on a duplicate key.
        displays.Remove(id);
        displays.Add(id, this);
    }

    private void OnDestroy()
    {
        // A later display with the same id may have replaced this entry already.
        JEGUINewPrefabDisplay display = null;
        if(displays.TryGetValue(id, out display) && display == this)
            displays.Remove(id);
    }

    private void OnValidate()
    {
        // Recomputed when the component is validated in the editor, so id follows the assigned
        // prefab.
        id = reactionPrefab.GetInstanceID();
    }
}
