/*
 * Displays the climbing hint while a layer 6 collider is inside the trigger; once that collider
 * leaves, the panel is hidden and this trigger stops showing it.
 */
using UnityEngine;
using TMPro;

public class ClimbInstructions : MonoBehaviour
{
    [SerializeField] TMP_Text dialogText;
    [SerializeField] GameObject Panel;
    string text = "En la mina el minero podrá escalar las paredes que tengan escaleras. \nÉstas le ayudarán a alcanzar lugares altos. \nPara escalarlas, pegate a ellas y pulsa W.";
    bool pjIn;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 6 && pjIn == false)
        {
            Panel.SetActive(true);
            dialogText.text = text;

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            Panel.SetActive(false);
            dialogText.text = string.Empty;
            // Setting this keeps the hint from reopening on later entries.
            pjIn = true;

        }

    }
}
