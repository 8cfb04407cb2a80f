/*
 * Drives a falling decoration or hazard. On Start it gets one downward push and may be given a
 * random quarter-turn rotation, a random scale and a fade-out that destroys it. Each frame it can
 * sway sideways along a cosine of game time, and it destroys itself once it drops below
 * destroyHere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingObject : MonoBehaviour
{
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    public float speed;
    public float maxSpeed;
    public bool randomRotation;
    public bool destroyOnExit;
    public bool fadeOut;
    public bool cosineMovement;
    public bool randomizeScale;
    public float fadeRate = 0.25f;
    public float fadeTime = 0.15f;

    public float cosineSpeed = 0.001f;
    public float cosineRange = 6f;

    public float minScale = 0.1f;
    public float maxScale = 1f;

    public float destroyHere = -2.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        // When maxSpeed is not above speed, a fixed push is used instead of a random range. This
        // also covers a maxSpeed left at 0.
        if (maxSpeed > speed)
        {
            // The push is along the object's own down axis, so it follows the object's rotation at
            // that moment.
            rb.AddForce(-transform.up * Random.Range(speed, maxSpeed));
        } else
        {
            rb.AddForce(-transform.up * speed);
        }

        if (randomRotation)
        {
            // The integer range gives 1 to 4. Case 4 keeps the existing rotation, so each of the
            // four quarter turns has equal odds.
            switch (Random.Range(1, 5))
            {
                case 1:
                    transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                    break;
                case 2:
                    transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                    break;
                case 3:
                    transform.rotation = Quaternion.Euler(0f, 0f, 270f);
                    break;
                default:
                    break;
            }
        }

        if (fadeOut)
        {
            StartCoroutine("FadeOut");
        }

        if (randomizeScale)
        {
            float randomScale = Random.Range(minScale, maxScale);
            // Z scale is set to 0, which is fine for a flat 2D sprite.
            transform.localScale = new Vector3(randomScale, randomScale, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (destroyOnExit)
        {
            if (transform.position.y < destroyHere)
            {
                Destroy(gameObject);
            }
        }
        if (cosineMovement)
        {
            CosineMovement();
        }
    }

    void CosineMovement()
    {
        // The offset is applied per frame and is not scaled by frame time, so the sway speed
        // depends on frame rate. All instances share Time.time, so they sway in step.
        transform.Translate(new Vector3(cosineSpeed * (Mathf.Cos(cosineRange * (Time.time / 4))), 0, 0));
    }

    IEnumerator FadeOut()
    {
        // Alpha falls 1.0, 0.75, 0.5, 0.25, 0 at the default fadeRate of 0.25. That is five waits
        // of fadeTime, about 0.75 seconds, before the object is destroyed. RGB keeps the sprite's
        // existing colour.
        for (int i = 4; i >= 0; i--)
        {
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, fadeRate * i);
            yield return new WaitForSeconds(fadeTime);
        }
        Destroy(gameObject);
    }


}
