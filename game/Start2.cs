using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Start2 : MonoBehaviour
{
    public Texture2D[] text2d;
    /// <summary>
    /// Static, so the index outlives scene loads.
    /// </summary>
    static int PictureIndex;
    public int iSRunOnce;
    
    // Update is called once per frame
    public virtual void Update ()
    {
        // WaitThenLoadMainMenu sets iSRunOnce before its first yield, so only one coroutine starts.
        if(iSRunOnce == 0) { StartCoroutine(WaitThenLoadMainMenu()); }
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text2d[PictureIndex]);
    }

    public virtual IEnumerator WaitThenLoadMainMenu()
    {
        iSRunOnce = 1;
        yield return new WaitForSeconds(8);
        PictureIndex++;
        Application.LoadLevel(1);
    }
}
