/*
 * Spins the object about -z at m_RotateSpeed degrees per second in m_RotateSpace.
 */
using UnityEngine;

public class ItemRotation : MonoBehaviour
{
    public Space m_RotateSpace;

    public float m_RotateSpeed = 20f;

    private void Update()
    {
        transform.Rotate(Vector3.back * m_RotateSpeed * Time.deltaTime, m_RotateSpace);        
    }
}
