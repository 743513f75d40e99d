using UnityEngine;

public class Wall : MonoBehaviour
{
    public int wallLife = 5;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so any wallLife of zero or below removes the wall.
        if(wallLife <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
