/*
 * Pushes notificationValue to the tag through SetNotification, first refreshing the tag from
 * tagObject when one is linked; it writes on enable and then disables itself unless writeOnDisable
 * is set, and OnDisable writes in every case.
 */
using UnityEngine;

public class JENotificationWriter : MonoBehaviour {

    public JETag.JETagSimple tag;
    public JETag tagObject;
    public bool notificationValue = true;
    public bool writeOnDisable;

    void OnValidate()
    {
        if (tagObject != null)
        {
            // Keeps the serialized tag in step with the linked object while editing.
            tag.Copy(tagObject.simple);
        }
    }

    public void Write()
    {
        
        if (tagObject != null)
        {
            tag.Copy(tagObject.simple);
        }
        tag.SetNotification(notificationValue);
    }

    void OnEnable()
    {
        if (!writeOnDisable)
        {
            Write();
            enabled = false;
        }
    }

    void OnDisable()
    {
        Write();     
    }
}
