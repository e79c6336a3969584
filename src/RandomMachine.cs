using UnityEngine;

/// <summary>
/// Shows the character skin just bought. It is pushed on the lobby popup stack and closed by its
/// button or the back key.
/// </summary>
public class RandomMachine : LobbyMono
{
    public Transform tfCharacter;

    public void ShowResult(string id)
    {
        for (int i = 0; i < tfCharacter.childCount; i++)
            Destroy(tfCharacter.GetChild(i).gameObject);

        Transform model = CustomMathf.Instantiate<Transform>(ResourceMgr.GetCharacter(id), tfCharacter);
        // Only a display: the model's own scripts never run here.
        foreach (MonoBehaviour mb in model.GetComponentsInChildren<MonoBehaviour>(true))
            mb.enabled = false;
    }

    public void ClickClose()
    {
        Close(LobbyMain._instance.popupMono);
    }
}
