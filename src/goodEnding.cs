/*
 * Loads the final scene through GameManager when a layer 6 collider enters.
 */
using UnityEngine;

public class goodEnding : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 6)
        {
            GameManager.Instance.Final();
        }
    }
}
