/*
 * Runs one position tween and one orthographic-size tween on the main camera, kept in static
 * fields and advanced by Update, which must be called every frame with the elapsed time. A start
 * call is ignored while its tween is running.
 */
using UnityEngine;
using System;

public static class CameraManager
{
    static Vector3 endVector;
    static Vector3 startVector;
    static bool canMove;
    static float timeMax;
    static float curentTime;
    static Action moveBack;

    //切换场景缩放
    static float startSize;
    static float endSize;
    static bool CanSize;
    static float sizeTimeMax;
    static float sizeTime;
    static Action sizeBack;

    /// <summary>
    /// 摄像机移动
    /// </summary>
    public static bool MainCameraMove(Vector3 start, Vector3 vector, float time, Action action)
    {
        if(canMove==false)
        {
            startVector = start;
            endVector = vector;
            timeMax = time;
            curentTime = 0;
            canMove = true;
            moveBack = action;
        }
        // Returns true whether the request was accepted or a move was already running, so the
        // caller cannot tell the two apart.
        return canMove;
    }
    /// <summary>
    /// 摄像机缩放
    /// </summary>
    public static bool MainCameraScaleMove(float sts, float ends, float time, Action action)
    {
        if (CanSize == false)
        {
            startSize = sts;
            endSize = ends;
            sizeTimeMax = time;
            sizeTime = 0;
            sizeBack = action;
            CanSize = true;
        }
        return CanSize;
    }
    public static void Update(float time)
    {
        if(canMove)
        {
            // Example: with timeMax 0.5 and steps of 0.2, elapsed goes 0.2, 0.4, then is clamped
            // to 0.5, giving ratios 0.4, 0.8 and 1.
            curentTime += time;
            if(curentTime>=timeMax)
            {
                curentTime = timeMax;
                canMove = false;
                // The callback runs before the final Lerp, so a move started inside it places the
                // camera at its own start rather than at this move's end.
                moveBack?.Invoke();
            }
            Camera.main.transform.position = Vector3.Lerp(startVector, endVector, curentTime / timeMax);
        }
        if (CanSize)
        {
            sizeTime += time;
            if (sizeTime >= sizeTimeMax)
            {
                sizeTime = sizeTimeMax;
                CanSize = false;
                sizeBack?.Invoke();
            }
            Camera.main.orthographicSize=Mathf.Lerp(startSize,endSize, sizeTime / sizeTimeMax);
        }
    }
}
