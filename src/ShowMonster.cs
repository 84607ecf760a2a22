using UnityEngine;

/// <summary>
/// Shows a pet just hatched from its egg: it grows from nothing to its own size in growTime
/// seconds.
/// </summary>
public class ShowMonster : MonoBehaviour
{
    float growTime = 0.5f;
    float time;
    Vector3 size;

    void Start()
    {
        size = transform.localScale;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        if (time < growTime)
        {
            time += Time.deltaTime;
            transform.localScale = Vector3.Lerp(Vector3.zero, size, Mathf.Clamp(time / growTime, 0, 1));
        }
    }
}
