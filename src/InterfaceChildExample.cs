/*
 * Draws a TEST button in a centred rectangle one third of the screen each way, computed in Init;
 * clicks are ignored.
 */
using UnityEngine;

public class InterfaceChildExample : ParentInterface
{
    private Rect myRect;

    public override void Init()
    {
        myRect = new Rect(Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 3);
    }

    public void OnGUI()
    {
        GUI.Button(myRect, "TEST", Interface.TextStyle);
    }
}
