/*
 * Spins the bonus model about its local up axis and its background about its forward axis every
 * frame. It returns the object to ObjectPooling once it is more than 10 units behind the main
 * camera in z.
 */
using UnityEngine;

public class BonusControl : MonoBehaviour
{
    public Transform bonus;
    public Transform bonusBg;
    private GameObject cam;

    private void Start()
    {
        cam = GameObject.Find("Main Camera");
    }

    private void Update()
    {
        bonus.RotateAroundLocal(Vector3.up, -1f * Time.deltaTime);
        bonusBg.RotateAroundLocal(Vector3.forward, -1f * Time.deltaTime);
        if (transform.position.z < cam.transform.position.z - 10f)
        {
            ObjectPooling.Despawn(gameObject);
        }
    }
}
