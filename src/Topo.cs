/*
 * An enemy that walks forward while the target is beyond detectMaxRange. Once the target is within
 * that range, it turns to face the target and fires a throw animation on a cooldown: every 5
 * seconds for bombers, every 2 otherwise. shoot picks one of three throw forces by distance band
 * and launches through the child rockThrow. While out of range, a downward ray turns it around
 * when there is no floor ahead, and collisions with some layers also flip it. Reaching zero life
 * destroys it.
 */
using UnityEngine;


public class Topo : MonoBehaviour
{
    [SerializeField] float vel;
    [SerializeField] float rayCastDist;
    [SerializeField] float detectMaxRange;
    [SerializeField] float detectMedRange;
    [SerializeField] float detectMinRange;
    [SerializeField] Transform target;
    [SerializeField] bool gotKilled;
    [SerializeField] float throwRange;
    [SerializeField] float noMoveRange;
    public bool gotHit;
    public bool inGround = true;
    public bool soyBombardero;


    public LayerMask contactsPiso;
    public LayerMask contactsPJ;
    public Transform rayPoint;
    public Transform rayView;

    public int life = 5;

    float throwForceMax = 7.5f;
    float throwForceMed = 5.0f;
    float throwForceMin = 4.0f;

    rockThrow rx;
    Vector3 direction;

    Animator animator;
    /// <summary>
    /// Counts down every frame and may go below zero; an attack fires once it reaches 0, which
    /// resets it.
    /// </summary>
    float attackTime;

    // Start is called before the first frame update
    void Start()
    {
        rx = GetComponentInChildren<rockThrow>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        //Cada cuanto tiempo ataca
        attackTime -= Time.deltaTime;

        RaycastHit2D hit = Physics2D.Raycast(rayPoint.position, -rayPoint.up, rayCastDist, contactsPiso);
        RaycastHit2D hit2 = Physics2D.Raycast(rayView.position, rayView.right, detectMaxRange, contactsPJ);

        // Uses direction from the previous frame, since it is recomputed below; having no floor
        // under rayPoint while out of range turns the mole around.
        if (!hit && direction.magnitude > detectMaxRange)
            transform.eulerAngles += new Vector3(0, 180, 0);

        direction = target.position - transform.position;

        // gotHit or gotKilled also sends control to the else branch, so a hit mole stops walking
        // but can still trigger throws.
        if (direction.magnitude > detectMaxRange && gotHit == false && gotKilled == false)
        {
            animator.SetBool("walk", true);
            walk();
            inGround = true;
        }
        else
        {
            // Flips 180° when nothing is seen ahead and the target is behind, so the mole turns to
            // face it.
            if (!hit2 && Vector3.Dot(direction, transform.right) < 0)
                transform.eulerAngles += new Vector3(0, 180, 0);

            // The bomber waits 5 seconds between throws, others 2; the animator trigger starts the
            // throw rather than spawning anything directly.
            if (attackTime <= 0 && soyBombardero == true)
            {
                inGround = false;
                animator.SetTrigger("throwBomb");
                attackTime = 5;
            }
            else if (attackTime <= 0 && soyBombardero == false)
            {
                inGround = false;
                animator.SetTrigger("throwRock");
                attackTime = 2;
            }
        }
        if (life <= 0)
        {
            died();
        }
    }

    private void walk()
    {
            // Moves along the facing direction, which each 180° Y flip reverses.
            transform.position += vel * Time.deltaTime * transform.right;
    }
    private void walkingTowards()
    {
            transform.position += (direction).normalized * vel * Time.deltaTime * 0.5f;
    }

    public void died()
    {
            Destroy(this.gameObject);
    }

    /// <summary>
    /// Distance bands: between detectMedRange and detectMaxRange uses 7.5, between detectMinRange
    /// and detectMedRange uses 5, below detectMinRange uses 4. With ranges 10, 6 and 3, a target 4
    /// away gets 5. A distance exactly on a boundary matches no band and throws nothing.
    /// </summary>
    private void shoot()
    {
        if (direction.magnitude < detectMaxRange && direction.magnitude > detectMedRange && gotHit == false && gotKilled == false)
        {
            rx.throwRock(throwForceMax);
        }

        if (direction.magnitude < detectMedRange && direction.magnitude > detectMinRange && gotHit == false && gotKilled == false)
        {
            rx.throwRock(throwForceMed);
        }

        if (direction.magnitude < detectMinRange && gotHit == false && gotKilled == false)
        {
            rx.throwRock(throwForceMin);
        }
    }

    private void OnCollisionEnter2D(Collision2D collisionInfo)
    {
        if(collisionInfo.gameObject.layer == 8 || collisionInfo.gameObject.layer == 13|| collisionInfo.gameObject.layer == 0 || collisionInfo.gameObject.layer == 22)
        {
                        
                // Contact with any of the listed layers reverses the facing and therefore the
                // walking direction.
                transform.eulerAngles += new Vector3(0, 180, 0);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(rayPoint.position, rayPoint.position - rayPoint.up * rayCastDist);

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(rayView.position, rayView.position + rayView.right * detectMaxRange);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectMaxRange);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectMedRange);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectMinRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, throwRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, noMoveRange);
    }
}
