using System;
using UnityEngine;

[Serializable]
public class MainMenuProcess : MonoBehaviour
{
    public Texture mouse;
    private GameObject itmSingle;
    private GameObject itmVersua;
    private GameObject itmTraining;
    private GameObject itmSetting;
    private GameObject itmExit;
    private GameObject itmGetFullVer;
    private float NextCheckTime;
    /// <summary>
    /// Items sit in column 0 of rows 0 to 5, so left and right moves wrap within a single column.
    /// </summary>
    private System.Collections.Hashtable Menus = new System.Collections.Hashtable();
    /// <summary>
    /// -1 means nothing is highlighted yet; the first Update calls MoveMenu(1, 0), which lands on
    /// row 0.
    /// </summary>
    private int MenuRow = -1;
    private int MenuColumn;
    private float ClickTime;
    private float MoveTime;
    /// <summary>
    /// Turns false once an item with MenuChooseMode gets action 2; after that OnGUI always sends
    /// 11.
    /// </summary>
    private bool IsHilight = true;
    private GameObject OldHilightMenu;
    private bool onlyRunOne;
    /// <summary>
    /// True when the last left-button press hit no collider through the "Camera" camera.
    /// </summary>
    private bool IsPressBeside;

    public void Start()
    {
        GlobalSetting.Init();
        itmSingle = GameObject.Find("BTSingle");
        itmVersua = GameObject.Find("BTVersua");
        itmTraining = GameObject.Find("BTTraining");
        itmSetting = GameObject.Find("BTSetting");
        itmExit = GameObject.Find("BTExit");
        itmGetFullVer = GameObject.Find("BTGetFullVer");
        Menus["m0,0"] = GameObject.Find("BTSingle");
        Menus["m1,0"] = GameObject.Find("BTVersua");
        Menus["m2,0"] = GameObject.Find("BTTraining");
        Menus["m3,0"] = GameObject.Find("BTSetting");
        Menus["m4,0"] = GameObject.Find("BTExit");
        Menus["m5,0"] = GameObject.Find("BTGetFullVer");
        GlobalSetting.SetFifoScene(1, 1);
        // The reply arrives later through GameFifo.GetMsg and is parsed in Update.
        GameFifo.SendMsg("CopyRight", "1P");
        NextCheckTime = Time.time + 1f;
        SetMenus();
    }

    public void SetMenus()
    {
        // Below version 2 the full-version item is shown and Versua gets alpha 0.3, and MoveMenu
        // skips any item whose alpha is not exactly 1.
        bool flag = MainProcess.ProductVersion < 2;
        itmGetFullVer.renderer.enabled = flag;
        if (flag)
            itmVersua.renderer.material.color = new Color(1f, 1f, 1f, 0.3f);
        else
            itmVersua.renderer.material.color = new Color(1f, 1f, 1f, 1f);
        GlobalSetting.ClearFifoData();
    }

    public void OnGUI()
    {
        GlobalSetting.ShowMouse();
        string key = "m" + MenuRow + "," + MenuColumn;
        // The phase repeats every second: 0.5 s after a move it is 50 and sends 11, and at 1.0 s
        // it wraps to 0 and sends 10 for half a second.
        int blink = (int)((Time.time - MoveTime) * 100f % 100f);
        if ((blink < 50) && IsHilight)
            blink = 10;
        else
            blink = 11;
        // The key is missing while MenuRow is still -1, before the first Update.
        if (Menus.Contains(key))
            SetMenuAction((GameObject) Menus[key], blink);
    }

