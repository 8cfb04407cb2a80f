/*
 * A pickup that, on player contact, sets the player's bullet count to 2 when it is below 2 and
 * then destroys itself. With isObject set, it also bobs up and down.
 */
using UnityEngine;

public class DoubleShot : MonoBehaviour
{
    private float speed = 0.001f;
    private float range = 6f;
    private int newBulletCount = 2;
    public bool isObject;
    private CircleCollider2D circle;

    // Use this for initialization
    void Start()
    {
        if (isObject)
        {
            circle = GetComponent<CircleCollider2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isObject)
        {
            SineFloat();
        }
    }

    void SineFloat()
    {
        // Moves by 0.001 × sin(1.5 t) units each frame, so the bob changes direction about every
        // 2.1 seconds.
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4.0f)), 0f));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player player = collision.GetComponent<Player>();
            UpgradePlayer(player);
            Destroy(gameObject);
        }
    }

    public void UpgradePlayer(Player player)
    {
        if (player)
        {
            // Only counts below 2 are raised. A higher count is kept, though the pickup is still
            // destroyed.
            if (player.GetBulletCount() < 2)
            {
                player.SetBulletCount(newBulletCount);
            }
        }
    }
}
