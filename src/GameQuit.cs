/*
 * A quit confirmation popup: it fills the yes and no labels once, and each time it is enabled it
 * sets the message and plays the callshop animation. Accepting quits the application.
 */
using UnityEngine;

public class GameQuit : MonoBehaviour
{
    public UISpriteAnimation callshop;
    public UILabel lbQuit;
    public UILabel lbQuit_new;
    public UILabel quitNoLabel;
    public UILabel quitYesLabel;

    bool isStart;

     void Awake() 
     {
        isStart = true;
        quitNoLabel.text = TableMgr.LocalizeString("gmQN");
        quitYesLabel.text = TableMgr.LocalizeString("gmQY");
    }

    void Start() { isStart = true; }

    void OnEnable()
    {
        // Awake sets isStart before the first OnEnable, so the message text is set on every
        // enable.
        if (isStart)
        {
            lbQuit.text = TableMgr.LocalizeString("kpRR");
            lbQuit_new.text = TableMgr.LocalizeString("kpRR");
        }

        if (callshop != null)
            callshop.Play();
    }

    public void ClickCallshop()
    {
    }

    public void ClickQuitAccept()
    {
        Application.Quit();
    }
}
