using UnityEngine;

/// <summary>
/// Base of modal dialogs. Enabling the dialog asks JEModalDialogManager for focus; Close (or
/// disabling it) reports it finished. A dialog pushed down the stack stays open without focus.
/// </summary>
public class JEModalDialog : MonoBehaviour
{
	public delegate void NotificationStatus(JEModalDialog sender);

	// Shown while the dialog has no focus, e.g. a collider that blocks its buttons.
	public OnTriggerInteraction noFocusBlocker;

	public bool hasFocus;
	bool isOpen;

	protected virtual void OnEnable()
	{
		isOpen = true;
		JEModalDialogManager.Focus(this);
	}

	protected virtual void OnDisable()
	{
		Finish();
	}

	public void Focus()
	{
		hasFocus = true;
		noFocusBlocker.ResetTrigger();
	}

	public void LostFocus()
	{
		hasFocus = false;
		noFocusBlocker.Trigger();
	}

	public void Close()
	{
		Finish();
		gameObject.SetActive(false);
	}

	void Finish()
	{
		if(!isOpen)
			return;
		isOpen = false;
		JEModalDialogManager.DialogFinished(this);
	}
}
