/*
 * Pairs a tag with a trigger action, and validation always resets that action's field to None.
 */
using UnityEngine;

public class JETDUnitTriggerAction : MonoBehaviour {
	public JETag.JETagSimple tag;
    public ActionBase.TriggerAction triggerAction = new ActionBase.TriggerAction();

    private void OnValidate() {
        if (triggerAction == null) triggerAction = new ActionBase.TriggerAction();
        triggerAction.action = LocalEnums.JETDUnitActions.None;
    }
}
