/*
 * Each GUI pass draws text2d over the whole screen and a small Single button in the top-left
 * corner.
 */
using System;
using UnityEngine;

[Serializable]
public class PrimaryMenu : MonoBehaviour
{
    public Texture2D text2d;
    public GUIStyle Style;
    public GUISkin Skin;
    public Texture2D SinglePic;
    public Texture2D Single;

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text2d);
        GUI.Button(new Rect(0,0,20,20),"Single");
    }
}
