/*
 * Shows the platform achievements screen when a button is clicked, signing the local user in
 * through Unity's Social API first if needed. Start shows the main button, hides the optional iOS
 * button and subscribes NotificationStatus to the main button's full-click event.
 */
using UnityEngine;

public class JEGamePlayServicesCheckAchievments : MonoBehaviour
{
    public ButtonClicked activationButton;
    public ButtonClicked iosActivationButton;

	void Start()
	{
        activationButton.gameObject.SetActive(true);

        activationButton.OnFullButtonClick += new ButtonClicked.NotificationStatus(NotificationStatus);

        if (iosActivationButton != null)
        {
            iosActivationButton.gameObject.SetActive(false);
        }
    }

    public void NotificationStatus(ButtonClicked sender, bool Clicked)
    {
        if (!Social.localUser.authenticated)
        {
            // Sign-in is asynchronous, so the achievements screen opens from the callback once it
            // reports back.
            Social.localUser.Authenticate((bool result) => { this.OnAuthCB(result); });
        }
        else
        {
            ShowAchivment();
        }
    }

    public void ShowAchivment()
    {
        Social.ShowAchievementsUI();
    }

    private void OnAuthCB(bool result)
    {
        ShowAchivment();
    }
}
