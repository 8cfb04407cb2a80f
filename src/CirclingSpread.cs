/*
 * Moves a bullet on a circle around a center point that a caller keeps current through
 * UpdateTarget; SetDistance sets the radius and SetOriginAngle the start angle. While alive it
 * drops tinted AfterSpread copies every 0.05 s. After 10 s it hides itself and is destroyed 2 s
 * later, and any collision ends it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CirclingSpread : MonoBehaviour
{
    public float rotateSpeed = .5f;
    private float distance = .1f;
    public Vector3 center;
    public GameObject afterSpread;
    public bool useAfterSpread = true;
    public Color afterSpreadColor;
    private float angle;
    private bool isDead;

    private void Start()
    {
        if (useAfterSpread && afterSpread)
            StartCoroutine("SpawnAfterSpread");
        StartCoroutine("Die");
    }

    private void Update()
    {
        Spin();
    }

    public void UpdateTarget(Vector3 newTarget)
    {
        center = newTarget;
    }

    public void SetOriginAngle(float x)
    {
        angle = x;
    }

    public void SetDistance(float x)
    {
        distance = x;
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
        Destroy(gameObject);
    }

    private void Spin()
    {
        // angle is in radians, so at the default .5 a full orbit takes about 12.6 s.
        angle += rotateSpeed * Time.deltaTime;

        // Sin drives x and Cos drives y, so angle 0 sits straight above center; with distance .1
        // and angle π/2 the offset is (0.1, 0, 0).
        Vector3 offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * distance;
        transform.position = center + offset;
    }

    private IEnumerator Die()
    {
        // Particles are stopped and the collider and sprite hidden first, and the 2 s wait lets
        // the trail fade before removal; each null check skips a component that is absent.
        yield return new WaitForSeconds(10f);
        isDead = true;
        ParticleSystem particleSystem = GetComponentInChildren<ParticleSystem>();
        if(particleSystem != null)
        {
            particleSystem.Stop();
        }
        CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
        if(circleCollider2D != null)
        {
            circleCollider2D.enabled = false;
        }
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if(spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
