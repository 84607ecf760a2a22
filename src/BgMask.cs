/*
 * Scrolling overlay reached through Instance: each frame it shifts its material's texture offset
 * diagonally by 0.25 per second and moves to the main camera's x and y, keeping its own z. Awake
 * hides it, and callers show it with SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgMask : MonoBehaviour
{
    public static BgMask Instance;//添加静态属性，相当于刚开始自动加载好它
    private float speed = 0.25f;
    private Material material;
    private void Awake()
    {
        Instance = this;//添加静态属性，相当于刚开始自动加载好它
        material = GetComponent<MeshRenderer>().material;
        SetActive(false);
    }
    void Update()
    {
        Vector2 offset = material.mainTextureOffset;
        offset.x += Time.deltaTime * speed;
        offset.y += Time.deltaTime * speed;
        material.mainTextureOffset = offset;
        Vector3 pos = Camera.main.transform.position;
        pos.z = transform.position.z;
        transform.position = pos;
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
