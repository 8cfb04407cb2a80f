/*
 * Small decorative sun that gets a single downward push of random strength and a random rotation
 * and scale. It then turns slowly on every physics step.
 */
using UnityEngine;

public class TinySun : MonoBehaviour
{
    Rigidbody2D rb;
    public float force = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The push strength is picked between 0.8 and force. With the default of 1, it falls
        // between 0.8 and 1.
        rb.AddForce(-transform.up * Random.Range(0.8f, force));
        rb.rotation = Random.Range(0.0f, 360.0f);
        float randomScale = Random.Range(0.5f, 1.0f);
        transform.localScale = new Vector3(randomScale, randomScale, 0);
    }

    private void FixedUpdate()
    {
        Spin();
    }

    void Spin()
    {
        // Turns 1 degree per second, since deltaTime here is the fixed physics step.
        rb.MoveRotation(rb.rotation + 1.0f * Time.deltaTime);
    }
}
