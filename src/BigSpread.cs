/*
 * Pushes the bullet once along its local down direction when it starts. On any collision it sends
 * Damage to a Player or Ally it hit and then destroys itself.
 */
using UnityEngine;

public class BigSpread : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed = 1f;
    public float deathTime = 10f;
    public GameObject spread;
    public bool hasTrail;
    public GameObject trail;
    private bool isDead;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(-transform.up * speed);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        Destroy(gameObject);
    }
}
