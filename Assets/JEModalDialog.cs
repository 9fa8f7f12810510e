using UnityEngine;

// Base of modal dialogs: enabling asks JEModalDialogManager for focus; Close reports it finished.
public class JEModalDialog : MonoBehaviour
{
	public delegate void NotificationStatus(JEModalDialog sender);

	// Shown while the dialog has no focus, e.g. a collider that blocks its buttons.
	public OnTriggerInteraction noFocusBlocker;

	bool isOpen;

	void OnEnable()
	{
		isOpen = true;
		JEModalDialogManager.Focus(this);
	}

	void OnDisable()
	{
		Finish();
	}

	public void Focus()
	{
		noFocusBlocker.ResetTrigger();
	}

	public void LostFocus()
	{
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
