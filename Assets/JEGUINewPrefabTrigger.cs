/*
 * On enable, notifies the display matching the prefab's id only the first time, recording that in
 * a stored bool under a key made of a prefix plus the id.
 */
using UnityEngine;
using Assets.Scripts.System.Security;

public class JEGUINewPrefabTrigger : MonoBehaviour
{
    private static readonly string GUINEWPREFABID = "JEGUINewPrefab";
    
    public bool debugTriggerAlways;
    public bool markAsRead;

    public GameObject prefab;
    [ShowOnly]
    public int id;

    private void OnValidate()
    {
        id = prefab.GetInstanceID();
    }

    private void OnEnable()
    {
        if(!markAsRead)
        {
            // debugTriggerAlways bypasses the stored flag so the notification repeats on every
            // enable.
            if(!JEDataAccess.GetBool(GUINEWPREFABID + id, false) || debugTriggerAlways)
            {
                JEDataAccess.SetBool(GUINEWPREFABID + id, true);
                JEGUINewPrefabDisplay.Notify(id);
            }
        }
        else
        {
        }
    }
}
