/*
 * Fires onFirst the first time this object is enabled and onOther on later enables, using a flag
 * stored through JEDataAccess under "once" plus the object's name.
 */
using UnityEngine;
using Assets.Scripts.System.Security;

public class JELevelActivateOnce : MonoBehaviour
{

    [Header ("The name of the gameobject is used as unique key. So name the gameobject with a unique name!!!")]
	public bool debugTriggerAlways = false;
    public OnTriggerInteraction onFirst;
    public OnTriggerInteraction onOther;

    void OnEnable()
    {
        bool isFirstTime = !JEDataAccess.GetBool("once" + gameObject.name, false);

        if (debugTriggerAlways || isFirstTime)
        {
            onFirst.Trigger();
        }
        else
        {
            onOther.Trigger();
        }

        // The flag is written after triggering, so the first enable still sees false and every
        // later one sees true.
        JEDataAccess.SetBool("once" + gameObject.name, true);
    }

}
