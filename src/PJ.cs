/*
 * Drives the player character. FixedUpdate sets horizontal velocity from the Horizontal axis, and
 * Update handles jumping, facing, ladder climbing, the timed dialog panel and animator flags.
 * Collisions and triggers are sorted by layer: they set climb and isJumping, apply enemy damage
 * with a one-second grace period, add coins to GameManager, activate the Hammer at the layer-19
 * trigger and call GameManager.Final on layer 23. Static UnityEvents carry the starting life, each
 * hit and Escape presses to listeners. The child Hammer and PickaxeThrow are found at Start and
 * used through throwP and secondaryAttack.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;


public class PJ : MonoBehaviour
{
    public bool ammo = true;
    public bool side = true;
    public TMP_Text dialogText;
    public GameObject Panel;
    //velocity of movement
    public float speed, climbingSpeed, jumpForce;
    public int lifetime;
    public bool climb, foundRat;
    public float hor;
    public bool isJumping;
    /// <summary>
    /// Seconds since the last takeDamage. Enemy contact only hurts once this exceeds 1, but
    /// layer-21 triggers ignore it.
    /// </summary>
    private float timeSinceHit;
    private bool chat;
    /// <summary>
    /// Counts only while chat is true, and the panel closes once it passes 10 seconds.
    /// </summary>
    private float chatTimer;

    private string withCoinsRat = "Tengo las monedas que me dijo la rata, debería ir a ver que puede hacerle a mi pico";
    private string withCoins = "Tengo muchas monedas, me pregunto si hay algún lugar por aqui donde me sean útiles";
    

    /// <summary>
    /// Static, so listeners can subscribe without a reference to the player, and every PJ instance
    /// shares these events.
    /// </summary>
    public static UnityEvent OnHit = new UnityEvent ();
    public static UnityEvent <int> OnInitPlayer = new UnityEvent<int> ();
    public static UnityEvent OnCollection = new UnityEvent ();
    public static UnityEvent OnEscape = new UnityEvent ();
    private Rigidbody2D rb;
   
    private Animator animator;
    private PickaxeThrow px;
    private Hammer hm;



    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        px = GetComponentInChildren<PickaxeThrow>();
        hm = GetComponentInChildren<Hammer>();
        OnInitPlayer.Invoke (lifetime);
    }
    void FixedUpdate() 
    {
        hor = Input.GetAxis("Horizontal");

        // Uses the absolute axis value along transform.right because Girar turns the body 180
        // degrees. For example, hor -0.5 with speed 4 gives 2 units per second along the flipped
        // right, which points left. The current vertical velocity is kept so gravity and jumps are
        // not overwritten.
        rb.velocity = transform.right * Mathf.Abs(hor) * speed + transform.up * rb.velocity.y;
    }
            

    void Update()
    {
       
        timeSinceHit += Time.deltaTime;

        if (chat) 
        {
            chatTimer += Time.deltaTime;
        }

        if (chat && chatTimer > 10)
        {
            Panel.SetActive(false);
            dialogText.text = string.Empty;
            chat = false;
            chatTimer = 0;
        }

        // Movement input is ignored once lifetime reaches zero, but the withPick flag below still
        // updates.
        if (lifetime > 0)
        {
            // isJumping is cleared only by landing on layer 12, 0 or 20, which prevents a second
            // jump in the air. Jumping is also blocked while climb is true.
            if(Input.GetButtonDown("Jump") && !isJumping && !climb)
            {
                rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
                isJumping = true;
                soundManager.Instance.playSound("jump");
                animator.SetBool("isJumping", true);
            }


            if (Input.GetKey("escape"))
            {
                OnEscape.Invoke();
            }

            if (hor != 0)
            {
                animator.SetBool("isRunning", true);
            }
            else
            {
                animator.SetBool("isRunning", false);
            }



            // Turns only when the input direction and side disagree, so holding one direction
            // turns the body once.
            if (hor > 0 && !side)
            {
                Girar();
            }
            else if (hor < 0 && side)
            {
                Girar();
            }

            // MOVIMIENTO DE LA ESCALERA, ANULAR GRAVEDAD
            if (Input.GetKey("w") && climb)
            {
                transform.Translate(0, climbingSpeed * Time.deltaTime, 0);
                rb.gravityScale = 0f;
                animator.SetBool("isClimbing", true);
            }
            else if (climb)
            {
                // On a ladder without w held, vertical velocity is zeroed and normal gravity is
                // restored.
                rb.velocity = new Vector2(rb.velocity.x, 0);
                rb.gravityScale = 1;
            }
        }

        if (ammo)
        {
            animator.SetBool("withPick", true);
        }
        else
        {
            animator.SetBool("withPick", false);
        }

    }

    void OnCollisionEnter2D (Collision2D collisionInfo)
    {
        
        if(collisionInfo.gameObject.layer == 13)
        {
            climb = true;
        }

        // VERIFICAR PISO PARA CORTAR LA ANIMACIÓN DE CAIDA
        if (collisionInfo.gameObject.layer == 12 || collisionInfo.gameObject.layer == 0 || collisionInfo.gameObject.layer == 20)
        {
              isJumping = false;

              // TERMINAR ANIMACIÓN CAÍDA
              animator.SetBool("isJumping", false);
        }

        // COLISIONES ENEMIGO

        if (collisionInfo.gameObject.layer == 11)
        {
            // The enemy must still be alive, and more than a second must have passed since the
            // last hit, so repeated contacts within that second cost no life.
            if(collisionInfo.gameObject.GetComponent<Enemy>().life > 0 && timeSinceHit > 1 && lifetime > 0 )
            {
                takeDamage();
            }
        } 
    }

    void OnCollisionExit2D(Collision2D collisionInfo)
    {
        if (collisionInfo.gameObject.layer == 13)
        {
            climb = false;
            rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.gravityScale = 1;

            animator.SetBool("isClimbing", false);
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 19)
        {
            foundRat = true;

            // The hammer costs 20 coins, and the !hm.active check prevents paying twice. With 27
            // coins the hammer activates and 7 remain.
            if (GameManager.Instance.coinsCollected >= 20 && !hm.active)
            {
                hm.active = true;
                GameManager.Instance.coinsCollected -= 20;
                UImanager.Instance.modificarMonedas();
            }
        }
        // COLISIONES MONEDAS
        if (other.gameObject.layer == 15)
        {
            GameManager.Instance.coinsCollected++;
            soundManager.Instance.playSound("getCoin");
            // A dialog opens at every multiple of 20 coins, for example at 20 and 40. Its text
            // depends on whether the layer-19 trigger was touched earlier.
            if (GameManager.Instance.coinsCollected % 20 == 0)
            {
                chat = true;
                if (foundRat)
                {
                    dialogText.text = withCoinsRat;
                }
                else
                {
                    dialogText.text = withCoins;
                }
                Panel.SetActive(true);
            }
            UImanager.Instance.modificarMonedas();
        }
        

        if (other.gameObject.layer == 21) {
            // Layer-21 triggers hurt the player without the grace-period check and are destroyed
            // on contact.
            takeDamage();
            Destroy(other.gameObject);
        }

        if (other.gameObject.layer == 23)
        {
            GameManager.Instance.Final();
        }
    }

    public void throwP(){

        px.pickaxeThrow();

    }

    public void secondaryAttack()
    {
        hm.smash();
    }

    public void takeDamage()
    {
        lifetime--;

        animator.SetTrigger("takingDamage");

        soundManager.Instance.playSound("takeDamage");

        OnHit.Invoke();

        timeSinceHit = 0;
    }

    public void isDying()
    {
        // Only starts the death sound and animation when life is gone; a call with life left does
        // nothing.
        if (lifetime <= 0)
        {
            soundManager.Instance.playSound("death");
            animator.SetBool("isDead", true);
        }
    }

    public void isDead()
    {
        // The player object is destroyed first, then GameManager is asked for the death scene.
        Destroy(gameObject);
        GameManager.Instance.DeathScene();
    }

    private void Girar()
    {
        side = !side;
        // Rotating 180 degrees about y reverses transform.right, which FixedUpdate relies on for
        // the movement direction.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180f, 0);
    }
}
