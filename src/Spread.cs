/*
 * Launches a bullet straight along its local down or, when sineWave is set, toward the point given
 * by Init while weaving sideways each unpaused frame. It can trail tinted AfterSpread copies and
 * damages a Player or Ally on collision. When destroyParent is set, it removes that object instead
 * of itself, both on collision and after its timed death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spread : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed = 1f;
    public float deathTime = 10f;
    public GameObject destroyParent;
    private Vector3 randomPosition;
    public bool sineWave;
    public bool useAfterSpread;
    public GameObject afterSpread;
    public Color afterSpreadColor;
    private bool isDead;
    Animator animator;
    private PauseManager pauseManager;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        // Init must run before Start, right after Instantiate; otherwise randomPosition is still
        // zero and the bullet heads for the world origin.
        if (sineWave)
            rb.AddForce((randomPosition - transform.position).normalized * speed);
        else
            rb.AddForce(-transform.up * speed);
        if (afterSpread && useAfterSpread)
            StartCoroutine("SpawnAfterSpread");
        StartCoroutine("Die");
    }

    private bool GameIsPaused()
    {
        // The PauseManager found on the first call is reused afterwards.
        if (pauseManager == null)
            pauseManager = GameObject.FindObjectOfType<PauseManager>();
        return pauseManager.isPaused;
    }

    private void Update()
    {
        if (sineWave && !GameIsPaused())
        {
            // The sideways step is .006·sin(5y), read from the current height, so the weave
            // follows the distance travelled; at y ≈ 0.314 the step is the full .006.
            transform.Translate(.006f * Mathf.Sin(5 * transform.position.y), 0, 0);
        }
    }

    public void Init(Vector3 x)
    {
        randomPosition = x;
    }

    private IEnumerator SpawnAfterSpread()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(.05f);
            GameObject afterSpreadObj = Instantiate(afterSpread, transform.position - new Vector3(Random.Range(-.01f, .01f), Random.Range(-.01f, .01f), 0), Quaternion.identity);
            afterSpreadObj.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        isDead = true;
        // isDead is set before Destroy so the after-spread loop stops.
        Destroy(destroyParent != null ? destroyParent : gameObject);
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);
        isDead = true;
        GetComponentInChildren<ParticleSystem>().Stop();
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(2);
        if (destroyParent != null)
            Destroy(destroyParent);
        else
            Destroy(gameObject);
    }
}