    public void Update()
    {
        if (MainProcess.IsAndroid)
            CheckPadInput();
        if (MenuRow == -1)
            MoveMenu(1, 0);
        KeyCode keyPress = GlobalSetting.GetKeyPress();
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit pressHit = new RaycastHit();
            IsPressBeside = !Physics.Raycast(GameObject.Find("Camera").camera.ScreenPointToRay(Input.mousePosition), out pressHit, float.PositiveInfinity);
        }
        if ((keyPress == KeyCode.Return) || (Input.GetMouseButtonUp(0) && IsPressBeside && !MainProcess.IsAndroid))
        {
            // Return, or the release of a press made in this scene beside the items, activates the
            // highlighted item with action 2. A press on an item has activated that item itself
            // (OnMouseDown; on Android, CheckPadInput).
            string key = "m" + MenuRow + "," + MenuColumn;
            if (Menus.Contains(key))
                SetMenuAction((GameObject) Menus[key], 2);
            if (GameFifo.CheckEnter())
                Debug.Log("  GameFifo.CheckEnter() =true ");
            if (GameFifo.CheckEnter())
                Debug.Log("  GameFifo.CheckEnter() =true ");
            GlobalSetting.ClearFifoData();
        }
        else if (keyPress == KeyCode.UpArrow)
            MoveMenu(-1, 0);
        else if (keyPress == KeyCode.DownArrow)
            MoveMenu(1, 0);
        else if (keyPress == KeyCode.LeftArrow)
            MoveMenu(0, -1);
        else if (keyPress == KeyCode.RightArrow)
            MoveMenu(0, 1);
        // Matching is by substring on one combined string, and Enter is tested before the
        // directions, so Enter wins when several keys arrive together.
        string msg = GameFifo.GetMsg();
        if (MainProcess.IsLenovo)
            msg = msg + GameFifo.GetLenovoJoyMsg();
        // This branch runs even when a key press was handled above, so a key and a FIFO message
        // can both act in the same frame.
        if (msg.IndexOf("Key:Enter") >= 0)
        {
            string key = "m" + MenuRow + "," + MenuColumn;
            if (Menus.Contains(key))
                SetMenuAction((GameObject) Menus[key], 2);
            if (GameFifo.CheckEnter())
                Debug.Log("  GameFifo.CheckEnter() =true ");
            if (GameFifo.CheckEnter())
                Debug.Log("  GameFifo.CheckEnter() =true ");
            GlobalSetting.ClearFifoData();
        }
        else if (msg.IndexOf("Key:Up") >= 0)
            MoveMenu(-1, 0);
        else if (msg.IndexOf("Key:Down") >= 0)
            MoveMenu(1, 0);
        else if (msg.IndexOf("Key:Left") >= 0)
            MoveMenu(0, -1);
        else if (msg.IndexOf("Key:Right") >= 0)
            MoveMenu(0, 1);
        // The version checks run in order, so if several tokens appear, ":Std" overrides ":Lite",
        // which overrides ":Trial".
        if (msg.IndexOf("CopyRight") >= 0)
        {
            Debug.Log("ReadFromFIFO gamemodule is " + msg);
            if (msg.IndexOf(":Trial") >= 0)
                MainProcess.ModuleVersion = 0;
            if (msg.IndexOf(":Lite") >= 0)
                MainProcess.ModuleVersion = 1;
            if (msg.IndexOf(":Std") >= 0)
                MainProcess.ModuleVersion = 2;
            if (MainProcess.ProductVersion != MainProcess.ModuleVersion)
            {
                MainProcess.ProductVersion = MainProcess.ModuleVersion;
                SetMenus();
            }
        }
        else if (msg.IndexOf("UserInfo") >= 0)
        {
            Debug.Log("ReadFromFIFO UserInfo is " + msg);
            // Adding 9 skips the eight letters of "UserInfo" and one separator, so "UserInfo:abc"
            // gives "abc".
            string userInfo = msg.Substring(msg.IndexOf("UserInfo") + 9);
            Debug.Log("UserInfo=" + userInfo);
            UploadScore.SetUserInfo(userInfo);
        }
        if (Time.time > NextCheckTime)
        {
            NextCheckTime = Time.time + 1f;
            // Each request repeats every second until its reply has set ModuleVersion above 0 or
            // UploadScore.IsReg.
            if (MainProcess.ModuleVersion <= 0)
                GameFifo.SendMsg("CopyRight", "1P");
            if (!UploadScore.IsReg)
                GameFifo.SendMsg("UserInfo", "1P");
        }
    }

    public virtual void MoveMenu(int row, int column)
    {
        // Starting half a second back makes the new item's blink begin in its 11 half.
        MoveTime = Time.time - 0.5f;
        if (OldHilightMenu)
            SetMenuAction(OldHilightMenu, 0);
        string key = string.Empty;
        // A column move keeps the row, while a row move always resets the column to 0.
        if (row == 0)
            MenuColumn += column;
        else
        {
            MenuRow += row;
            MenuColumn = 0;
        }
        key = "m" + MenuRow + "," + MenuColumn;
        // A missing key means the move ran off an edge, so the selection wraps to the opposite
        // end.
        if (!Menus.Contains(key))
            if (column > 0)
                MenuColumn = 0;
            else if (column < 0)
            {
                // Counts up from column 1 to the first missing key and steps back one; with
                // columns 0 to 2 that lands on 2.
                MenuColumn = 1;
                while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
                    MenuColumn++;
                MenuColumn--;
            }
            else if (row > 0)
                MenuRow = 0;
            else if (row < 0)
            {
                // The last row is found by counting from row 0 in the current column; with rows 0
                // to 5, moving up from 0 gives 5.
                MenuRow = 0;
                while (Menus.Contains("m" + MenuRow + "," + MenuColumn))
                    MenuRow++;
                MenuRow--;
            }
        key = "m" + MenuRow + "," + MenuColumn;
        if (Menus.Contains(key))
        {
            GameObject item = (GameObject) Menus[key];
            // A dimmed or hidden item is skipped by repeating the same move, so moving down from
            // row 0 past a dimmed Versua at row 1 lands on row 2.
            if ((item.renderer.material.color.a == 1f) && item.renderer.enabled)
            {
                if (OldHilightMenu)
                    SetMenuAction(OldHilightMenu, 0);
                OldHilightMenu = item;
                SetMenuAction(item, 1);
            }
            else
                MoveMenu(row, column);
        }
    }

    public void MoveToObject(GameObject obj)
    {
        // Scans rows 0 to 6 and columns 0 to 2, leaving a row at its first missing key. A match is
        // reached by a row move (which resets the column), then a column move.
        for (int i = 0; i <= 6; i++)
        {
            for (int j = 0; j <= 2; j++)
            {
                string key = "m" + i + "," + j;
                if (!Menus.Contains(key))
                    break;
                if (((GameObject) Menus[key]).name == obj.name)
                {
                    if (MenuRow != i)
                        MoveMenu(i - MenuRow, 0);
                    if (MenuColumn != j)
                        MoveMenu(0, j - MenuColumn);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// On Android a tap highlights and activates whatever collider it hits, whether or not that
    /// collider is in Menus.
    /// </summary>
    public virtual void CheckPadInput()
    {
        GameObject cameraObject = GameObject.Find("Camera");
        if (cameraObject)
        {
            Ray ray = cameraObject.camera.ScreenPointToRay(Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                // Taps within 0.5 seconds of the last accepted tap are ignored.
                if (Time.time < ClickTime)
                    return;
                ClickTime = Time.time + 0.5f;
                RaycastHit hitInfo = new RaycastHit();
                if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity))
                {
                    GameObject hitObject = hitInfo.transform.gameObject;
                    Debug.Log(hitObject.name + "GetMouseButton........");
                    if (OldHilightMenu)
                        SetMenuAction(OldHilightMenu, 0);
                    OldHilightMenu = hitObject;
                    SetMenuAction(hitObject, 1);
                    SetMenuAction(hitObject, 2);
                }
            }
        }
    }

    public virtual void SetMenuAction(GameObject hitObj, int ActionType)
    {
        MenuChooseMode menuMode = (MenuChooseMode) hitObj.GetComponent(typeof(MenuChooseMode));
        // Objects without MenuChooseMode are ignored, and IsHilight is cleared only for those that
        // have one.
        if (menuMode && (ActionType == 2))
            IsHilight = false;
        if (menuMode)
            menuMode.SetMenuAction(ActionType);
    }

    public virtual void Main()
    {
    }
}
