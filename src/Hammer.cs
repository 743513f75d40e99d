/*
 * Runs a K-key hammer attack with a cooldown shown on a UI fill image. A press picks the air or
 * floor animation from the PJ's isJumping flag and blocks further presses until the cooldown ends,
 * which takes hammeringTime plus one second. smash, which PJ.secondaryAttack calls, spawns the
 * hammer prefab at the air or floor point and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hammer : MonoBehaviour
{
    [SerializeField]
    private Transform AirHammer;
    [SerializeField]
    private Transform floorHammer;
    [SerializeField]
    private Image ShowCooldown;
    private Animator animator;
    private float hammeringTime = 2;
    private float cooldownTimer;
    private bool hammerOff;
    public bool active;
    public GameObject hammer;
    public PJ personaje;
    void Start()
    {
        animator = transform.parent.gameObject.GetComponent<Animator>();
        ShowCooldown.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {   
        if (Input.GetKeyDown(KeyCode.K)){
            
            if (hammerOff == false && active == true)
            {

            //if in air
            if (personaje.isJumping)
            {
                hammerOff = true;

                animator.SetBool("HammerAir", true);
            }
            else
            {
                //if on floor
                hammerOff = true;
                
                animator.SetTrigger("Hammer");
            }
            }
            
        }
        // The fill runs from 0 to 1 over hammeringTime+1 seconds; with hammeringTime 2, after 1.5
        // s it shows 0.5. The timer keeps counting while active is false, but the image is only
        // shown when active is true.
        if (hammerOff == true)
        {
            cooldownTimer += Time.deltaTime;           
            ShowCooldown.fillAmount = cooldownTimer/(hammeringTime+1);
            if (active == true)
            {
                ShowCooldown.gameObject.SetActive(true);
            }
           
            if (cooldownTimer > (hammeringTime+1))
            {
                cooldownTimer = 0;
                hammerOff = false;
                ShowCooldown.fillAmount = 0;
                ShowCooldown.gameObject.SetActive(false);
            }
            
        }

        // HammerAir is cleared once the player is grounded, so the air animation does not stay on
        // after landing.
        if (!personaje.isJumping)
        {
            animator.SetBool("HammerAir", false);
        }
        
    }   

    public void smash()
    {
        if (personaje.isJumping)
        {
            Instantiate(hammer, AirHammer.position, hammer.transform.rotation);
        }
        else {
            Instantiate(hammer, floorHammer.position, hammer.transform.rotation);
        }
        soundManager.Instance.playSound("mazazo");
    

    }


}
