/*
 * Fires onFirst the first time an object with this name starts during the run and onOther after
 * that, tracking names in a static dictionary held only in memory.
 */
using UnityEngine;
using System.Collections.Generic;

public class JELevelActivateOnceMenu : MonoBehaviour
{
    public OnTriggerInteraction onFirst;
    public OnTriggerInteraction onOther;

    public static Dictionary<string, bool> uniqueKeys = new Dictionary<string,bool>();

	void Start()
	{
        bool storedValue = false;

        if (!uniqueKeys.TryGetValue(gameObject.name, out storedValue))
        {
            uniqueKeys.Add(gameObject.name, true);
            onFirst.Trigger();
        }
        else
        {
            onOther.Trigger();
        }
    }

    void Update()
    {
    }
}
