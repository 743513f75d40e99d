/*
 * Fire1 plays the parent's Attack animation when the PJ has ammo and the cooldown has passed.
 * pickaxeThrow then spawns the pickaxe, links it to the PJ, clears ammo and sets the pickaxe's
 * direction from the PJ's side.
 */
using UnityEngine;

public class PickaxeThrow : MonoBehaviour
{
    public GameObject pic;
    private Animator animator;

    [SerializeField]
    private float tiempoEntreDisparo; //como propiedad el tiempo entre disparo
    private float tiempoSiguienteDisparo;

    void Update()
    {

        if (Input.GetButtonDown("Fire1") && transform.parent.gameObject.GetComponent<PJ>().ammo == true && Time.time >= tiempoSiguienteDisparo)
        {
            animator = transform.parent.gameObject.GetComponent<Animator>(); 
            animator.SetTrigger("Attack");
            
            // The next throw is allowed tiempoEntreDisparo seconds later; with a value of 0.8, a
            // press at 10 s allows the next at 10.8 s.
            tiempoSiguienteDisparo = Time.time + tiempoEntreDisparo;
        }
    }

    public void pickaxeThrow(){
        PJ personaje = transform.parent.gameObject.GetComponent<PJ>();
        GameObject newPick = Instantiate(pic, transform.position, pic.transform.rotation);
        Pickaxe pickaxe = newPick.GetComponent<Pickaxe>();
        pickaxe.posChar = GetComponentInParent<PJ>();
        personaje.ammo = false;
        
        if (personaje.side)
        {
            pickaxe.direct = true;
        }
        else
        {
            pickaxe.direct = false;
        }

    }

}
