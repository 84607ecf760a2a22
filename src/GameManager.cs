/*
 * Lazily created singleton that hides the difference between desktop mouse input and touch input.
 * The click checks read mouse button 0 on desktops and the first touches elsewhere, and the
 * position helpers return raw screen pixels or pixels scaled into a 1080 by 1920 space. The
 * raycast helpers hit-test UI through a GraphicRaycaster, all sharing one results list, so each
 * call overwrites the last call's hits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager {
    private static GameManager main;
    /// <summary>
    /// Created on first access; every later access returns the same instance.
    /// </summary>
    public static GameManager Main
    {
        get
        {
            if (main == null)
            {
                main = new GameManager();
            }
            return main;
        }
    }
    bool forif;
    Vector3 pos;
    PointerEventData pointerEventData;
    GraphicRaycaster gr;
    public bool canchange = true;
    List<RaycastResult> results = new List<RaycastResult>();
    /// <summary>
    /// Two-finger press: always false on desktops; elsewhere true only on the frame the second
    /// touch begins while at least two touches are down.
    /// </summary>
    public bool GetDoubleClick()
    {
        forif = true;
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = false;
        }
        else if (Input.touchCount > 1)
        {
            forif = Input.GetTouch(1).phase == TouchPhase.Began;
        }
        else
        {
            forif = false;
        }
        return forif;
    }
    /// <summary>
    /// True on every frame two or more touches are down; always false on desktops.
    /// </summary>
    public bool GetDoubleClickAlways()
    {
        forif = true;
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = false;
        }
        else if (Input.touchCount <= 1)
        {
            forif = false;
        }
        return forif;
    }
    /// <summary>
    /// True when either of the first two touches ends while two or more are down, closing the
    /// two-finger checks above.
    /// </summary>
    public bool GetDoubleClickUp()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = false;
        }
        else if (Input.touchCount > 1)
        {
            forif = Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended;
        }
        else
        {
            forif = false;
        }
        return forif;
    }
    /// <summary>
    /// Press, hold and release of one pointer: mouse button 0 on desktops, otherwise touch 0; with
    /// no touch all three return false.
    /// </summary>
    public bool GetClick()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = Input.GetMouseButtonDown(0);
        }
        else if (Input.touchCount > 0)
        {
            forif = Input.GetTouch(0).phase == TouchPhase.Began;
        }
        else
        {
            forif = false;
        }
        return forif;
    }
    public bool GetClickAlways()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = Input.GetMouseButton(0);
        }
        else if (Input.touchCount > 0)
        {
            forif = true;
        }
        else
        {
            forif = false;
        }
        return forif;
    }
    public bool GetClickUp()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            forif = Input.GetMouseButtonUp(0);
        }
        else if (Input.touchCount > 0)
        {
            forif = Input.GetTouch(0).phase == TouchPhase.Ended;
        }
        else
        {
            forif = false;
        }
        return forif;
    }
    /// <summary>
    /// Scaled position in the 1080 by 1920 space; GetNumPos gives the raw pixel position instead.
    /// </summary>
    public Vector3 GetPos()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            return GetMousePos();
        }
        return GetHandPos();
    }
    public Vector3 GetNumPos()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            return Input.mousePosition;
        }
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position;
        }
        return Vector3.zero;
    }
    Vector3 GetMousePos()
    {
        // Ratios below 9:16 (0.5625) scale by width to 1080, others by height to 1920, with one
        // factor for both axes. E.g. 1080x2400 gives 0.45, so the factor is 1; 1440x2560 gives
        // exactly 0.5625, so the factor is 0.75 and (1440, 2560) maps to (1080, 1920).
        if ((float)Screen.width / Screen.height < 0.5625f)
        {
            pos.x = Input.mousePosition.x / Screen.width * 1080;
            pos.y = Input.mousePosition.y / Screen.width * 1080;
            pos.z = 0;
        }
        else
        {
            pos.x = Input.mousePosition.x / Screen.height * 1920;
            pos.y = Input.mousePosition.y / Screen.height * 1920;
            pos.z = 0;
        }
        return pos;
    }
    /// <summary>
    /// Reads touch 0 without checking touchCount, so on touch devices call it only while a finger
    /// is down.
    /// </summary>
    Vector3 GetHandPos()
    {
        if ((float)Screen.width / Screen.height < 0.5625f)
        {
            pos.x = Input.GetTouch(0).position.x / Screen.width * 1080;
            pos.y = Input.GetTouch(0).position.y / Screen.width * 1080;
            pos.z = 0;
        }
        else
        {
            pos.x = Input.GetTouch(0).position.x / Screen.height * 1920;
            pos.y = Input.GetTouch(0).position.y / Screen.height * 1920;
            pos.z = 0;
        }
        return pos;
    }
    /// <summary>
    /// Hit-tests UI at vv, or at the raw pointer when vv is null, and matches by object name rather
    /// than reference. With getAll any hit of that name counts; otherwise only the topmost hit,
    /// after skipping leading hits named miss. E.g. hits [miss, miss, Button, Panel] give true for
    /// Button, while [miss, Panel, Button] give false.
    /// </summary>
    public bool GetTouch(GameObject examisin, bool getAll = false, Vector2? vv = null)
    {
        // Uses the raycaster on the root of examisin's hierarchy, so that root must carry a
        // GraphicRaycaster.
        gr = examisin.transform.root.
            GetComponent<GraphicRaycaster>();
        pointerEventData = new PointerEventData(EventSystem.current);
        if (vv == null)
        {
            pointerEventData.position = GetNumPos();
        }
        else
        {
            pointerEventData.position = vv.Value;
        }
        results.Clear();
        gr.Raycast(pointerEventData, results);
        if (results.Count != 0)
        {
            if (getAll)
            {
                foreach (var item in results)
                {
                    if (item.gameObject.name == examisin.name)
                        return true;
                }
                return false;
            }
            else
            {
                if (results[0].gameObject.name == examisin.name)
                {
                    return true;
                }
                else if (results[0].gameObject.name == "miss")
                {
                    for (int i = 0; i < results.Count; i++)
                    {
                        if (results[i].gameObject.name != "miss")
                        {
                            if (results[i].gameObject.name == examisin.name)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    public GameObject GetCanvasTouch(GameObject canvas)
    {
        return GetCanvasTouch(canvas, GetNumPos());
    }
    /// <summary>
    /// Uses the canvas's own GraphicRaycaster rather than its root's and returns the topmost hit
    /// object, or null when nothing is hit.
    /// </summary>
    public GameObject GetCanvasTouch(GameObject canvas, Vector2 vector2)
    {
        gr = canvas.transform.
            GetComponent<GraphicRaycaster>();
        pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = vector2;
        pointerEventData.pressPosition = vector2;
        results.Clear();
        gr.Raycast(pointerEventData, results);
        if (results.Count > 0)
        {
            return results[0].gameObject;
        }
        return null;
    }
    /// <summary>
    /// True when anything under examisin's root canvas is hit at the point, whatever it is.
    /// </summary>
    public bool GetTouchAnything(GameObject examisin, Vector2? vv = null)
    {
        gr = examisin.transform.root.
            GetComponent<GraphicRaycaster>();
        pointerEventData = new PointerEventData(EventSystem.current);
        if (vv == null)
        {
            pointerEventData.position = GetNumPos();
        }
        else
        {
            pointerEventData.position = vv.Value;
        }
        results.Clear();
        gr.Raycast(pointerEventData, results);
        if (results.Count != 0)
        {
            return true;
        }
        return false;
    }
}
