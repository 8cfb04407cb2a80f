/*
 * A pickup that, on player contact, passes reduceNextFire to the player's SetNextFire and destroys
 * itself. With isObject set, it bobs like the other pickups.
 */
using UnityEngine;

public class FireRate : MonoBehaviour
{
    /// <summary>
    /// Public, so a value set in the inspector replaces the 0.02 default.
    /// </summary>
    public float reduceNextFire = 0.02f;
    private float speed = 0.001f;
    private float range = 6f;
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
            // Once nextFire is no longer above nextFireMin, the call is skipped, but the pickup is
            // still consumed.
            if (player.nextFire > player.nextFireMin)
            {
                player.SetNextFire(reduceNextFire);
            }
        }
    }
}
