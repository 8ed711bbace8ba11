using System;
using UnityEngine;

[Serializable]
public class ShowReal : MonoBehaviour
{
    // Update is called once per frame
    public virtual void Update ()
    {
        // Holding Escape loads scene index 1, the same scene the intro screens load.
        if(Input.GetKey(KeyCode.Escape)) { Application.LoadLevel(1); }
    }
}
