using UnityEngine;

/// <summary>
/// NGUI click receiver. A click (or clickTrigger's key) runs only if OnFullClick allows it; then the
/// listeners are told, isClicked is set and onClick fires, alternating with onSecondClick when set.
/// </summary>
public class ButtonClicked : MonoBehaviour
{
	public delegate void NotificationStatus(ButtonClicked sender, bool Clicked);

	public bool doReset = false;
	public bool isClicked = false;

	public OnTriggerInteraction onClick;
	public OnTriggerInteraction onSecondClick;
	bool _secondClick;

	public KeyCode clickTrigger = KeyCode.None;
	public UILabel keyLabel;
	public GameObject keyboardObject;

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

		if(onClick != null && !_secondClick)
		{
			if(onSecondClick != null) _secondClick = true;
			Fire(onClick);
		}
		else if(onSecondClick != null && _secondClick)
		{
			Fire(onSecondClick);
			_secondClick = false;
		}
	}

	void Fire(OnTriggerInteraction interaction)
	{
		if(doReset) interaction.ResetTrigger();
		else interaction.Trigger();
	}

	void Update()
	{
		bool hasKey = clickTrigger != KeyCode.None;
		if(keyboardObject != null && keyboardObject.activeSelf != hasKey) keyboardObject.SetActive(hasKey);
		if(hasKey) keyLabel.SafeSetText(clickTrigger.ToString());

		if(hasKey && Input.GetKeyDown(clickTrigger))
			OnClick();
	}
}
