/*
 * The SlimeBall glides to the origin and waits there until no AsteroidHandler exists. It then
 * becomes hittable and makes ten random moves, five seconds apart, each to the opposite side of
 * the screen. Afterwards it fades out and destroys itself. It never takes damage. Instead, each
 * hit after a cooldown sprays six lasers carrying half of that hit's damage.
 */
using System.Collections;
using UnityEngine;

public class SlimeBall : Enemy {
    public float fireRateCurrent;
    public GameObject playerBullet;
    public float fireRateMax = 0.5f;
    
    private float sineSpeed = 0.0005f;
    private float sineRange = 15f;
    private float fadeRate = 0.25f;
    private AsteroidHandler asteroidHandler;
    
    private CircleCollider2D circle;
    private SpriteRenderer sr;
    public SlimeBall() {
        isDead = false;
        // Health is never reduced, because Damage only spawns lasers, so the SlimeBall leaves only
        // through FadeOut.
        health = 0;
    }

    private void Start() {
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        asteroidHandler = FindObjectOfType<AsteroidHandler>();
        StartCoroutine(SlimeBallMovement());
        fireRateCurrent = fireRateMax;
    }

    private void FixedUpdate() {
        SineFloat();
        if (fireRateCurrent > 0.0f) DecrementFireRate();
    }

    private void DecrementFireRate() {
        fireRateCurrent -= Time.deltaTime;
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4.0f)), 0f));
    }

    private IEnumerator SlimeBallMovement() {
        StartCoroutine(MoveToPoint(Vector3.zero));
        // A destroyed AsteroidHandler compares as false, so this loop polls once a second until it
        // is gone.
        while (asteroidHandler) {
            yield return new WaitForSeconds(1f);
        }

        circle.enabled = true;
        for (var i = 0; i < 10; i++) {
            // If the ball is right of centre the target x is in [-2, 0], otherwise in [0, 2], so
            // each move crosses to the other side.
            Vector3 direction = transform.position.x > 0
                ? new Vector3(Random.Range(-2f, 0f), Random.Range(-0.25f, 0.95f), 0f)
                : new Vector3(Random.Range(0f, 2f), Random.Range(-0.25f, 0.95f), 0f);
            StartCoroutine(MoveToPoint(direction));
            yield return new WaitForSeconds(5f);
        }
        
        StartCoroutine(FadeOut());
    }
    
    private IEnumerator MoveToPoint(Vector3 direction) {
        // About 100 steps of 0.01 s each. The current position is passed as the start every step,
        // so the start point moves along with the ball.
        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator FadeOut() {
        for (var i = 4; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, fadeRate * i);
            yield return new WaitForSeconds(0.15f);
        }
        Destroy(gameObject);
    }

    private void SpawnLaser(Quaternion rotation, float damage, Vector3 laserDirection) {
        var bullet = Instantiate(playerBullet, transform.position, rotation);
        var laser = bullet.GetComponent<Laser>();
        laser.Init(damage, laserDirection);
    }

    public override void Damage(float damage) {
        // Hits only fire when the cooldown has run down, and it resets to fireRateMax, so lasers
        // come at most once per 0.5 s by default.
        if (!isDead && fireRateCurrent <= 0) {
            // Six lasers fan out in pairs, straight and at ±27.5° on each side; a 10-damage hit
            // yields six lasers of 5 damage each.
            SpawnLaser(Quaternion.Euler(0f, 0f, 180f), damage / 2.0f, Vector3.left);
            SpawnLaser(Quaternion.Euler(0f, 0f, 207.5f), damage / 2.0f, new Vector3(-0.75f, -0.25f));
            SpawnLaser(Quaternion.Euler(0f, 0f, 152.5f), damage / 2.0f, new Vector3(-0.75f, 0.25f));
            SpawnLaser(Quaternion.Euler(0f, 0f, 0f), damage / 2.0f, Vector3.right);
            SpawnLaser(Quaternion.Euler(0f, 0f, -27.5f), damage / 2.0f, new Vector3(0.75f, -0.25f));
            SpawnLaser(Quaternion.Euler(0f, 0f, 27.5f), damage / 2.0f, new Vector3(0.75f, 0.25f));
            fireRateCurrent = fireRateMax;
        }
    }
}
