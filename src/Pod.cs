/*
 * The Pod enemy has 30 health, flashes when hit and plays a death animation before destroying
 * itself. Unlike the other enemies it gives no score, weapon pickup, sound or camera shake.
 */
using System.Collections;
using UnityEngine;

public class Pod : Enemy
{
    public float score;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;

    public Pod() {
        health = 30;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        
    }
    
    public override void Damage(float damage) {
        health -= damage;
        // The isDead guard keeps further hits from starting Die again.
        if (health <= 0f && !isDead) {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else {
            StartCoroutine("Flash");
        }
    }
    
        IEnumerator Flash() {
        for (var i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die() {
        animator.SetBool("isDead", true);
        // The wait matches the 0.417 s delay the other enemies use before destruction.
        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
