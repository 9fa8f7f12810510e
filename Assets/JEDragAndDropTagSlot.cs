using Assets.Scripts.System.Security;

// Saves which tag idx is placed in a slot; the slot is identified by its own tag. -1 is empty.
public static class JEDragAndDropTagSlot
{
	const string KEY = "JEDragAndDropTagSlot";

	public static int ReadPlacedTag(JETag.JETagSimple slot)
	{
		return JEDataAccess.GetInt(KEY + slot.idx, -1);
	}

	public static void WritePlaceTag(JETag.JETagSimple slot, int tagIdx)
	{
		JEDataAccess.SetInt(KEY + slot.idx, tagIdx);
	}
}
