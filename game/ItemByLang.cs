/*
 * At Start, looks up six menu button objects by their scene names and hides the BTGetFullVer
 * renderer when MainProcess.ProductVersion is below 2; Update does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemByLang : MonoBehaviour
{
    private GameObject itmSingle;
    private GameObject itmVersua;
    private GameObject itmTraining;
    private GameObject itmSetting;
    private GameObject itmExit;
    private GameObject itmGetFullVer;
    
    // Use this for initialization
    public virtual void Start ()
    {
        itmSingle = GameObject.Find("BTSingle");
        itmVersua = GameObject.Find("BTVersua");
        itmTraining = GameObject.Find("BTTraining");
        itmSetting = GameObject.Find("BTSetting");
        itmExit = GameObject.Find("BTExit");
        itmGetFullVer = GameObject.Find("BTGetFullVer");
        // Needs an object named BTGetFullVer in the scene, because GameObject.Find returns null
        // when no object has that name.
        if(MainProcess.ProductVersion < 2)
            itmGetFullVer.renderer.enabled = false;
    }
    
    // Update is called once per frame
    public virtual void Update ()
    {
    }
}
