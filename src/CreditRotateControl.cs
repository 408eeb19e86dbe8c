/*
 * Spins the object about its local up axis each frame, at a rate of -2 scaled by the frame time.
 */
using UnityEngine;

public class CreditRotateControl : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        transform.RotateAroundLocal(Vector3.up, -2f * Time.deltaTime);
    }
}
