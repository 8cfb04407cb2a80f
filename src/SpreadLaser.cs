/*
 * Runs three timers that Start launches together. After timeBeforeRotating it turns on
 * rotateConstantly, after timeBeforeFiring it sets the rotation speed to 10 and starts
 * enemyLaser's pre-fire, and after deathTime it shuts down. Anything tagged Player or Ally that
 * enters its trigger receives Damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpreadLaser : MonoBehaviour
{
    public EnemyLaser enemyLaser;
    public RotateConstantly rotateConstantly;

    private SpriteRenderer spriteRenderer;
    private CircleCollider2D circle;
    public ParticleSystem particles;

    public float timeBeforeRotating = 2f;
    public float timeBeforeFiring = 2f;
    public float deathTime = 10f;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();

        StartCoroutine(StartRotating());
        StartCoroutine(FireEnemyLaser());
        StartCoroutine(Death());
    }

    private IEnumerator StartRotating()
    {
        yield return new WaitForSeconds(timeBeforeRotating);
        rotateConstantly.isRotating = true;
    }

    private IEnumerator FireEnemyLaser()
    {
        yield return new WaitForSeconds(timeBeforeFiring);

        rotateConstantly.rotateSpeed = 10;
        enemyLaser.StartPreFire();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Ally")
        {
            other.gameObject.SendMessage("Damage");
        }
    }

    /// <summary>
    /// Stops the beam and collider first and waits .5 s, then hides the sprite and checks every .1
    /// s until no particles remain, so the object is destroyed only after its particle effect has
    /// fully faded.
    /// </summary>
    private IEnumerator Death()
    {
        yield return new WaitForSeconds(deathTime);
        enemyLaser.StopFiring();
        circle.enabled = false;
        yield return new WaitForSeconds(.5f);
        particles.Stop();
        spriteRenderer.enabled = false;

        while (particles.particleCount > 0)
        {
            yield return new WaitForSeconds(.1f);
        }

        Destroy(gameObject);
    }
}
