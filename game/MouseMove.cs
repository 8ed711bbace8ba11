/*
 * On hover, plays the MenuMove sound and shifts the object -0.2 on local x; leaving shifts it
 * back.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseMove : MonoBehaviour
{
    public virtual void OnMouseEnter()
    {
        SoundProcess.SoundPlay(7, "MenuMove", 0.3f);
        transform.Translate(-0.2f, 0, 0);
    }
    public virtual void OnMouseExit() { transform.Translate(0.2f, 0, 0); }
}
