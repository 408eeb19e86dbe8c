/*
 * Destroys the object once it falls more than 10 units behind TombikController.currentPos in z or
 * drops below y = -5.
 */
using UnityEngine;

public class CreditDynamicControl : MonoBehaviour
{
    private Transform trans;

    private void Awake()
    {
        trans = transform;
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (trans.position.z < TombikController.currentPos.z - 10f || trans.position.y < -5f)
        {
            DestroyObject(gameObject);
        }
    }
}
