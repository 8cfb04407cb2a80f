/*
 * One breakable piece of the hive boss. Its collider stays off until TheHive enables it, and after
 * that hits reduce its own health with a flash. When it dies, it deals its starting health to
 * TheHive, fires a death shot, bursts twice and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiveSegment : Enemy {
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    ParticleSystem particleSystem;
    /// <summary>
    /// Captured in Start, so the amount passed to TheHive is the starting value, which is 30 unless
    /// it is changed before Start.
    /// </summary>
    float originalHealth = 0;

    public TheHive theHive;
    public UbhShotCtrl deathShot;
    public Transform shotTarget;

    public HiveSegment() {
        this.health = 30;
        this.isDead = false;
    }

    void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        circle.enabled = false;
        originalHealth = health;
    }

    public void EnableCollider() {
        circle.enabled = true;
    }

    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && !isDead) {
            isDead = true;
            StartCoroutine(Death());
        }
        else {
            // The killing hit does not flash.
            StartCoroutine(Flash());
        }
    }

    IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }

    IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, .1f * i);
            yield return new WaitForSeconds(.1f);
        }
    }

    IEnumerator Death() {
        circle.enabled = false;

        // Each destroyed segment costs the hive its full starting health, for example 30 damage.
        theHive.Damage(originalHealth);
        ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(shotTarget.position, 10, .2f, sr.material.GetColor("_FlashColor"));
        explosionManager.SpawnExplosion(shotTarget.position, 10, .3f, sr.material.GetColor("_FlashColor"));
        deathShot.StartShotRoutine();

        // Fades over about 1.1 s (11 steps of 0.1 s) before hiding the sprite.
        yield return StartCoroutine(FadeOut());
        sr.enabled = false;
    }
}
