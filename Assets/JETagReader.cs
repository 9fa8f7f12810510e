/*
 * Mirrors a tag's state onto the scene whenever enabled: whether it is set toggles the set object
 * and fires onSet or onNotSet, and its notification flag toggles notified and fires the matching
 * event.
 */
using UnityEngine;

public class JETagReader : MonoBehaviour
{
    public JETag.JETagSimple tag;
    public JETag tagObject;
    public bool continousCheck;

    public bool disableInMenues;

    public OnTriggerInteraction onSet;
    public OnTriggerInteraction onNotSet;
    public OnTriggerInteraction onNotification;
    public OnTriggerInteraction onNoNotification;

    public GameObject set;
    public GameObject notified;

    /// <summary>
    /// Refreshes the inline tag from tagObject's simple data while editing.
    /// </summary>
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
            tag.Copy(tagObject.simple);
        }

        if (tag.IsSet)
        {
            if (set != null) set.SetActive(true);
            onSet.Trigger();
        }
        else
        {
            if (set != null) set.SetActive(false);
            onNotSet.Trigger();
        }
        if (tag.hasNotification)
        {
            onNotification.Trigger();
            if (notified != null) notified.SetActive(true);
        }
        else
        {
            onNoNotification.Trigger();
            if (notified != null) notified.SetActive(false);
        }
        // Without continousCheck the component turns itself off after one pass, except when
        // disableInMenues is false and no game is active; re-enabling repeats the check.
        if(!continousCheck){
            if(disableInMenues || (!disableInMenues && JESniperAdditiveGameLoading.gameIsActive)) enabled = false;
        }

    }
    private void Update()
    {
        if (continousCheck)
        {
            // Reruns the whole enable logic every frame, so events fire each frame, not only on
            // change.
            OnEnable();
        }
    }
}
