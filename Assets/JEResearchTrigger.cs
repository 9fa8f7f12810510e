/*
 * When the component is enabled, checks one research item against a list of blocking items; if it
 * passes, fires an interaction and switches on listed GameObjects. The check runs on each enable,
 * not every frame.
 */
using UnityEngine;

public class JEResearchTrigger : MonoBehaviour 
{
    [System.Serializable]
    public class ResearchTrigger
    {
        public JETag.JETagSimple triggerResearchItem;
        [Tooltip("Research items that stop this object from triggering")]
        public JETag.JETagSimple[] doNotExecuteIfAlsoResearched;

        /// <summary>
        /// True only when triggerResearchItem is completed and no blocking tag is; a null blocking
        /// array blocks nothing.
        /// </summary>
        public bool IsCompleted()
        {
            if (JEResearchTreeNode.ResearchCompleted(triggerResearchItem))
            {
                if (doNotExecuteIfAlsoResearched != null)
                    foreach (JETag.JETagSimple tag in doNotExecuteIfAlsoResearched)
                    if (JEResearchTreeNode.ResearchCompleted(tag))
                    return false;
                return true;
            }
            return false;
        }
    }

    public ResearchTrigger researchTrigger;

    public OnTriggerInteraction onResearched;

    public GameObject[] activate;

    void OnEnable () 
	{
        if (researchTrigger.IsCompleted())
        {
            onResearched.Trigger();
            // Null entries are skipped.
            foreach (GameObject go in activate)
                if (go != null)
                    go.SetActive(true);
        }
    }
}
