/*
 * Each coin raises GameManager's cantCoins by one when it starts, then lowers it and destroys
 * itself when a layer-6 collider enters its trigger.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    void Start()
    {
        GameManager.Instance.cantCoins++;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.gameObject.layer == 6)
        {
            GameManager.Instance.cantCoins--;
            Destroy(gameObject);
        }
    }

}
