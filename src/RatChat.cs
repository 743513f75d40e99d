using UnityEngine;
using TMPro;

public class RatChat : MonoBehaviour
{

    [SerializeField] TMP_Text dialogText;
    [SerializeField] GameObject Panel;

    string textFirstContact = "Que tal minero? Mi nombre es Splinter, recorro estas minas en busca de pepitas de materiales y minerales. \nVeo que tenés un buen pico, pero podría ser mejor. \nSi me conseguis 20 pepitas de oro podría mejorarlo";
    string textSecondContact = "Todavia no pudiste encontrar las pepitas? Seguí buscando, recordá que puedo modificarte el pico";
    string textThirdContact = "Perfecto! Agregué una maza en la parte posterior de tu pico, \nahora vas a poder realizar ataques más fuertes. \nApreta la tecla K para realizar los ataques fuertes";

    /// <summary>
    /// Set on the first visit with fewer than 20 coins and never reset.
    /// </summary>
    bool firstContact;
    /// <summary>
    /// Set once the upgrade text was given.
    /// </summary>
    bool thirdContact;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            Panel.SetActive(true);

            // 20 coins is the threshold. The first visit below it gives the intro, later visits
            // below it give the reminder, and 20 or more gives the upgrade text. The miner may pay
            // before this runs, so a hammer unlocked before its text was given counts as paid.
            bool paid = other.GetComponentInChildren<Hammer>().active && !thirdContact;
            if (GameManager.Instance.coinsCollected < 20 && !paid && firstContact == false)
            {
                dialogText.text = textFirstContact;
                firstContact = true;
            }
            else if (GameManager.Instance.coinsCollected < 20 && !paid && firstContact == true)
            {
                dialogText.text = textSecondContact;
            }
            else if (GameManager.Instance.coinsCollected >= 20 || paid)
            {
                dialogText.text = textThirdContact;
                thirdContact = true;
            }

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            Panel.SetActive(false);
            dialogText.text = string.Empty;
        }

    }
}
