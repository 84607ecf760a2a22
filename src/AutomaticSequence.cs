/*
 * In LateUpdate, after every Update call, copies the object's world y into z each frame, so lower
 * objects get smaller z.
 */
using UnityEngine;

public class AutomaticSequence : MonoBehaviour
{
    private SpriteRenderer[] renderers;//对象和他的子物体身上的渲染器


    private void Awake()
    {
        renderers = GetComponentsInChildren<SpriteRenderer>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void LateUpdate()
    {
        Vector3 pos = transform.position;
        pos.z = pos.y;
        transform.position = pos;
    }
}
