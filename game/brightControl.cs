/*
 * Fades this object's color to white over 3 seconds after a 1-second delay, then to black over 4
 * seconds, while a separate coroutine loads scene 1 after 10 seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class brightControl : MonoBehaviour
{
    private GameObject go;
    private GameObject cam;
    public virtual void Awake()
    {
        go = gameObject;
        cam = Camera.main.gameObject;
    }
    public virtual IEnumerator Start()
    {
        // Started first so that the 10-second timer runs alongside the fades, not after them.
        StartCoroutine(Main());
        iTween.colorTo(go, iTween.Hash("r", 1, "g", 1, "b", 1, "time", 3, "delay", 1));
        // Four seconds is the 1-second delay plus the 3-second fade, so the black fade starts once
        // white is reached.
        yield return new WaitForSeconds(4);
        iTween.colorTo(go, iTween.Hash("r", 0, "g", 0, "b", 0, "time", 4, "delay", 0));
    }

    public virtual IEnumerator Main()
    {
        yield return new WaitForSeconds(10);
        Application.LoadLevel(1);
    }
}
