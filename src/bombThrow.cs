/*
 * Spawns the bomb prefab at shotPoint with shotPoint's rotation and launches it at throwForce
 * along this object's right axis.
 */
using UnityEngine;

public class bombThrow : MonoBehaviour
{
    public GameObject bomb;
    public Transform shotPoint;

    void Update()
    {
    }

    public void throwRock(float throwForce)
    {
        GameObject instanciado = Instantiate(bomb, shotPoint.position, shotPoint.rotation);
        Rigidbody2D rb = instanciado.GetComponent<Rigidbody2D>();

        rb.velocity = transform.right * throwForce;
    }
}
