using UnityEngine;

public class Lightspeed : MonoBehaviour
{
    public Sprite[] sprites;
    public float resetPoint = -4.5f;
    public float respawnPoint = 4.8f;
    public float speed = 25.0f;

    private Rigidbody2D rb;
    private SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        rb.AddForce(-transform.up * speed);
    }

    // Update is called once per frame
    void Update()
    {
        // Wraps back above the screen at a random x within ±1.5 with a new sprite. Velocity is
        // untouched, so it keeps falling.
        if (transform.position.y <= resetPoint)
        {
            transform.position = new Vector3(Random.Range(1.5f, -1.5f), respawnPoint, 0);
            sr.sprite = sprites[Random.Range(0, sprites.Length)];
        }
    }

}
