/*
 * An enemy that flies in from a random point at the top to the position it was placed at, then
 * loops along four Bezier paths while firing on a timer. Spawn runs the entry move to completion
 * before enabling the collider and starting Move and Attack side by side. Both of those loops end
 * once isDead is set. Death awards score and pickups, fades out, and destroys the object once its
 * particles are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wasp : Enemy {
    private SpriteRenderer sr;

    private CircleCollider2D circle;

    private Animator animator;

    private ParticleSystem particleSystem;

    private GameObject camera;

    private ScreenShake screenShake;

    public SpriteRenderer wings;

    public UbhShotCtrl stingerShot;

    public UbhShotCtrl sideShot;

    public bool isAttacking;

    public AudioSource waspSting;

    public float score;

    public float movementSpeed = 2f;

    public int direction = 1;

    /// <summary>
    /// Filled by InitializeMovementPaths with x scaled by direction. Move follows the paths in
    /// order, each one starting from the current position.
    /// </summary>
    public List<List<Vector2>> movementPaths = new();

    public Wasp() {
        health = 125;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        circle.enabled = false;
        InitializeMovementPaths();
        StartCoroutine(Spawn());
    }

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
                new Vector2(direction * 2, -.5f),
                new Vector2(direction * 1, -.25f),
                new Vector2(direction * .5f, .5f)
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
                new Vector2(direction * -2, -.5f),
                new Vector2(direction * -1, -.25f),
                new Vector2(direction * -.5f, .5f)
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

    private IEnumerator Spawn() {
        yield return StartCoroutine(MoveToSpawnPoint());
        circle.enabled = true;
        StartCoroutine(Move());
        StartCoroutine(Attack());
    }

    private IEnumerator MoveToSpawnPoint() {
        Vector3 destination = transform.position;
        // The placed position becomes the destination, and the wasp jumps to y 2 with x in [-2, 2]
        // to fly in from there. t advances 0.005 per unpaused frame, and the loop ends within 0.05
        // units of the destination.
        transform.position = new Vector3(Random.Range(-2f, 2f), 2, 0);
        for (float t = 0; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(
                transform.position,
                destination) > .05f; t += 0.005f) {
            while (GameIsPaused()) {
                yield return null;
            }
            transform.position
                = BezierCurveManager.HandleStraightLineMove(
                    transform.position,
                    destination,
                    t);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Keeps each step near targetStepSize by raising speedFactor 10 percent when a step falls
    /// short and lowering it 10 percent otherwise. With movementSpeed 2, it starts at 0.2 against a
    /// target of about 0.033 units. The adjusted factor carries over into the next path, and each
    /// path ends once t passes 1.
    /// </summary>
    private IEnumerator Move() {
        float speedFactor = movementSpeed / 10;
        float targetStepSize = movementSpeed / 60;
        while (!isDead) {
            foreach (List<Vector2> paths in movementPaths) {
                Vector2 origin = transform.position;
                for (float t = 0; t <= 1 && !isDead; t += speedFactor
                        * Time.deltaTime) {
                    Vector3 previousPosition = transform.position;
                    transform.position
                        = BezierCurveManager.HandleBezierCurveMovement(
                            origin,
                            paths[0],
                            paths[1],
                            paths[2],
                            t);
                    speedFactor *= Vector3.Magnitude(
                        transform.position - previousPosition) < targetStepSize
                            ? 1.1f
                            : 0.9f;
                    yield return new WaitForSeconds(.01f);
                }
            }
        }
    }

    /// <summary>
    /// Each cycle waits 4 to 4.5 seconds, then triggers the animation and sting sound. The stinger
    /// shot fires 0.41 seconds later and the side shot one second after that, about 5.4 to 5.9
    /// seconds per cycle. The shots recheck isDead because death can come during any wait.
    /// </summary>
    private IEnumerator Attack() {
        while (!isDead) {
            yield return new WaitForSeconds(Random.Range(4f, 4.5f));
            if (!isDead) {
                animator.SetTrigger("isAttacking");
            }
            if (waspSting && !isDead) {
                waspSting.Play();
            }
            yield return new WaitForSeconds(.41f);
            if (!isDead) {
                stingerShot.StartShotRoutine();
            }
            yield return new WaitForSeconds(1);
            if (!isDead) {
                sideShot.StartShotRoutine();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Uses only the input's length. Index 0 becomes the current position and the rest become
    /// random points with x in [-2, 2] and y in [0, 1]. An empty array throws at index 0.
    /// </summary>
    private Vector3[] RandomizeArray(Vector3[] array) {
        Vector3[] newArray = new Vector3[array.Length];
        newArray[0] = transform.position;
        for (int i = 1; i < array.Length; i++) {
            newArray[i] = new Vector3(
                Random.Range(-2f, 2f), Random.Range(0f, 1f), 0);
        }
        return newArray;
    }

    /// <summary>
    /// Only the call that first brings health to zero or below starts Death; every other call
    /// starts a Flash.
    /// </summary>
    public override void Damage(float damage) {
        health -= damage;
        if (health <= 0 && !isDead) {
            isDead = true;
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
    /// Alpha falls from 1.0 to 0 on both body and wings in eleven steps, 0.35 seconds apart.
    /// </summary>
    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; --i) {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            wings.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(.35f);
        }
    }

    /// <summary>
    /// The collider goes off first so no further hits land. The object is destroyed only after the
    /// fade and once the stopped emitter has no live particles.
    /// </summary>
    private IEnumerator Death() {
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
