/*
 * Start runs as a coroutine and loads scene index 1 after 12 seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Video : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(12);
        Application.LoadLevel(1);
    }
}
