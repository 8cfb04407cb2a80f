/*
 * Runs the hive boss fight as a scripted sequence of coroutines. Start spawns the swarm and
 * launches Phase1, which spawns waves of worker bees and wasps, drifts the hive into place, makes
 * it targetable and then cycles ring, thin-bullet and stinger attacks. Damage lowers health and
 * flips currentPhase to 2 at PHASE_2_STARTING_HEALTH, which ends that loop. The hive then blows
 * up, fades out and spawns the queen, handing her a reference back to itself. Death, started with
 * a position, stops the swarm, music and particles, handles pickups and score, then destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TheHive : Boss {
    const int HEALTH = 450;
    /// <summary>
    /// With 450 starting health, phase 1 ends after 210 damage.
    /// </summary>
    public const int PHASE_2_STARTING_HEALTH = 240;

    Animator animator;
    SpriteRenderer sr;
    CircleCollider2D circle;
    GameObject camera;
    ScreenShake screenShake;
    HiveSwarm hiveSwarmObj;
    List<Vector3> buggoMovePoints;
    GameObject theQueenObj;

    public GameObject hiveSwarm;
    public GameObject workerBee;
    public GameObject wasp;
    public GameObject theQueen;
    public GameObject hiveFragments;
    public Transform buggoSpawnLocation;
    public UbhShotCtrl ringShot;
    public UbhShotCtrl thinShot;
    public UbhShotCtrl stingerShot;
    public ParticleSystem particles;
    public AudioSource hiveIdle;

    public int currentPhase = 1;
    /// <summary>
    /// Keeps SpawnWorkerBeesIndefinitely running, and is cleared once the hive becomes targetable.
    /// </summary>
    bool isSpawning = true;

    /// <summary>
    /// Seconds between background bees; Phase1 lowers it from 4 to 3.5, 3, then 2.5.
    /// </summary>
    public float workerBeeSpawnWait = 4f;
    public float score = 800;

    public TheHive() {
        health = HEALTH;
        isDead = false;
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the 2 s pause delays Phase1 without
    /// blocking.
    /// </summary>
    private IEnumerator Start() {

        // Set the references to the objects
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        // The collider starts off; Phase1 enables only the segment colliders, and each dead
        // segment damages the hive.
        circle.enabled = false;

        // Spawn the hive's hive swarm
        hiveSwarmObj = Instantiate(hiveSwarm, new Vector3(0, 2.15f, 0), Quaternion.identity).GetComponent<HiveSwarm>();

        yield return new WaitForSeconds(2f);

        // Start Phase 1
        StartCoroutine(Phase1());
    }

    IEnumerator FadeInIdleNoise() {
        hiveIdle.Play();
        for (int i = 0; i <= 8; i++) {
            hiveIdle.volume = .05f * i;
            yield return new WaitForSeconds(.2f);
        }
    }

    IEnumerator Phase1() {
        yield return StartCoroutine(SpawnWorkerBees(3, .3f));
        // The background spawner runs alongside the scripted waves until isSpawning is cleared.
        StartCoroutine(SpawnWorkerBeesIndefinitely());
        yield return StartCoroutine(SpawnWasp(Vector3.zero));
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(20);
        yield return StartCoroutine(SpawnWorkerBees(4, .25f));
        yield return StartCoroutine(SpawnWasp(BezierCurveManager.GetRandomVector3WithinRadius(new Vector3(0, 1, 0), 1f), -1));
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(50);
        yield return StartCoroutine(SpawnWorkerBees(5, .2f));
        // Two wasps spawn at once, and the wave waits for both to be gone.
        yield return new WaitForAll(new IEnumerator[] { SpawnWasp(new Vector3(.4f, -.1f, 0), 1), SpawnWasp(new Vector3(-.8f, .5f, 0), -1) });
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(30);
        yield return StartCoroutine(SpawnWorkerBees(6, .18f));

        StartCoroutine(FadeInIdleNoise());

        yield return StartCoroutine(MoveToPoint(new Vector3(0, .5f, 0)));

        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(bossMusic, .25f);
        particles.Play();
        EnableSegmentColliders();
        // Stops the background spawner so that only the waves inside the attack loop remain.
        isSpawning = false;

        yield return new WaitForSeconds(1f);

        // The phase is rechecked before every step, so the loop exits after the step in progress
        // rather than at the end of a full cycle.
        while (currentPhase == 1) {
            if (currentPhase == 1)
                yield return StartCoroutine(RingAttack());
            if (currentPhase == 1)
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            if (currentPhase == 1)
                yield return new WaitForSeconds(.5f);
            if (currentPhase == 1)
                yield return StartCoroutine(ThinBulletAttack());
            if (currentPhase == 1)
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            if (currentPhase == 1)
                yield return new WaitForSeconds(2.5f);
            if (currentPhase == 1)
                yield return StartCoroutine(StingerAttack());
            if (currentPhase == 1)
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            if (currentPhase == 1)
                yield return new WaitForSeconds(1.5f);
        }

        GetComponent<RotateConstantly>().isRotating = false;
        particles.Stop();
        hiveIdle.Stop();
        BlowUpTheHive();

        // The queen appears at buggoSpawnLocation and receives this hive as theHive.
        theQueenObj = Instantiate(theQueen, buggoSpawnLocation.position, Quaternion.identity);
        StartCoroutine(FadeOut());
        TheQueen theQueenComponent = theQueenObj.GetComponentInChildren<TheQueen>();
        theQueenComponent.theHive = this;

    }

    IEnumerator MoveToPoint(Vector3 destination) {
        float t = 0;
        // Stops within 0.05 units; t grows by 0.00005 per unpaused frame, and pausing freezes both
        // the movement and t.
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > .05f) {
            while (GameIsPaused()) {
                yield return null;
            }
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, t);
            yield return null;
            t += .00005f;
        }
        yield return null;
    }

    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1f, 1f, 1f, .1f * i);
            yield return new WaitForSeconds(.025f);
        }
    }

    void BlowUpTheHive() {
        ExplosionManager explosionManager = GameObject.FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 20, .4f, sr.material.GetColor("_FlashColor"));
        Instantiate(hiveFragments, transform.position, Quaternion.identity);
    }

    IEnumerator SpawnWorkerBees(int beesToSpawn, float waitTime) {
        // Spawns at random positions with x in -2.25..2.25 and y in 1.6..2, and stops early if the
        // hive dies.
        for (int i = 0; i < beesToSpawn && !isDead; i++) {
            Instantiate(workerBee, new Vector3(Random.Range(-2.25f, 2.25f), Random.Range(1.6f, 2f), 0), Quaternion.identity);
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator SpawnWorkerBeesIndefinitely() {
        while(!isDead && isSpawning) {
            Instantiate(workerBee, new Vector3(Random.Range(-2.25f, 2.25f), Random.Range(1.6f, 2f), 0), Quaternion.identity);
            yield return new WaitForSeconds(workerBeeSpawnWait);
        }
    }

    IEnumerator SpawnWasp(Vector3 spawnPoint, int direction = 1) {
        GameObject waspObj = Instantiate(wasp, spawnPoint, Quaternion.identity);
        waspObj.GetComponent<Wasp>().direction = direction;
        // A destroyed Unity object compares equal to null, so this waits until the wasp is
        // destroyed.
        yield return new WaitUntil(() => waspObj == null);
    }

    IEnumerator RingAttack() {
        if (currentPhase == 1) {
            ringShot.StartShotRoutine();
            // The ring fires for a fixed 3.5 s, while the other attacks wait for their controller
            // to stop shooting.
            yield return new WaitForSeconds(3.5f);
            ringShot.StopShotRoutine();
        }
        yield return null;
    }

    IEnumerator ThinBulletAttack() {
        if (currentPhase == 1) {
            thinShot.StartShotRoutine();
            yield return new WaitUntil(() => !thinShot.shooting);
        }
    }

    IEnumerator StingerAttack() {
        if (currentPhase == 1) {
            stingerShot.StartShotRoutine();
            yield return new WaitUntil(() => !stingerShot.shooting);
        }
    }

    void EnableSegmentColliders() {
        gameObject.GetComponentsInChildren<HiveSegment>().ToList().ForEach(x => x.EnableCollider());
    }

    public override void Damage(float damage) {
        // apply the damage
        health -= damage;
        UpdateHealthBar(health);
        // Checked only in phase 1, so the phase switch and the cracked animation happen once.
        if (currentPhase == 1 && health <= PHASE_2_STARTING_HEALTH) {
            currentPhase++;
            animator.SetBool("isCracked", true);
        }
        if (health <= 0 && !isDead) {
            isDead = true;
            circle.enabled = false;
        }
        else {
            // The killing hit skips the flash.
            StartCoroutine("Flash");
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

    private IEnumerator StopParticles() {
        if (particles) {
            if (particles.isPlaying) {
                particles.Stop();
            }
            yield return new WaitUntil(() => !particles.IsAlive());
        }
    }
    /// <summary>
    /// Moves to the given position before pickups and score are handled, then waits for the
    /// particles and 2 s more before destroying itself.
    /// </summary>
    public IEnumerator Death(Vector3 position) {
        FadeOutHealthBar();
        FadeOutBossMusic();
        StartCoroutine(hiveSwarmObj.Stop());
        transform.position = position;
        HandleWeaponPickups(dropRate, 12);
        HandleScore(score);
        yield return new WaitForAll(new IEnumerator[] { StopParticles() });
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
