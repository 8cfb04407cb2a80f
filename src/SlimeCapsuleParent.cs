/*
 * The SlimeCapsuleParent receives one push to the left at start and bobs vertically every frame.
 * The first hit releases a SlimeBall and steam and bursts its child segments apart. Its box
 * collider is then disabled. The segments later destroy this object.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SlimeCapsuleParent : Enemy {
    public GameObject slimeBall;
    public GameObject steam;

    public float force = 5.0f;

    private bool isHit;
    private Rigidbody2D rb;
    private BoxCollider2D box;

    private float sineSpeed = 0.0005f;
    private float sineRange = 15f;

    public SlimeCapsuleParent() {
        
    }

    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        rb.AddForce(-transform.right * force);
    }

    private void Update() {
        SineFloat();
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4.0f)), 0f));
    }

    public override void Damage(float damage) {
        // isHit limits the burst to the first hit, and the box collider is also turned off so no
        // further hits register.
        if (!isHit) {
            // The SlimeBall spawns 0.025 units below the capsule's centre.
            Instantiate(slimeBall, transform.position - new Vector3(0f, 0.025f, 0f),
                Quaternion.identity);
            Instantiate(steam, transform.position, Quaternion.identity);
            var segments = GetComponentsInChildren<SlimeCapsuleSegment>();
            foreach (var segment in segments) {
                segment.AddForce();
            }

            isHit = true;
            box.enabled = false;
        }
    }
}
