/*
 * Hides the system cursor and draws the mouse texture at the pointer on every GUI pass.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseLogo : MonoBehaviour
{
    public Texture mouse;

    public virtual void OnGUI() {
        Screen.showCursor = false;
        // GUI space counts y from the top, so mouse y is flipped; the size is 9% by 7% of screen
        // height.
        GUI.DrawTexture(new Rect(Input.mousePosition.x-10, Screen.height - Input.mousePosition.y-10, Screen.height * 9/100, Screen.height * 7/100), mouse);
    }
}
