/*
 * Switches between touch and mouse input each time the button is fully clicked, firing the
 * matching interaction trigger, setting the sniper scope's touch flag when a scope exists, and
 * saving the new mode.
 */
using UnityEngine;

public class JESwapInputControls : MonoBehaviour
{
    public ButtonClicked changeMode;

    public OnTriggerInteraction onTouch;
    public OnTriggerInteraction onMouse;

    /// <summary>
    /// Mode 1 selects mouse input and 0 selects touch, so the first click switches to mouse.
    /// </summary>
    int mode = 0;

	void Start () {
		changeMode.OnFullButtonClick += new ButtonClicked.NotificationStatus(ChangeMode);
	}

    void Change()
    {
        if (mode == 1)
        {
            // The scope flag is set only when a scope instance exists; the trigger fires either
            // way.
            if (SniperScope.instance != null)
            {
                SniperScope.instance.useTouch = false;
            }
            onMouse.Trigger();
        }
        else
        {
            if (SniperScope.instance != null)
            {
                SniperScope.instance.useTouch = true;
            }
            onTouch.Trigger();
        }
    }

    void ChangeMode(ButtonClicked sender, bool Clicked)
    {
        if (mode == 1)
        {
            mode = 0;
        }
        else
        {
            mode = 1;
        }

        Change();
        // The mode is written after being applied so the saved value always matches the active
        // mode.
        Assets.Scripts.System.Security.JEDataAccess.SetInt("controlMode", mode);
    }
	
}
