// Research items are tags: an item is researched when its tag is set.
public static class JEResearchTreeNode
{
	public static bool ResearchCompleted(JETag.JETagSimple researchItem)
	{
		return !JEExtensions.IsEmpty(researchItem) && researchItem.IsSet;
	}
}
