/*
 * Sets a tag to tagValue when enabled; only if this changes it does it first write a notification
 * and set updateIfChanged's tag to updateValue.
 */
using UnityEngine;

public class JETagWriter : MonoBehaviour
{
    public JETag.JETagSimple tag;
    public JETag tagObject;

    public bool tagValue = true;

    public JENotificationWriter writeNotificationOnChange;

    public JETag updateIfChanged;
    public bool updateValue = true;

    private void OnValidate()
    {
        if (tagObject != null)
        {
            tag.Copy(tagObject.simple);
        }
    }
    private void OnEnable()
    { 
        if (tagObject != null)
        {
            tag = tagObject.simple;
        }
        // The state is compared before the final Set, so these side effects fire only on a real
        // change.
        if (tag.IsSet != tagValue)
        {
            if (writeNotificationOnChange != null)
            {
                writeNotificationOnChange.Write();
            }
            if (updateIfChanged != null && tag.IsSet != tagValue)
            {
                updateIfChanged.simple.Set(updateValue);
            }
        }
        tag.Set(tagValue);
    }
}
