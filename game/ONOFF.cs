using System;
using UnityEngine;

/// <summary>
/// Holds no fields or logic, and Update does nothing each frame.
/// </summary>
[Serializable]
public class ONOFF : MonoBehaviour
{
    // Update is called once per frame
    public virtual void Update ()
    {
    }
}
