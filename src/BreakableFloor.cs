/*
 * Shows a description of this floor while a layer 6 collider is in the trigger, choosing one of
 * two texts by aux.foundRat on each entry; on exit it hides and clears the panel.
 */
using UnityEngine;
using TMPro;

public class BreakableFloor : MonoBehaviour
{
    [SerializeField] TMP_Text dialogText;
    [SerializeField] GameObject Panel;
    [SerializeField] PJ aux;
    string textWithRat = "Este piso parece más frágil y fino que los demás. \nQuizá con la modificación que me ofrece la Rata podría romperlo";
    string textWithoutRat = "Este piso parece más frágil y fino que los demás. \nAunque con mi pico actual no puedo romperlo. \nNecesito encontrar la forma de mejorarlo";
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            Panel.SetActive(true);
            // Read on every entry, so the text switches as soon as foundRat becomes true, without
            // resetting anything.
            if (aux.foundRat == true)
                dialogText.text = textWithRat;
            else
                dialogText.text = textWithoutRat;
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
