/*
 * A boss enemy that waits four seconds with its collider off, then repeatedly flies in a straight
 * line to a random point and attacks there. Each pass through MoveToPoint picks a point on the
 * opposite side from the last one and runs the three-shot Attack. When regularAttacks reaches 4,
 * the pass instead centers horizontally and runs SpinAttack. Every hit is also passed on to
 * theHive. Death stops all shot controllers, fades the sprite and wings, and destroys the object
 * once its particles are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheQueen : Enemy {
    private SpriteRenderer sr;

    private CircleCollider2D circle;

    private Animator animator;

    private ParticleSystem particleSystem;

    private GameObject camera;

    private ScreenShake screenShake;

    /// <summary>
    /// Counts passes since the last spin. From 0 it goes 1, 2, 3, 4, so four normal attacks come
    /// before the first spin. After that it resets to 0 and is incremented to 1, so later spins
    /// come after three normal attacks.
    /// </summary>
    private int regularAttacks;

    public SpriteRenderer wings;

    public UbhShotCtrl stingerShot;

    public UbhShotCtrl sideShot;

    public UbhShotCtrl upwardShot;

    public UbhShotCtrl spinShot;

    public bool isAttacking;

    public AudioSource waspSting;

    public AudioSource spinShotSound;

    public TheHive theHive;

    public float score;

    /// <summary>
    /// Sign of the next destination's x. Starting at -1 puts the first stop on the left, and it
    /// flips after every pass.
    /// </summary>
    private int side = -1;

    public List<List<Vector2>> movementPaths = new();

    public float movementSpeed = 2f;

    public int direction = 1;

    public TheQueen() {
        health = 240f;
        isDead = false;
    }

    private IEnumerator Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        // Kept off during the four-second wait so the queen cannot be hit before it starts moving.
        circle.enabled = false;
        InitializeMovementPaths();
        yield return new WaitForSeconds(4);
        StartCoroutine(MoveToPoint());
        circle.enabled = true;
    }

    /// <summary>
    /// Builds four three-point paths whose x values are scaled by direction, so direction -1
    /// mirrors them; direction is read only here.
    /// </summary>
    private void InitializeMovementPaths() {
        movementPaths.Add(
            GetInitializedListOfVector2s(
                new Vector2(direction * 0, 1),
                new Vector2(direction * 2, 1),
                new Vector2(direction * 2, 0)
            )
        );
        movementPaths.Add(
            GetInitializedListOfVector2s(
                new Vector2(direction * 2, -0.5f),
                new Vector2(direction * 1, -0.25f),
                new Vector2(direction * 0.5f, 0.5f)
            )
        );
        movementPaths.Add(
            GetInitializedListOfVector2s(
                new Vector2(direction * 0, 1),
                new Vector2(direction * -2, 1),
                new Vector2(direction * -2, 0)
            )
        );
        movementPaths.Add(
            GetInitializedListOfVector2s(
                new Vector2(direction * -2, -0.5f),
                new Vector2(direction * -1, -0.25f),
                new Vector2(direction * -0.5f, 0.5f)
            )
        );
    }

    private List<Vector2> GetInitializedListOfVector2s(Vector2 a, Vector2 b,
        Vector2 c) {
        List<Vector2> points = new();
        points.Add(a);
        points.Add(b);
        points.Add(c);
        return points;
    }

    /// <summary>
    /// Moves to one destination, attacks there, then starts itself again, so a single chain runs
    /// until isDead breaks it. Example: with side -1, x falls in [-1.8, -0.5] and y in [0, 0.75];
    /// when regularAttacks is 4, x becomes 0.
    /// </summary>
    private IEnumerator MoveToPoint() {
        Vector3 destination = new(
            Random.Range(0.5f, 1.8f) * side,
            Random.Range(0f, 0.75f),
            0
        );
        if (regularAttacks == 4) {
            destination = new Vector3(0, destination.y, 0);
        }
        // t grows by 0.005 per unpaused frame rather than by elapsed time. The loop ends only on
        // arrival within 0.05 units or on death.
        for (
            float t = 0;
            BezierCurveManager.GetAbsoluteDistanceBetweenPoints(
                transform.position,
                destination) > .05f && !isDead;
            t += 0.005f
        ) {
            while (GameIsPaused()) {
                yield return null;
            }
            if (!isDead) {
                transform.position
                    = BezierCurveManager.HandleStraightLineMove(
                        transform.position,
                        destination,
                        t);
            }
            yield return null;
        }
        if (regularAttacks == 4) {
            if (!isDead) {
                yield return new WaitForSeconds(2);
            }
            if (!isDead) {
                yield return StartCoroutine(SpinAttack());
            }
            regularAttacks = 0;
        } else if (!isDead) {
            yield return StartCoroutine(Attack());
        }
        regularAttacks++;
        side = side * -1;
        if (!isDead) {
            StartCoroutine(MoveToPoint());
        }
    }

    /// <summary>
    /// Every step rechecks isDead because death can come during any yield. The final wait holds
    /// MoveToPoint until all three controllers stop shooting.
    /// </summary>
    private IEnumerator Attack() {
        if (!isDead) {
            animator.SetTrigger("isAttacking");
        }
        if (waspSting && !isDead) {
            waspSting.Play();
        }
        if (!isDead) {
            yield return new WaitForSeconds(.41f);
        }
        if (!isDead) {
            stingerShot.StartShotRoutine();
        }
        if (!isDead) {
            sideShot.StartShotRoutine();
        }
        if (!isDead) {
            upwardShot.StartShotRoutine();
        }
        if (!isDead) {
            yield return new WaitUntil(() =>
                !stingerShot.shooting
                && !sideShot.shooting && !upwardShot.shooting);
        }
    }

    private IEnumerator SpinAttack() {
        if (!isDead) {
            animator.SetBool("spinAttack", true);
        }
        if (!isDead) {
            spinShot.StartShotRoutine();
        }
        if (!isDead) {
            spinShotSound.Play();
        }
        yield return new WaitUntil(() => !spinShot.shooting);
        spinShotSound.Stop();
        if (!isDead) {
            animator.SetBool("spinAttack", false);
        }
    }

    /// <summary>
    /// theHive receives every hit, including hits after this queen's health is gone. Only the first
    /// call that brings health to zero or below starts both deaths; every other call flashes.
    /// </summary>
    public override void Damage(float damage) {
        theHive.Damage(damage);
        health -= damage;
        if (health <= 0 && !isDead) {
            isDead = true;
            StartCoroutine(theHive.Death(transform.position));
            StartCoroutine(Death());
        } else {
            StartCoroutine(Flash());
        }
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; ++i) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }
    }

    /// <summary>
    /// Alpha falls from 1.0 to 0 in eleven steps, 0.35 seconds apart, about 3.85 seconds in total.
    /// Setting white replaces any earlier tint.
    /// </summary>
    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; --i) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            wings.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(.35f);
        }
    }

    /// <summary>
    /// Shots, sound and collider are stopped first so a dying queen neither fires nor takes hits.
    /// </summary>
    private IEnumerator Death() {
        stingerShot.StopShotRoutine();
        sideShot.StopShotRoutine();
        upwardShot.StopShotRoutine();
        spinShot.StopShotRoutine();
        spinShotSound.Stop();
        circle.enabled = false;
        particleSystem.Stop();
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        screenShake.TriggerPriorityShake(0.3f, 0.018f);
        ExplosionManager explosionManager
            = FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(
            transform.position, 10, .2f,
            sr.material.GetColor("_FlashColor"));
        explosionManager.SpawnExplosion(
            transform.position, 10, .4f,
            sr.material.GetColor("_FlashColor"));
        yield return StartCoroutine(FadeOut());
        sr.enabled = false;
        yield return new WaitUntil(() => !particleSystem.IsAlive());
        Destroy(gameObject);
    }
}
