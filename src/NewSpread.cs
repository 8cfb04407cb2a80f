/*
 * Fires a bullet once toward the object named Player and trails tinted AfterSpread copies every
 * 0.05 s. It damages a Player or Ally it collides with and destroys itself on any collision. After
 * deathTime it stops its particles, hides itself and is destroyed 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewSpread : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed = 1f;
    public float deathTime = 10f;
    Transform player;
    public GameObject afterSpread;
    public bool useAfterSpread = true;
    public Color afterSpreadColor;
    private bool isDead;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Without a Player object, no force is added at start.
        GameObject tmpPlayer = GameObject.Find("Player");
        if (tmpPlayer && tmpPlayer.transform)
            player = tmpPlayer.transform;

        if (player)
        {
            rb.AddForce((player.position - transform.position).normalized * speed);
        }
        if (useAfterSpread && afterSpread)
            StartCoroutine("SpawnAfterSpread");
        StartCoroutine("Die");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        Destroy(gameObject);
    }

    private IEnumerator SpawnAfterSpread()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(.05f);
            // Each copy lands up to 0.01 away from the bullet on x and y.
            GameObject afterSpreadObj = Instantiate(afterSpread, transform.position - new Vector3(Random.Range(-.01f, .01f), Random.Range(-.01f, .01f), 0), Quaternion.identity);
            afterSpreadObj.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        isDead = true;
        // Requires a ParticleSystem on itself or a child, a CircleCollider2D and a SpriteRenderer;
        // the 2 s wait lets emitted particles fade.
        GetComponentInChildren<ParticleSystem>().Stop();
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
