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
    static int i;
    public int iSRunOnce;
    
    // Update is called once per frame
    public virtual void Update ()
    {
        // test sets iSRunOnce before its first yield, so only one coroutine starts.
        if(iSRunOnce == 0) { StartCoroutine(test()); }
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text2d[i]);
    }

    public virtual IEnumerator test()
    {
        iSRunOnce = 1;
        yield return new WaitForSeconds(8);
        i++;
        Application.LoadLevel(1);
    }
}
