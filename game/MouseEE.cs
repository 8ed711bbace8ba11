/*
 * Shows texture2 on the material while the mouse hovers the object, and texture1 after it leaves.
 */
using System;
using UnityEngine;

[Serializable]
public class MouseEE : MonoBehaviour
{
    public Texture2D texture1;
    public Texture2D texture2;
    
    public virtual void OnMouseEnter() { renderer.material.mainTexture = texture2; }
    public virtual void OnMouseExit() { renderer.material.mainTexture = texture1; }
}
