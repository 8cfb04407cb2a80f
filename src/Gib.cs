/*
 * Debris that on start picks a random sprite, applies its colour, optionally snaps to a random
 * quarter-turn, gets one upward push with a random sideways part and destroys itself three seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class Gib : MonoBehaviour
{
    public float force = 3f;
    public Color color = Color.white;

    public float minForce;
    public float maxForce;
    public GameObject trail;

    public bool randomRotation;
    public bool randomForce;

    public Sprite[] sprites;

    Rigidbody2D rb;
    SpriteRenderer sr;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();

        sr.sprite = sprites[Random.Range(0, sprites.Length)];

        sr.color = color;

        if (randomRotation)
        {
            // Values 1 to 4 come up with equal odds; 4 matches no case and keeps the rotation
            // given at spawn.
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
            }
        }

        if (randomForce)
        {
            // x from -1 to 1 with y at 1 aims the push up to 45 degrees either side of straight
            // up, scaled by a value between minForce and maxForce.
            rb.AddForce(new Vector3(Random.Range(-1f, 1f), 1f, 0f) * Random.Range(minForce, maxForce));
        } 
        else
        {
            rb.AddForce(new Vector3(Random.Range(-1f, 1f), 1f, 0f) * force);
        }

        
        StartCoroutine("Death");
    }

    public void SetColor(Color color)
    {
        sr.color = color;
    }

    public void SetForce(float force)
    {
        // The push is applied once in Start, so a new force matters only if set before Start runs.
        this.force = force;
    }

    IEnumerator Death()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
