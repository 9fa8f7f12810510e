/*
 * Keeps a stack of modal dialogs with one in focus. A new dialog takes focus and pushes the
 * previous one onto activeModals. Finishing the focused dialog pops a stacked one back into focus,
 * while finishing any other dialog just removes it from the stack. onActiveModal fires when focus
 * goes from none to a dialog, and onAllClosed fires when the stack empties. The static calls route
 * to the instance stored in Awake, so that instance must have awoken before dialogs call in.
 */
using UnityEngine;
using System;

public class JEModalDialogManager : MonoBehaviour {

    private static JEModalDialogManager _current = null;
    public OnTriggerInteraction onActiveModal;
    public OnTriggerInteraction onAllClosed;

    public static void Focus(JEModalDialog dialog)
    {
        if (JEModalDialogManager.Current != null)
        {
            JEModalDialogManager.Current.RequestFocus(dialog);
        }
        else
        {
            Debug.LogError("Must fix this issue, modal requesting focus before ModalManager is loaded");
            
        }
    }

    public void RequestFocus(JEModalDialog dialog)
    {
        if (hasFocus != null)
        {
            hasFocus.LostFocus();
            activeModals.Add(hasFocus);
        }
        else
        {
            onActiveModal.Trigger();
        }

        hasFocus = dialog;
        hasFocus.Focus();
        if (onFocusChanged != null)
        {
            onFocusChanged(dialog);
        }
    }

    public static void DialogFinished(JEModalDialog dialog)
    {
        if (JEModalDialogManager.Current != null)
        {
            JEModalDialogManager.Current.DialogCompleted(dialog);
        }
    }

    public void DialogCompleted(JEModalDialog dialog)
    {
        if (dialog == hasFocus)
        {
            hasFocus.LostFocus();
            bool done = false;
            // Null entries popped from the stack are skipped, so the loop continues until a live
            // dialog takes focus or the stack is empty.
            while (!done)
            {
                if (activeModals.size > 0)
                {
                    hasFocus = activeModals.Pop();
                    if (hasFocus != null)
                    {
                        hasFocus.Focus();
                        done = true;
                    }
                }
                else
                {
                    done = true;
                    hasFocus = null;
                    onAllClosed.Trigger();
                }
            }


        }
        else
        {
            activeModals.Remove(dialog);
        }
    }

    public static JEModalDialogManager Current
    {
        get
        {
            // Unity's overloaded null check makes a destroyed manager read as null here.
            if (_current != null && _current.gameObject != null)
            {
                return _current;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Called only from RequestFocus, not when DialogCompleted returns focus to a stacked dialog.
    /// </summary>
    public Action<JEModalDialog> onFocusChanged;

    public JEModalDialog hasFocus;
    public BetterList<JEModalDialog> activeModals = new BetterList<JEModalDialog>();

    void Awake()
    {
        _current = this;
    }
}
