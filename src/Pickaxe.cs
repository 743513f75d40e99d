/*
 * Throws a pickaxe that spins and flies horizontally in world space, then homes back toward the PJ
 * that threw it. The flight turns back either after lifetime seconds or on the first hit against a
 * wall, ladder, ground, floor, enemy or Topo. After that, every frame moves it along the
 * normalized vector to a point half a unit above the player. Touching layer 6, or coming within
 * 0.7 of that point after a hit, destroys it and gives the player ammo again.
 */
using UnityEngine;

public class Pickaxe : MonoBehaviour
{
    public bool direct = true;
    public float speed;
    float lifetime = 0.5f;
    private float currentLifeTime = 0;
    /// <summary>
    /// True only during the outbound flight; once it is false, the pickaxe homes toward the player.
    /// </summary>
    bool unicoGiro = true;
    /// <summary>
    /// Set by any hit. It stops the timed turn and allows the proximity catch.
    /// </summary>
    bool choqueAntes = false;
    private Vector3 posPic;
    private Vector3 direccionChar;
    public PJ posChar;

    void Update()
    {
        currentLifeTime += Time.deltaTime;
        transform.Rotate(0,0,-700*Time.deltaTime);

        // With lifetime 0.5, the pickaxe turns back after half a second of flight unless a hit has
        // already turned it.
        if(currentLifeTime >= lifetime && unicoGiro && !choqueAntes)
        {
            direct = !direct;
            unicoGiro = false;
            currentLifeTime = 0;
        }        

        posPic = transform.position;
        direccionChar = posChar.transform.position - posPic + (new Vector3(0f,0.5f,0));

        if(direct)
        {
            // On the way back, direct no longer matters, because both branches home the same way.
            if(!unicoGiro){
                transform.position += speed*Time.deltaTime*(direccionChar.normalized);               
            }
            else{
                // Outbound flight uses world x, so direct alone decides the world direction.
                transform.Translate(speed*Time.deltaTime,0,0,Space.World);                
            }
        }
        else if(!direct)
        {
            if(!unicoGiro){
                transform.position += speed*Time.deltaTime*(direccionChar.normalized);               
            }
            else{
                transform.Translate(-speed*Time.deltaTime,0,0,Space.World);                
            }         
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        //8 --> Pared, 13 --> Escalera modo construcción, 0 --> default layer (suelo), 12 --> Piso
        if (other.gameObject.layer == 8 || other.gameObject.layer == 13 ||other.gameObject.layer == 0 || other.gameObject.layer == 12)
        {
            if (other.gameObject.layer == 8)
            {
                // A wall hit also lowers that wall's wallLife by one.
                other.gameObject.GetComponent<Wall>().wallLife--;
            }
            direct = !direct;
            choqueAntes = true;
            unicoGiro = false;
        }

        // Choque con el pj
        if (other.gameObject.layer == 6 && posChar && currentLifeTime > 0.05)
        {
            // The 0.05 s check stops the pickaxe from being caught the moment it spawns at the
            // player. The timer also restarts at the timed turn.
            Destroy(this.gameObject);
            posChar.ammo = true;
        }
        
        //choques 11 --> Layer de enemy
        if (other.gameObject.layer == 11)
        {
            Enemy enemy = other.gameObject.GetComponent<Enemy>();
            // An enemy hit turns the pickaxe back toward the player, as a wall hit does.
            enemy.life = enemy.life - 2;
            direct = !direct;
            choqueAntes = true;
            unicoGiro = false;

            // The enemy also stops its walk animation and is flagged with gotHit.
            enemy.animator.SetTrigger("isDamaged");
            enemy.animator.SetBool("isWalking", false);
            
            enemy.gotHit = true;
        }

        if (other.gameObject.layer == 22)
        {
            Topo topo = other.gameObject.GetComponent<Topo>();
            if (!topo.inGround)
            {
                topo.life -= 2;
            }
            direct = !direct;
            choqueAntes = true;
            unicoGiro = false;
        }

        //si el pickaxe esta a una cierta distancia del personaje y ya choco
        if ( choqueAntes && direccionChar.magnitude < 0.7)
        {
            // direccionChar comes from the last Update and is measured to a point half a unit
            // above the player.
            Destroy(this.gameObject);
            posChar.ammo = true;
        }
    }
}
