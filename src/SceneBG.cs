/*
 * Hides itself on Awake and registers as the static Instance; while active, each frame it follows
 * the main camera's x and y but keeps its own z.
 */
using UnityEngine;

public class SceneBG : MonoBehaviour
{

    public static SceneBG Instance;
    private void Awake()
    {
        Instance = this;
        SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        var p = Camera.main.transform.position;
        p.z = transform.position.z;
        transform.position = p;
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
