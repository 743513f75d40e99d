/*
 * Moves a spawned hammer down its local y axis each frame at hammerSpeed and applies trigger hits:
 * a layer-11 Enemy loses 5 life, and a layer-22 Topo loses 5 only when it is not inGround. Hitting
 * layer 20 or 12 spawns particles just below the hammer and destroys the hammer, and a layer-20
 * object is destroyed too.
 */
using UnityEngine;

public class HammerTime : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem parts;
    public float hammerSpeed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0,hammerSpeed*Time.deltaTime*-1,0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.layer == 11)
        {
            other.gameObject.GetComponent<Enemy>().life -= 5;
        }
        if (other.gameObject.layer == 22)
        {
            Topo topo = other.gameObject.GetComponent<Topo>();
            if (!topo.inGround)
            {
                topo.life -= 5;
            }
 
        }


        if (other.gameObject.layer == 20 || other.gameObject.layer == 12)
        {
            Instantiate(parts, transform.position- new Vector3(0,0.2f,0), transform.rotation);
            if (other.gameObject.layer == 20) {
                Destroy(other.gameObject);
            }
            Destroy(gameObject);
        }
    }
}
