/*
 * Pinch-zooms and drag-pans the camera on this object, gated by Socket1.vabool. The two-finger
 * branch changes orthographicSize and returns early, so panning never runs in the same frame. A
 * single press stores the press point and the camera position, and each later frame moves the
 * camera by the drag divided by 108.
 */
using UnityEngine;

public class MapMove : MonoBehaviour
{
    Camera camera;
    Vector3 lastclickpos;
    Vector3 lastmappos;
    Vector3 nextpos;
    Vector3 v;
    Vector2 lastLeftHandPos;
    Vector2 lastRightHandPos;

    float handDistancke;
    float lastHandDistance;

    bool mapmove;
    void Start()
    {
        camera = GetComponent<Camera>();
    }
    void Update()
    {
        if (GameManager.Main.GetDoubleClick())
        {
            lastLeftHandPos = Input.GetTouch(0).position;
            lastRightHandPos = Input.GetTouch(1).position;
            lastHandDistance = Vector2.Distance(lastLeftHandPos, lastRightHandPos);
        }

        // When one of two fingers lifts, the pan anchor moves to the finger still down, so the
        // drag continues from there without a jump.
        if (GameManager.Main.GetDoubleClickUp())
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                lastclickpos = Input.GetTouch(1).position;
            else
                lastclickpos = Input.GetTouch(0).position;
            lastmappos = transform.position;
        }

        if (GameManager.Main.GetDoubleClickAlways() && Input.touchCount == 2 && Socket1.vabool)
        {
            handDistancke = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            if (handDistancke < lastHandDistance && camera.orthographicSize < 35)
            {
                // Closing the fingers makes the difference negative and grows the size: going from
                // 300 to 280 pixels adds 0.2. Spreading them shrinks it. The 35 and 10 limits are
                // checked before each step.
                camera.orthographicSize -= (handDistancke - lastHandDistance) / 100;
            }
            else if (handDistancke > lastHandDistance && camera.orthographicSize > 10)
            {
                camera.orthographicSize -= (handDistancke - lastHandDistance) / 100;

            }

            lastLeftHandPos = Input.GetTouch(0).position;
            lastRightHandPos = Input.GetTouch(1).position;
            lastHandDistance = Vector2.Distance(lastLeftHandPos, lastRightHandPos);
            return;
        }

        if (GameManager.Main.GetClick())
        {
            mapmove = true;
            lastclickpos = GameManager.Main.GetNumPos();
            lastmappos = transform.position;
        }

        if (mapmove && Socket1.vabool)
        {
            // Dragging 216 units right gives -216/108 = -2, so the camera sits 2 units left of
            // where it was at the press.
            nextpos = lastmappos + (lastclickpos - GameManager.Main.GetNumPos()) / 108f;
            v = nextpos - transform.position;

            if (Vector3.Distance(GameManager.Main.GetNumPos(), lastclickpos) > 1)
            {
                GameManager.Main.canchange = false;
            }
            // Beyond ±200 on an axis, the step on that axis is forced back by 2 and also added to
            // the anchor, so the next frame's target is shifted too.
            if (transform.position.x < -200)
            {
                v.x = 2;
                lastmappos += v;
            }
            if (transform.position.x > 200)
            {
                v.x = -2;
                lastmappos += v;
            }
            if (transform.position.y < -200)
            {
                v.y = 2;
                lastmappos += v;
            }
            if (transform.position.y > 200)
            {
                v.y = -2;
                lastmappos += v;
            }
            transform.position += v;
        }
        if (GameManager.Main.GetClickUp())
        {
            mapmove = false;
            GameManager.Main.canchange = true;
        }


    }
}
