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
        if (popupMono.Count > 0 && popupMono.Peek() == this)
        {
            popupMono.Pop();
        }
    }
}
