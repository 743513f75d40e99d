/*
 * A bomb that, on hitting a layer 12 collider, triggers its ground animation and pushes every
 * Rigidbody2D within radius on the masked layers away with an impulse. It also damages the first
 * PJ it finds, once per bomb. DestroyBomb removes the whole bomb GameObject.
 */
using UnityEngine;

public class Bombs : MonoBehaviour
{

    private float timer;
    private bool inFloor;
    private bool hitPJ;

    public float radius;
    public float explotionForce;
    public float blowTime;
    public LayerMask layers;

    Animator animator;
    private Rigidbody2D rb;

    PJ personaje;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent <Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if (collisionInfo.gameObject.layer == 12)
        {
            animator.SetTrigger("TouchingGround");
            Collider2D[] objects = Physics2D.OverlapCircleAll(transform.position, radius, layers);

            foreach (Collider2D col in objects)
            {
                Rigidbody2D rb = col.GetComponent<Rigidbody2D>();
                personaje = col.GetComponent<PJ>();
                // hitPJ limits damage to the player, once per bomb.
                if (hitPJ == false && personaje != null)
                {
                    hitPJ = true;
                    personaje.takeDamage();
                }
                if (rb != null)
                {
                    // The push starts from a point offset by (1, 0.4) to the left of and below the
                    // bomb. A body 1 unit straight above the bomb gets direction (1, 1.4) before
                    // normalizing, so it is pushed up and to the right.
                    Vector3 direc = rb.transform.position - (transform.position - new Vector3(1,0.4f,0));
                    Vector3 Dir = direc.normalized;
                    Debug.Log(Dir * explotionForce);
                    // Dir has length 1 unless direc is zero, so the impulse magnitude equals
                    // explotionForce and is applied all at once.
                    rb.AddForce(Dir * explotionForce,ForceMode2D.Impulse);
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public void DestroyBomb()
    {
        Destroy(this.gameObject);
    }

}
