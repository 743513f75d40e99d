/*
 * Instantiates aLanzar at shotPoint and sets its velocity to throwForce along this object's right
 * axis; Topo passes a force chosen by distance.
 */
using UnityEngine;

public class rockThrow : MonoBehaviour
{
    public GameObject aLanzar;
    public Transform shotPoint;

    void Update()
    {
    }

    public void throwRock(float throwForce)
    {
        GameObject instanciado = Instantiate(aLanzar, shotPoint.position, shotPoint.rotation);
        Rigidbody2D rb = instanciado.GetComponent<Rigidbody2D>();
        rb.velocity = transform.right * throwForce;
    }
}
