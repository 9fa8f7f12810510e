/*
 * When enabled, writes the configured tag index into the listed slots, skipping occupied slots
 * unless told otherwise and stopping after the first write when writeOnlyOneSlot is set.
 */
using UnityEngine;

public class JEDragAndDropTagSlotWriter
    : MonoBehaviour
{
    public JETag[] slotsToWrite;
    public JETag.JETagSimple writeTag;
    public bool writeOnlyOneSlot = true;
    public bool writeOnlyIfSlotIsEmpty = true;

    private void OnEnable()
    {
        foreach(JETag slot in slotsToWrite)
        {
            int tag = JEDragAndDropTagSlot.ReadPlacedTag(slot.simple);
            // A placed tag of -1 counts as an empty slot.
            if(tag == -1 || !writeOnlyIfSlotIsEmpty)
            {
                JEDragAndDropTagSlot.WritePlaceTag(slot.simple, writeTag.idx);
                if(writeOnlyOneSlot)
                {
                    return;
                }
            }
        }
    }
}
