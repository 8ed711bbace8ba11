/*
 * Shows a full-screen GUI texture while a scene loads and then fades it out. OpenLoading finds the
 * object named "Loading", keeps it across scene loads, and has its Loading component size the
 * texture to the screen and show it. CloseLoading sets IsClose and a close time three seconds
 * ahead. From then on, Update lowers the alpha each frame, and once that time passes it hides the
 * texture and destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
    private bool IsClose;
    private float CloseTime;

    public static void OpenLoading()
    {
        GameObject loadingObject = GameObject.Find("Loading");
        if (loadingObject)
        {
            UnityEngine.Object.DontDestroyOnLoad(loadingObject);
            Loading loading = (Loading) loadingObject.GetComponent(typeof(Loading));
            loading.DoOpenLoading();
        }
    }

    public static void CloseLoading()
    {
        GameObject loadingObject = GameObject.Find("Loading");
        if (loadingObject)
        {
            Loading loading = (Loading) loadingObject.GetComponent(typeof(Loading));
            loading.DoCloseLoading();
        }
    }

    public virtual void DoOpenLoading()
    {
        Rect pixelInset = guiTexture.pixelInset;
        // Offsets of minus half the screen centre the inset on the object's position; on an 800 by
        // 600 screen the inset starts at (-400,-300) and is 800 by 600.
        pixelInset.x = (0 - Screen.width) / 2;
        pixelInset.y = (0 - Screen.height) / 2;
        pixelInset.width = Screen.width;
        pixelInset.height = Screen.height;
        guiTexture.pixelInset = pixelInset;
        guiTexture.enabled = true;
        Color color = guiTexture.color;
        color.a = 128;
        guiTexture.color = color;
        // Update reads CloseTime only while IsClose is true, so this value does nothing until
        // DoCloseLoading replaces it.
        CloseTime = Time.time + 4f;
        IsClose = false;
    }

    public virtual void DoCloseLoading()
    {
        CloseTime = Time.time + 3f;
        IsClose = true;
    }

    public virtual void Main()
    {
    }

    public virtual void Start()
    {
        guiTexture.enabled = false;
    }

    public virtual void Update()
    {
        if (IsClose)
        {
            // Alpha is the remaining time divided by 8, so it starts at 3/8 = 0.375 when
            // DoCloseLoading runs and reaches 0 at CloseTime.
            float fade = (CloseTime - Time.time) / 8f;
            Color color = guiTexture.color;
            color.a = fade;
            guiTexture.color = color;
            if (Time.time > CloseTime)
            {
                guiTexture.enabled = false;
                // Destruction waits 0.2 seconds, so the object may still be found during that
                // window.
                UnityEngine.Object.Destroy(gameObject, 0.2f);
            }
        }
    }
}
