using UnityEngine;

// A modal dialog whose confirm button tells confirmEvent, then closes the dialog.
public class JEConfirmDialog : JEModalDialog
{
	public NotificationStatus confirmEvent;

	public ButtonClicked confirm;

	void Start()
	{
		ReBind();
	}

	// Binds the confirm button once; safe to call again, also before Start.
	public void ReBind()
	{
		confirm.SafeBindButtonClicked(ConfirmClicked, true);
	}

	void ConfirmClicked(ButtonClicked sender, bool Clicked)
	{
		if(confirmEvent != null) confirmEvent(this);
		Close();
	}
}
