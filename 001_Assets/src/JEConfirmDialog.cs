using UnityEngine;

/// <summary>
/// A modal dialog whose confirm button tells confirmEvent and then closes the dialog; cancel only
/// closes it.
/// </summary>
public class JEConfirmDialog : JEModalDialog
{
	public NotificationStatus confirmEvent;

	public ButtonClicked confirm;
	public ButtonClicked cancel;

	void Start()
	{
		ReBind();
	}

	/// <summary>
	/// Attaches the button handlers once; safe to call again, also before Start.
	/// </summary>
	public void ReBind()
	{
		confirm.SafeBindButtonClicked(ConfirmClicked, true);
		cancel.SafeBindButtonClicked(CancelClicked, true);
	}

	void ConfirmClicked(ButtonClicked sender, bool Clicked)
	{
		if(confirmEvent != null) confirmEvent(this);
		Close();
	}

	void CancelClicked(ButtonClicked sender, bool Clicked)
	{
		Close();
	}
}
