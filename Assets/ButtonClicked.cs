using UnityEngine;

// NGUI click receiver: a click or clickTrigger's key tells the listeners and triggers onClick.
public class ButtonClicked : MonoBehaviour
{
	public delegate void NotificationStatus(ButtonClicked sender, bool Clicked);

	public bool isClicked = false;

	public OnTriggerInteraction onClick;

	public KeyCode clickTrigger = KeyCode.None;

	public NotificationStatus OnFullButtonClick;

	public virtual bool OnFullClick()
	{
		return true;
	}

	public void OnClick()
	{
		if(!OnFullClick())
			return;

		if(OnFullButtonClick != null) OnFullButtonClick(this, true);

		isClicked = true;
		onClick.Trigger();
	}

	void Update()
	{
		if(clickTrigger == KeyCode.None)
			return;
		if(Input.GetKeyDown(clickTrigger))
			OnClick();
	}
}
