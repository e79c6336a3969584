using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the popups kept on a popup stack. The back key calls Close on the top popup; each Close
/// pops itself.
/// </summary>
public class LobbyMono : MonoBehaviour
{
    /// <summary>
    /// Hides this popup and pops it when it is on top (an override may have popped it already).
    /// </summary>
    public virtual void Close(Stack<LobbyMono> popupMono)
    {
        gameObject.SetActive(false);
        PopIfTop(popupMono, this);
    }

    /// <summary>
    /// Pops popup only when it is the top of the stack.
    /// </summary>
    public static void PopIfTop(Stack<LobbyMono> popupMono, LobbyMono popup)
    {
        if (popupMono.Count > 0 && popupMono.Peek() == popup)
        {
            popupMono.Pop();
        }
    }
}
