/*
 * Drives one body segment of a chained enemy. While attached, each physics step keeps it a fixed
 * distance behind its parent object and facing it. Damage first wears down armor and is then
 * forwarded to the buggo that owns it. Once armor is spent, the segment starts its dying particles
 * and animation. The detach routines unparent it, either to explode and fade or to home in on the
 * player, and after that hits reduce its own health until Death hides it.
 */
using System.Collections;
using UnityEngine;

public class BuggoSegment : Enemy {
    Animator _animator;
    private ParticleSystem _particleSystem;
    [HideInInspector]
    public GameObject centerPoint;
    public SpriteRenderer sr;
    public CircleCollider2D circle;
    public GameObject parent;
    [HideInInspector]
    public bool detached;
    public Buggo buggo;
    public UbhShotCtrl sideShot;
    public UbhShotCtrl centerShot;
    public GameObject orangeBlank;

    public BuggoSegment() {
        this.health = 10;
        this.isDead = false;
    }

    /// <summary>
    /// Link length: FixedUpdate keeps the segment exactly this far from its parent.
    /// </summary>
    float pull = .19f;
    /// <summary>
    /// Absorbs damage before anything reaches health or the buggo, and is set to 0 once the dying
    /// effects start.
    /// </summary>
    public float armor = 10f;
    public float detachedSpeed = .25f;

    private void Start() {
        _animator = GetComponent<Animator>();
        _particleSystem = GetComponent<ParticleSystem>();
    }

    private void FixedUpdate() {
        if (parent && !detached) {
            // Normalizes the parent-to-segment offset and rescales it to pull, so segments trail
            // like a chain; for example, a parent at (0,0) and a segment at (1,0) puts the segment
            // at (0.19,0).
            transform.position = (transform.position - parent.transform.position).normalized * pull + parent.transform.position;
            transform.LookAt2D((Vector2)parent.transform.position);
        }
    }

    public IEnumerator Appear(float waitTime) {
        Instantiate(orangeBlank, transform.position, Quaternion.identity);
        sr.enabled = true;
        UbhLinearLockOnShot lockOnShot = centerShot.GetComponentInChildren<UbhLinearLockOnShot>();
        // Only retargets when a lock-on shot exists under centerShot and centerPoint is set.
        if (lockOnShot && centerPoint && centerPoint.transform) {
            lockOnShot.m_targetTransform = centerPoint.transform;
        }
        yield return new WaitForSeconds(waitTime);
    }

    public void Explode() {
        ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 1, .05f, sr.material.GetColor("_FlashColor"));
        ActivateParticleEffects("isDying");
    }

    public void ExplodeAndDestroy() {
        ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 1, .05f, sr.material.GetColor("_FlashColor"));
        Destroy(gameObject);
    }

    private void ActivateParticleEffects(string animationToActivate) {
        if (!_particleSystem.isPlaying) {
            _particleSystem.Play();
        }
        _animator.SetBool(animationToActivate, true);
        armor = 0;
        sr.sortingOrder = 1;
    }

    public IEnumerator DetachAndFlyTowardsPlayer() {
        // Snaps onto the parent's position before unparenting, and setting detached stops
        // FixedUpdate from pulling it back.
        transform.position = parent.transform.position;
        transform.parent = null;
        detached = true;

        ActivateParticleEffects("isDying");

        if (!inheritedPlayer) {
            inheritedPlayer = GameObject.FindObjectOfType<Player>();
        }

        // Moves detachedSpeed units per second along its facing direction each frame until Damage
        // marks it dead.
        while (!isDead) {
            transform.LookAt2D(inheritedPlayer.transform);
            transform.position += Time.deltaTime * detachedSpeed * transform.right;
            yield return null;
        }
    }

    public void DetachAndExplode() {
        transform.parent = null;
        detached = true;
        circle.enabled = false;
        Explode();
        StartCoroutine(FadeOut());
    }

    public override void Damage(float damage) {
        // Damage beyond the remaining armor is discarded: armor 3 hit for 5 ends at -2, triggers
        // the dying effects and costs no health.
        if (armor > 0) {
            armor -= damage;
            if (armor <= 0) {
                ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
                explosionManager.SpawnExplosion(transform.position, 1, .05f, sr.material.GetColor("_FlashColor"));
                ActivateParticleEffects("isDying");
            }
        }
        else {
            // With armor gone, an attached segment passes damage to the buggo, and only a detached
            // one loses its own health.
            if (!detached) {
                buggo.Damage(damage);
            }
            else {
                health -= damage;
                if (health <= 0 && !isDead) {
                    isDead = true;
                    circle.enabled = false;
                    StartCoroutine(Death());
                }
            }
        }
        if (!isDead) {
            StartCoroutine(Flash());
        }
    }

    private IEnumerator FadeOut() {
        // Alpha steps 1.0, 0.9 ... 0 over 11 waits of 0.05 s, and the tint is reset to white.
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, .1f * i);
            yield return new WaitForSeconds(.05f);
        }
    }

    IEnumerator Death() {
        ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 1, .04f, sr.material.GetColor("_FlashColor"));

        _particleSystem.Stop();
        circle.enabled = false;
        StartCoroutine(FadeOut());
        // The sprite is hidden only after every emitted particle has died, and the object itself
        // is left in the scene.
        yield return new WaitUntil(() => _particleSystem.IsAlive() == false);
        sr.enabled = false;
    }

    private IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }

}
