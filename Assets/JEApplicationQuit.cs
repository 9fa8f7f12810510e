using UnityEngine;

/// <summary>
///  Behaviour that quits the application.
/// </summary>
public class JEApplicationQuit : MonoBehaviour {

    /// <summary>
    /// Quitting happens as soon as the behaviour is enabled, so enabling this object is the quit
    /// trigger.
    /// </summary>
    private void OnEnable()
    {
        if (Application.isEditor)
            Debug.Log("Cannot quit the application (Application is editor).");
        else
            Application.Quit();
    }
}
