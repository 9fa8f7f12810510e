/*
 * Keeps static per-category lists of blocker components, keyed by the SphereDict value cast to
 * int. Each blocker adds itself to its category's list when enabled and removes itself when
 * disabled, so GetBlockers returns that category's enabled blockers. An unseen category gets an
 * empty list, and callers receive the shared live list.
 */
using UnityEngine;
using System.Collections.Generic;

public class JEUIBlockers : MonoBehaviour
{
    public enum SphereDict
    {
        None,
        NormalUIBlockers
    }

    private static Dictionary<int, List<JEUIBlockers>> uiDict = new Dictionary<int, List<JEUIBlockers>>();

    public SphereCollider collider;
    public SphereDict uiAffector = SphereDict.NormalUIBlockers;

    public static List<JEUIBlockers> GetBlockers(SphereDict typeOfBlockers)
    {
        List<JEUIBlockers> blockersList = null;

        if(!uiDict.TryGetValue((int)typeOfBlockers, out blockersList))
        {
            blockersList = new List<JEUIBlockers>();
            uiDict.Add((int)typeOfBlockers, blockersList);
        }

        return blockersList;
    }

    void OnEnable()
    {
        List<JEUIBlockers> blockersList = null;

        if (!uiDict.TryGetValue((int)uiAffector, out blockersList))
        {
            blockersList = new List<JEUIBlockers>();
            uiDict.Add((int)uiAffector, blockersList);
        }

        blockersList.Add(this);


    }

    void OnDisable()
    {
        List<JEUIBlockers> blockersList = null;

        // The list is looked up by the current uiAffector, so changing it while enabled leaves
        // this entry in the old list.
        if (uiDict.TryGetValue((int)uiAffector, out blockersList))
        {
            blockersList.Remove(this);   
        }
    }
}
