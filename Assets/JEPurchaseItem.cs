/*
 * Holds the display text for one purchasable item and copies it into four labels once the
 * component starts. The title, short, long and reward strings are read both here and by the
 * notification dialog's SetPurchaseItem.
 */
using UnityEngine;

public class JEPurchaseItem : MonoBehaviour
{

    [SerializeField]
    public string itemInfoTitle;

    [SerializeField]
    public string itemInfoShort;
    
    [SerializeField]
    public string itemInfoLong;
    
    [SerializeField]
    public string itemRewardText;

    [SerializeField]
    public ButtonClicked buy;
    
    [SerializeField]
    public UISprite itemIcon;

    [SerializeField]
    public UILabel itemInfoTitleLabel;
    
    [SerializeField]
    public UILabel itemInfoShortLabel;
    
    [SerializeField]
    public UILabel itemInfoLongLabel;

    [SerializeField]
    public UILabel itemRewardTextLabel;

#region Public Functions
	private void Start()
	{
	    SetInfo();
	}

    /// <summary>
    /// Copies each string into its matching label. Start runs this only once, so call it again
    /// after changing the strings.
    /// </summary>
    public void SetInfo() {
        itemInfoTitleLabel.SafeSetText(itemInfoTitle);
        itemInfoShortLabel.SafeSetText(itemInfoShort);
        itemInfoLongLabel.SafeSetText(itemInfoLong);
        itemRewardTextLabel.SafeSetText(itemRewardText);
    }
	
#endregion
}
