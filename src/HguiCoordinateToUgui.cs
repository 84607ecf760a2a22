/*
 * Converts points between a centred space scaled for a 1920 pixel tall layout and screen pixels,
 * where that centre lands at half the screen size. ToHgui undoes ToUgui, and z is left unchanged.
 */
using UnityEngine;

public class HguiCoordinateToUgui
{
    const float height = 1920;
    /// <summary>
    /// hgui坐标转换为Ugui
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 ToUgui(Vector3 vector) {
        // Both branches scale by Screen.height / 1920; at 1080 pixels tall, (100, 200) becomes
        // (56.25, 112.5) before the offset.
        if (Screen.height > height) {
            vector.x *= Screen.height / height;
            vector.y *= Screen.height / height;
        }
        else {
            vector.x /= height / Screen.height;
            vector.y /= height / Screen.height;
        }
        vector.x += Screen.width / 2f;
        vector.y += Screen.height / 2f;
        return vector;
    }

    /// <summary>
    /// Ugui坐标转换为hgui
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector3 ToHgui(Vector3 vector) {
        vector.x -= Screen.width / 2f;
        vector.y -= Screen.height / 2f;
        if (Screen.height > height) {
            vector.x /= Screen.height / height;
            vector.y /= Screen.height / height;
        }
        else {
            vector.x *= height / Screen.height;
            vector.y *= height / Screen.height;
        }
        return vector;
    }
}
