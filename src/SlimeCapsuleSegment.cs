/*
 * A SlimeCapsuleSegment is one piece of a capsule. When the parent is hit, AddForce flashes it and
 * turns on physics. It is pushed up or down according to its up flag. After three seconds it fades
 * and destroys the whole parent.
 */
using System.Collections;
using UnityEngine;

public class SlimeCapsuleSegment : MonoBehaviour {
    public float force = 1.0f;
    public bool up;

    private float fadeRate = 0.25f;
    private Rigidbody2D rb;
    private SpriteRenderer sr;

    // Start is called before the first frame update
    void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    public void AddForce() {
        StartCoroutine("Flash");
        // Turning off kinematic lets the Rigidbody2D respond to the force applied next.
        rb.isKinematic = false;
        if (up) {
            rb.AddForce(transform.up * force);
        }
        else {
            rb.AddForce(-transform.up * force);
        }
        
        StartCoroutine("FadeOut");
    }
    
        IEnumerator Flash() {
        for (var i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator FadeOut() {
        yield return new WaitForSeconds(3.0f);
        for (var i = 4; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, fadeRate * i);
            yield return new WaitForSeconds(0.15f);
        }
        // Destroying the parent also removes every segment under it, so the first segment to
        // finish ends the whole capsule.
        Destroy(GetComponentInParent<SlimeCapsuleParent>().gameObject);
    }
}
