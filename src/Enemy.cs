/*
 * Moves the object along its transform.right at vel units per second while gotHit is false,
 * setting the isWalking bool each frame, and destroys it once life drops to zero or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] float vel;
    public int life = 5;
    public bool gotHit;
    public Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Walks along its facing until a hit stops it.
        if (gotHit == false)
        {
            animator.SetBool("isWalking", true);
            transform.position += vel * Time.deltaTime * transform.right;
        }

        if (life <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
