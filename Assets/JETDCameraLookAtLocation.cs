/*
 * While enabled, centers the active builder menu's RTS controls on the location object and turns
 * zoom off, then turns zoom back on when disabled. If no menu is active at enable time, Update
 * applies the setup once one appears. With keep set, Update re-centers every frame.
 */
using UnityEngine;


public class JETDCameraLookAtLocation : MonoBehaviour
{
    public GameObject location;
    public bool keep;

    private bool failed;

    void OnEnable()
    {
        if (JEBuilderMenu.Active != null)
        {
            JEBuilderMenu.Active.rtsControls.SetZeroPosition(location.transform.position, false);
            JEBuilderMenu.Active.rtsControls.AllowZoom = false;
            failed = false;
        }
        else
        {
            // Marks the setup as pending so that Update applies it later.
            failed = true;
        }
    }

    void OnDisable()
    {
        if (JEBuilderMenu.Active != null)
        {
            JEBuilderMenu.Active.rtsControls.AllowZoom = true;
        }
    }

    void Update()
    {
        if (JEBuilderMenu.Active != null)
        {
            if ((this.keep == true) || (failed == true))
            {
                JEBuilderMenu.Active.rtsControls.SetZeroPosition(location.transform.position, false);
                JEBuilderMenu.Active.rtsControls.AllowZoom = false;
                failed = false;
            }
        }
    }
}
