/*
 * A scythe that spins up, picks a target at the player, is launched with a physics push, and then
 * removes itself once its particles fade. StartRotating starts the whole sequence, while Update
 * turns the object every frame by the current rotateSpeed. Touching a Player or Ally sends it
 * Damage, and the scythe ignores damage to itself.
 */
using System.Collections;
using UnityEngine;

public class FelsScythe : Enemy
{
    public float score = 0;
    public float rotateSpeed = 0;
    public float force = 0;
    public GameObject scytheSparkle;

    public float rotateSpeedMax = 125;

    public AudioSource spin;
    public AudioSource fire;

    private Rigidbody2D rigidbody2D;


    public FelsScythe() {
        isDead = false;
        health = 0;
    }

    private void Start() {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public void StartRotating() {
        StartCoroutine(IncreaseRotateSpeed());
    }

    /// <summary>
    /// Speed rises by 50 every 0.1 seconds while below the max. From 0 with a max of 125, it goes
    /// 50, 100, 150, taking about 0.3 seconds and ending above the max.
    /// </summary>
    private IEnumerator IncreaseRotateSpeed() {
        while (rotateSpeed < rotateSpeedMax) {
            rotateSpeed += 50;
            yield return new WaitForSeconds(0.1f);
        }

        spin.Play();
        Instantiate(scytheSparkle, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        
        // The target is sampled here, then the launch comes 0.25 seconds later, aimed at this
        // stored position.
        Vector3 playerPosition = FindObjectOfType<Player>().transform.position;
        yield return new WaitForSeconds(0.25f);
       
        spin.Stop();
        fire.Play();
        // The offset is not normalized, so the push grows with distance. A player 4 units away
        // gives twice the force of one 2 units away.
        rigidbody2D.AddForce((playerPosition - transform.position) * force);

        yield return new WaitForSeconds(1f);

        ParticleSystem particles = GetComponent<ParticleSystem>();
        particles.Stop();

        // Checks every 0.2 seconds and destroys the scythe only after its live particles have
        // faded.
        while (particles.particleCount > 0) {
            yield return new WaitForSeconds(0.2f);
        }

        Destroy(gameObject);
    }


    public override void Damage(float damage) {
    }


    private IEnumerator Flash() {
        yield return new WaitForSeconds(.1f);

    }


    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage("Damage");
        }
    }


    private void Update()
    {
       // Turns rotateSpeed degrees per second about z, in the negative direction.
       transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
    }
}
