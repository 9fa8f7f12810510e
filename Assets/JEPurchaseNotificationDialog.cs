/*
 * Shows a modal dialog about one purchase item. SetPurchaseItem fills its labels and icon from the
 * item. Start binds the confirm button, and a click raises confirmEvent with this dialog before
 * calling Close.
 */
using UnityEngine;

public class JEPurchaseNotificationDialog : JEModalDialog
{
    [SerializeField]
    public UILabel itemTitle;

    [SerializeField]
    public UILabel itemShortDescription;
    
    [SerializeField]
    public UILabel itemLongDescription;
    
    [SerializeField]
    public UILabel itemRewardText;

    [SerializeField]
    public UISprite itemIcon;
    
    [SerializeField]
    public NotificationStatus confirmEvent;

    [SerializeField]
    public ButtonClicked confirm;

#region Public Functions
    public void SetPurchaseItem(JEPurchaseItem item) 
    {
        // A null item returns early and leaves the labels showing whatever they held before.
        if (item == null) return;
        
        itemTitle.SafeSetText(item.itemInfoTitle);
        itemShortDescription.SafeSetText(item.itemInfoShort);
        itemLongDescription.SafeSetText(item.itemInfoLong);
        itemIcon.SafeSetSprite(item.itemIcon);
        itemRewardText.SafeSetText(item.itemRewardText);
    }

	private void Start()
	{
	    confirm.SafeBindButtonClicked(ConfirmClicked, false);
	}
#endregion
#region Private Functions
	private void ConfirmClicked(ButtonClicked sender, bool Clicked) 
    {
        // The listener is optional, so the dialog still closes when no listener is set.
        if (confirmEvent != null) {
            confirmEvent(this);
        }
		// Close comes after the event, so the listener runs before the dialog is closed.
		Close();
	}
#endregion
}
