/*
 * Scrolls the SpriteRenderer's material texture diagonally, adding 0.25 per second to both offset
 * axes each frame.
 */
using UnityEngine;

public class UVMove : MonoBehaviour
{
    
    private float speed = 0.25f;

    private Material material;
    void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
    }
    void Update()
    {
        var dv = material.mainTextureOffset;
        dv.x += Time.deltaTime * speed;
        dv.y += Time.deltaTime * speed;

        material.mainTextureOffset = dv;
    }

}
