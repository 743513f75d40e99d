using UnityEngine;

public class Rock : MonoBehaviour
{
    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent <Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    { 
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only layers 12, 13 or 0 remove the rock; other trigger contacts pass through.
        if(other.gameObject.layer == 12 || other.gameObject.layer == 13|| other.gameObject.layer == 0)
            Destroy(this.gameObject);
    }
}
