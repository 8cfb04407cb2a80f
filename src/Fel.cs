/*
 * Runs a two-phase boss fight as a chain of Unity coroutines. Start hides the body, disables the
 * hit collider and launches FirstFadeIn. That intro ends by starting Phase1, which keeps cycling
 * shuffled attacks. Damage lowers health and raises currentPhase at the threshold; Phase1 notices
 * the change only after the current attack finishes and then hands over to Phase2. Phase2 ends in
 * LegReachAttack, which loops until isDead is set. Death tears down the objects that
 * LegReachAttack and Start created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Fel : Boss
{
  /// <summary>
  /// Fixed arena positions used as flight targets; several callers mirror them by negating x.
  /// </summary>
  private static readonly Vector3 TOP_LEFT = new Vector3(-1.7f, 0.7f, 0f);
  private static readonly Vector3 TOP_RIGHT = new Vector3(1.7f, 0.7f, 0f);
  private static readonly Vector3 STARTING_POSITION = new Vector3(0f, 0.45f, 0f);
  private static readonly Vector3 BOTTOM = new Vector3(0f, -2f, 0f);
  private static readonly Vector3 BOTTOM_RIGHT = new Vector3(2.2f, -1.3f, 0f);

  /// <summary>
  /// Holds coroutine method names that Phase1 starts by string, so each entry must exactly match a
  /// method name in this class.
  /// </summary>
  private List<string> phase1Attacks = new List<string>();
  public List<Vector3> scytheSpawnPoints = new List<Vector3>();
  public List<Vector3> blankSpawnPointsTop = new List<Vector3>();
  public List<Vector3> blankSpawnPointsMiddle = new List<Vector3>();
  public List<Vector3> blankSpawnPointsDiagonal = new List<Vector3>();
  public List<Vector3> blankSpawnPointsFullScreen = new List<Vector3>();
  /// <summary>
  /// Phase 1 ends once health drops to this value or below.
  /// </summary>
  private static readonly int PHASE_2_STARTING_HEALTH = 250;
  public float score = 800f;
  /// <summary>
  /// Damage raises this to 2; Phase1 polls it between attacks.
  /// </summary>
  private int currentPhase = 1;
  private Animator animator;
  private SpriteRenderer sr;
  private CircleCollider2D circle;
  private ParticleSystem particleSystem;
  private GameObject camera;
  private ScreenShake screenShake;
  private RippleEffect rippleEffect;
  public SpriteRenderer eyesSR;
  public SpriteRenderer headSR;
  public SpriteRenderer wingsSR;
  public SpriteRenderer feetSR;
  public Animator wingsAnimator;
  public GameObject whiteOut;
  public GameObject redWisp;
  public GameObject blackWisp;
  public GameObject scythe;
  public UbhShotCtrl laserBulletController;
  public UbhShotCtrl randomShotController;
  public EnemyLaser felsLaser;
  public EnemyLaser felsSecondLaser;
  public GameObject wispDangerZone;
  public UbhShotCtrl screechAttackController;
  public GameObject wispBulletWarningLeft;
  public GameObject wispBulletWarningRight;
  public GameObject wispBulletWarningUp;
  public ParticleSystem scytheParticles;
  public ParticleSystem laserParticles;
  public GameObject batsObjectPool;
  public List<Transform> batFollowPoints;
  public GameObject felBlank;
  public GameObject felFoot;
  public AudioSource screechAttackSound;
  public AudioSource flappingSound;
  public AudioSource felMove;
  public AudioSource bigScreech;
  public AudioSource felLaserSound;
  public AudioSource felPreFireLaserSound;
  public EntitySoundManager entitySoundManager;
  private GameObject whiteOutObj;
  private FelFoot felFootRight;
  private FelFoot felFootLeft;
  private GameObject wispDangerZoneObj;
  private GameObjectPool pool;
  /// <summary>
  /// Set by Phase2; until then, hits taken in phase 2 only flash and do no damage.
  /// </summary>
  private bool phase2Started = false;

  public Fel()
  {
    // Starting values for the fields inherited from Boss.
    health = 50;
    isDead = false;
  }

  private void Start()
  {
    animator = GetComponent<Animator>();
    sr = GetComponent<SpriteRenderer>();
    circle = GetComponent<CircleCollider2D>();
    particleSystem = GetComponent<ParticleSystem>();
    camera = GameObject.FindGameObjectWithTag("MainCamera");
    screenShake = camera.GetComponent<ScreenShake>();
    rippleEffect = camera.GetComponent<RippleEffect>();
    // All body parts start fully transparent and the collider is off, so the boss can't be hit
    // during the intro.
    eyesSR.color = Color.clear;
    headSR.material.color = Color.clear;
    wingsSR.material.color = Color.clear;
    feetSR.material.color = Color.clear;
    circle.enabled = false;
    DisplayHealthBar();
    DisplayBossName();
    PopulatePhase1AttacksList();
    // The white-out instance is kept so that BlankAttack and Death can reach its fade handlers and
    // particles.
    whiteOutObj = Instantiate(whiteOut, Vector3.zero, Quaternion.identity);
    StartCoroutine(FirstFadeIn());
    StartCoroutine(PlaySonarEffect());
  }

  private IEnumerator PlaySonarEffect()
  {
    entitySoundManager.PlayRandomSoundEffect();
    // The int overload of Random.Range excludes the max, so the gap is a whole number of seconds
    // from 2 to 11.
    yield return new WaitForSeconds(UnityEngine.Random.Range(2, 12));
    // Reschedules itself, so sounds keep playing until death.
    if (!isDead)
    {
      StartCoroutine(PlaySonarEffect());
    }
  }

  private void PopulatePhase1AttacksList()
  {
    phase1Attacks.Add("ScytheAttack");
    phase1Attacks.Add("LaserAttack");
    phase1Attacks.Add("ScreechAttack");
    phase1Attacks.Add("BatSwarmAttack");
  }

  private IEnumerator FirstFadeIn()
  {
    // Eyes fade in over 11 steps, with alpha going 0, 0.1 … 1.0.
    for (int i = 0; i <= 10; i++)
    {
      eyesSR.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.1f);
    }
    List<GameObject> prefabs = new List<GameObject>();
    prefabs.Add(redWisp);
    prefabs.Add(blackWisp);
    const int BATS_TO_SPAWN_PER_INTERVAL = 15;
    List<Vector3> destinations = new List<Vector3>();
    destinations.Add(transform.position);
    destinations.Add(new Vector3(0.25f, 0.45f, 0f));
    destinations.Add(new Vector3(0.6f, 0.42f, 0f));
    destinations.Add(new Vector3(0.9f, 0.4f, 0f));
    destinations.Add(new Vector3(0.2f, 0f, 0f));
    // The pool is created here, and later attacks reach the wisps through it, so nothing may call
    // pool before this line runs.
    pool = Instantiate(batsObjectPool, transform.position, Quaternion.identity).GetComponent<GameObjectPool>();
    StartCoroutine(FadeInFlapping());
    // Each destination spawns a wave, then a mirrored wave at (-x, y) 0.2 s later. For example,
    // (0.6, 0.42) also spawns at (-0.6, 0.42). Five destinations at 1 s each take about 5 s.
    foreach (Vector3 destination in destinations)
    {
      SpawnAndMoveWisps(BATS_TO_SPAWN_PER_INTERVAL, prefabs, destination);
      yield return new WaitForSeconds(0.2f);
      SpawnAndMoveWisps(BATS_TO_SPAWN_PER_INTERVAL, prefabs, new Vector3(-destination.x, destination.y, 0f));
      yield return new WaitForSeconds(0.8f);
    }
    yield return new WaitForSeconds(1.2f);
    for (int i = 10; i >= 0; i--)
    {
      eyesSR.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.025f);
    }
    yield return StartCoroutine(FadeFelIn());
    PlayBossMusic(bossMusic, 0.5f);
    yield return new WaitForSeconds(1f);
    // The collider is enabled only after the body has faded in and the music has started, which
    // ends the intro's invulnerability.
    circle.enabled = true;
    bigScreech.Play();
    StartCoroutine(Screech(2f));
    yield return new WaitForSeconds(2f);
    StartCoroutine(Phase1());
  }

  private void SpawnAndMoveWisps(int numberOfWisps, List<GameObject> wisps, Vector3 destination)
  {
    List<Vector3> spawnPoints = new List<Vector3>();
    // Ten random points within a 2.5 radius of the boss are handed to the pool as spawn positions
    // for the requested prefabs.
    for (int i = 0; i < 10; i++)
    {
      spawnPoints.Add(BezierCurveManager.GetRandomVector3WithinRadius(transform.position, 2.5f));
    }
    pool.SpawnPrefabs(numberOfWisps, wisps, spawnPoints)
    .ForEach((GameObject poolObject) =>
    {
      Wisp wispBoss = poolObject.GetComponent<Wisp>();
      // Each wisp follows a randomly chosen follow point.
      wispBoss.StartMove(batFollowPoints[UnityEngine.Random.Range(0, batFollowPoints.Count)], 0.5f);
    });
  }

  private IEnumerator Phase1()
  {
    // Shuffled again on every cycle, so each attack runs once per cycle in a random order.
    List<string> shuffledAttacks = phase1Attacks.Shuffle().ToList();
    foreach (string attack in shuffledAttacks)
    {
      // Starts the attack by method name and waits for it to finish before checking the phase.
      yield return StartCoroutine(attack);
      if (currentPhase == 2)
      {
        // Phase1 stops here instead of recursing, so from now on only Phase2 drives the boss.
        StartCoroutine(Phase2());
        yield break;
      }
    }
    StartCoroutine(Phase1());
  }

  private IEnumerator Phase2()
  {
    // Unlocks damage. Between the phase switch in Damage and this line, every hit is ignored.
    phase2Started = true;
    yield return StartCoroutine(FlyTowardsPlayer());
    yield return StartCoroutine(BlankAttack());
    yield return StartCoroutine(LegReachAttack());
  }

  private IEnumerator Screech(float duration)
  {
    animator.SetBool("isScreeching", true);
    rippleEffect.enabled = true;
    // The ripple is centred on the boss's position, converted to viewport coordinates.
    rippleEffect.ripplePosition = camera.GetComponent<Camera>().WorldToViewportPoint(transform.position);
    // The shake lasts 0.5 s longer than the screech.
    screenShake.TriggerPriorityShake(duration + 0.5f, 0.02f);
    yield return new WaitForSeconds(duration);
    animator.SetBool("isScreeching", false);
    rippleEffect.enabled = false;
  }

  private IEnumerator ScytheAttack()
  {
    scytheParticles.Play();
    // Spawns one scythe per configured point, 2 s apart, so the attack takes 2 s per point plus 1
    // s.
    foreach (Vector3 spawnPoint in scytheSpawnPoints)
    {
      Instantiate(scythe, spawnPoint, Quaternion.identity);
      yield return new WaitForSeconds(2f);
    }
    scytheParticles.Stop();
    yield return new WaitForSeconds(1f);
  }

  private IEnumerator FireFelsLaser(bool move, Vector3 destination, float fireTime, EnemyLaser laserToFire, float rotation = -180f)
  {
    felPreFireLaserSound.Play();
    animator.SetBool("isScreeching", true);
    laserParticles.Play();
    yield return new WaitForSeconds(1f);
    // The laser sprite stays hidden except between this point and StopFiring.
    SpriteRenderer felsLaserSpriteRenderer = laserToFire.GetComponent<SpriteRenderer>();
    felsLaserSpriteRenderer.enabled = true;
    laserToFire.StartCustomPreFire(0.05f);
    laserToFire.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, rotation);
    // Waits for the laser's pre-fire to finish and report firing before switching sounds and
    // timing fireTime.
    yield return new WaitUntil(() => laserToFire.isFiring);
    felPreFireLaserSound.Stop();
    felLaserSound.Play();
    yield return new WaitForSeconds(fireTime);
    laserParticles.Stop();
    // When move is true, the beam stays active while the boss flies to destination. It stops only
    // once the boss is within 0.05 units.
    if (move)
    {
      StartCoroutine(FlyToNewPositon(destination, 0.0025f, true));
      while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f)
      {
        yield return new WaitForSeconds(0.02f);
      }
    }
    laserToFire.StopFiring();
    felsLaserSpriteRenderer.enabled = false;
    yield return new WaitForSeconds(1f);
    animator.SetBool("isScreeching", false);
  }

  private IEnumerator LaserAttack()
  {
    // Random.Range(0, 2) returns 0 or 1, which picks one of the two top corners.
    Vector3 destination = UnityEngine.Random.Range(0, 2) == 0 ? TOP_LEFT : TOP_RIGHT;
    // The flight coroutine runs unawaited, and the loop below polls the distance with the same
    // 0.05 tolerance to know when it has arrived.
    StartCoroutine(FlyToNewPositon(destination, 0.005f));
    while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f)
    {
      yield return new WaitForSeconds(0.02f);
    }
    // Sweeps to the opposite corner while firing. For example, starting at TOP_LEFT (-1.7, 0.7),
    // it sweeps to (1.7, 0.7) and then back to (-1.7, 0.7).
    destination = new Vector3(-destination.x, destination.y, 0f);
    animator.SetBool("isScreeching", true);
    StartCoroutine(FlyToNewPositon(destination, 0.001f, true));
    laserBulletController.StartShotRoutine();
    randomShotController.StartShotRoutine();
    while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f)
    {
      yield return new WaitForSeconds(0.02f);
    }
    animator.SetBool("isScreeching", false);
    yield return new WaitForSeconds(1f);
    animator.SetBool("isScreeching", true);
    randomShotController.StartShotRoutine();
    Vector3 returnDest = new Vector3(-destination.x, destination.y, 0f);
    StartCoroutine(FlyToNewPositon(returnDest, 0.001f, true));
    while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, returnDest) > 0.05f)
    {
      yield return new WaitForSeconds(0.02f);
    }
    animator.SetBool("isScreeching", false);
    // Only this final flight back to the starting position is awaited directly.
    yield return StartCoroutine(FlyToNewPositon(STARTING_POSITION, 0.001f));
  }

  private IEnumerator ScreechAttack()
  {
    screechAttackSound.Play();
    // The screech visuals run for 8 s, but the attack returns after 7 s. The next attack can
    // therefore begin during the last second of the ripple.
    StartCoroutine(Screech(8f));
    screechAttackController.StartShotRoutine();
    yield return new WaitForSeconds(7f);
    screechAttackController.StopShotRoutine();
  }

  private IEnumerator BatSwarmAttack()
  {
    // The collider stays off while the boss is invisible, so it takes no damage during the swarm.
    circle.enabled = false;
    pool.GetAllObjectsInPool()
    .ForEach((GameObject bat) =>
    {
      Wisp wispSwarm = bat.GetComponent<Wisp>();
      if (wispSwarm)
      {
        wispSwarm.StartFadeOut();
      }
    });
    yield return StartCoroutine(FadeFelOut());
    // Five waves 1.2 s apart, about 6 s in all. Each wave places one warning on each side at a
    // random height and two rising warnings mirrored across x = 0.
    for (int i = 0; i < 5; i++)
    {
      Instantiate(wispBulletWarningLeft, new Vector3(-2.2f, UnityEngine.Random.Range(-1f, 1f)), Quaternion.identity);
      Instantiate(wispBulletWarningRight, new Vector3(2.2f, UnityEngine.Random.Range(-1f, 1f)), Quaternion.identity);
      Instantiate(wispBulletWarningUp, new Vector3(UnityEngine.Random.Range(0f, 1.7f), -1.15f, 0f), Quaternion.identity);
      Instantiate(wispBulletWarningUp, new Vector3(-UnityEngine.Random.Range(0f, 1.7f), -1.15f, 0f), Quaternion.identity);
      yield return new WaitForSeconds(1.2f);
    }
    // Objects without a Wisp component are skipped.
    pool.GetAllObjectsInPool()
    .ForEach((GameObject bat) =>
    {
      Wisp wispSwarm = bat.GetComponent<Wisp>();
      if (wispSwarm)
      {
        wispSwarm.StartFadeIn();
      }
    });
    yield return StartCoroutine(FadeFelIn());
    circle.enabled = true;
  }

  private IEnumerator FadeFelOut()
  {
    // Wings fade first and then the head, each in 11 steps. FadeFelIn reverses this order.
    for (int i = 10; i >= 0; i--)
    {
      wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.01f);
    }
    for (int i = 10; i >= 0; i--)
    {
      headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.01f);
    }
  }

  private IEnumerator FadeFelOutSlow()
  {
    for (int i = 10; i >= 0; i--)
    {
      wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.1f);
    }
    for (int i = 10; i >= 0; i--)
    {
      headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.1f);
    }
  }

  private IEnumerator FadeFelIn()
  {
    for (int i = 0; i <= 10; i++)
    {
      headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.01f);
    }
    for (int i = 0; i <= 10; i++)
    {
      wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.01f);
    }
  }

  private IEnumerator FadeInFlapping()
  {
    // Volume rises to 0.05 × 10 = 0.5 over about 2.2 s.
    for (int i = 0; i <= 10; i++)
    {
      flappingSound.volume = 0.05f * i;
      yield return new WaitForSeconds(0.2f);
    }
  }

  private IEnumerator FadeOutFlapping()
  {
    for (int i = 10; i >= 0; i--)
    {
      flappingSound.volume = 0.05f * i;
      yield return new WaitForSeconds(0.2f);
    }
  }

  private IEnumerator FlyToNewPositon(Vector3 destination, float increment, bool playSound = false)
  {
    if (playSound) felMove.Play();
    // The step parameter grows by increment on each 0.02 s tick. The loop stops once the boss is
    // within 0.05 units of destination.
    for (float i = 0f; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f; i += increment)
    {
      transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
      yield return new WaitForSeconds(0.02f);
    }
  }

  private IEnumerator FlyTowardsPlayer()
  {
    // Collider off for the rest of the dive. LegReachAttack turns it back on.
    circle.enabled = false;
    animator.SetBool("isSmashing", true);
    wingsAnimator.SetBool("isSmashing", true);
    // The dive to BOTTOM is not awaited, so the fade below starts 0.2 s into the movement.
    StartCoroutine(FlyToNewPositon(BOTTOM, 0.025f, true));
    yield return new WaitForSeconds(0.2f);
    // Wings and head fade together here, unlike FadeFelOut.
    for (int i = 10; i >= 0; i--)
    {
      wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
      yield return new WaitForSeconds(0.01f);
    }
    StartCoroutine(FadeOutFlapping());
    pool.GetAllObjectsInPool()
    .ForEach((GameObject bat) =>
    {
      Wisp wispToFade = bat.GetComponent<Wisp>();
      if (wispToFade)
      {
        // Unlike BatSwarmAttack, the wisps are faded out and destroyed, so the swarm is not
        // brought back in phase 2.
        wispToFade.StartFadeOutAndDestroyAfter();
      }
    });
    animator.SetBool("isSmashing", false);
    wingsAnimator.SetBool("isSmashing", false);
  }

  private IEnumerator SpawnBlanks(int xMod, int yMod, List<Vector3> blanksToSpawn, float waitTime)
  {
    foreach (Vector3 spawnPoint in blanksToSpawn)
    {
      // xMod and yMod mirror each point. For example, (1, -1) turns (0.5, 0.8) into (0.5, -0.8),
      // and (-1, -1) reflects the point through the origin.
      Instantiate(felBlank, new Vector3(xMod * spawnPoint.x, yMod * spawnPoint.y, 0f), Quaternion.identity);
      yield return new WaitForSeconds(waitTime);
    }
  }

  private IEnumerator BlankAttack()
  {
    // Takes the second FadeInHandler found under the white-out object. This depends on the order
    // of the prefab's children.
    FadeInHandler felHangingFadeInHandler = whiteOutObj.GetComponentsInChildren<FadeInHandler>()[1];
    felHangingFadeInHandler.StartFadeIn();
    yield return new WaitForSeconds(1f);
    // The unmirrored diagonal runs alongside its y-mirrored copy. Only the mirrored one is
    // awaited, and both take the same time.
    StartCoroutine(SpawnBlanks(1, 1, blankSpawnPointsDiagonal, 0.2f));
    yield return StartCoroutine(SpawnBlanks(1, -1, blankSpawnPointsDiagonal, 0.2f));
    List<Vector3> randomBlanks = new List<Vector3>();
    // 32 random points inside x ±2.01 and y ±1.25, spawned 0.25 s apart, take about 8 s.
    for (int i = 0; i < 32; i++)
    {
      randomBlanks.Add(new Vector3(UnityEngine.Random.Range(-2.01f, 2.01f), UnityEngine.Random.Range(-1.25f, 1.25f)));
    }
    yield return StartCoroutine(SpawnBlanks(1, 1, randomBlanks, 0.25f));
    yield return new WaitForSeconds(0.6f);
    StartCoroutine(SpawnBlanks(1, 1, blankSpawnPointsFullScreen, 0.25f));
    yield return StartCoroutine(SpawnBlanks(-1, -1, blankSpawnPointsFullScreen, 0.25f));
    felHangingFadeInHandler.StartFadeOut();
  }

  private IEnumerator LegReachAttack()
  {
    // Snaps back to the start position, since FlyTowardsPlayer left the boss wherever the dive
    // ended.
    transform.position = STARTING_POSITION;
    bigScreech.Play();
    yield return new WaitForAll(
    new IEnumerator[] {
      FadeFelIn(),
      Screech(2f)
    }
    );
    StartCoroutine(FadeInFlapping());
    wingsAnimator.SetBool("isClosed", true);
    animator.SetBool("isStill", true);
    circle.enabled = true;
    // Both feet spawn at the boss and get a reference back to it. They then stretch out to
    // BOTTOM_RIGHT and to its mirror (-2.2, -1.3).
    felFootRight = Instantiate(felFoot, transform.position, Quaternion.Euler(0f, 0f, 90f)).GetComponent<FelFoot>();
    felFootLeft = Instantiate(felFoot, transform.position, Quaternion.Euler(0f, 0f, 90f)).GetComponent<FelFoot>();
    felFootRight.fel = this;
    felFootLeft.fel = this;
    // Death needs this object: it stops the object's particles, disables its collider and destroys
    // it.
    wispDangerZoneObj = Instantiate(wispDangerZone, Vector3.zero, Quaternion.identity);
    felMove.Play();
    yield return new WaitForAll(
    new IEnumerator[] {
      felFootRight.Stretch(BOTTOM_RIGHT),
      felFootLeft.Stretch(new Vector3(-BOTTOM_RIGHT.x, BOTTOM_RIGHT.y, 0f))
    }
    );
    // isDead is checked again before every step, so the cycle stops soon after death instead of
    // finishing.
    while (!isDead)
    {
      if (!isDead)
      {
        yield return new WaitForAll(
        new IEnumerator[] {
          felFootRight.ShootLeftOrRight(),
          felFootLeft.ShootLeftOrRight()
        }
        );
      }
      // The feet can be destroyed while the loop runs. Unity's overloaded null check catches
      // destroyed objects, and the volleys that use the feet are skipped.
      if (!isDead && felFootRight != null && felFootLeft != null)
      {
        yield return new WaitForAll(
        new IEnumerator[] {
          FireFelsLaser(false, Vector3.zero, 3f, felsLaser),
          felFootRight.ShootAtPlayer(1),
          felFootLeft.ShootAtPlayer(1)
        }
        );
      }
      if (!isDead)
      {
        yield return new WaitForSeconds(0.2f);
      }
      if (!isDead && felFootRight != null && felFootLeft != null)
      {
        yield return new WaitForAll(
        new IEnumerator[] {
          FireFelsLaser(false, Vector3.zero, 3f, felsLaser, UnityEngine.Random.Range(-150f, -180f)),
          felFootRight.ShootAtPlayer(1),
          felFootLeft.ShootAtPlayer(1)
        }
        );
      }
      if (!isDead)
      {
        yield return new WaitForSeconds(0.2f);
      }
      if (!isDead && felFootRight != null && felFootLeft != null)
      {
        yield return new WaitForAll(
        new IEnumerator[] {
          FireFelsLaser(false, Vector3.zero, 3f, felsLaser, UnityEngine.Random.Range(-180f, -210f)),
          felFootRight.ShootAtPlayer(1),
          felFootLeft.ShootAtPlayer(1)
        }
        );
      }
      if (!isDead)
      {
        yield return new WaitForSeconds(0.2f);
      }
      // One random angle aims both lasers symmetrically. For example, -195 gives the first laser
      // -195 and the second 195.
      float laserRange = UnityEngine.Random.Range(-180f, -210f);
      if (!isDead && felFootRight != null && felFootLeft != null)
      {
        yield return new WaitForAll(
        new IEnumerator[] {
          FireFelsLaser(false, Vector3.zero, 3f, felsLaser, laserRange),
          FireFelsLaser(false, Vector3.zero, 3f, felsSecondLaser, -laserRange),
          felFootRight.ShootRandomLeftOrRight(3),
          felFootLeft.ShootRandomLeftOrRight(3)
        }
        );
      }
      if (!isDead)
      {
        yield return new WaitForSeconds(6.5f);
      }
    }
  }

  public override void Damage(float damage)
  {
    // Between the phase switch and the start of Phase2, hits only flash.
    if (currentPhase == 2 && !phase2Started)
    {
      StartCoroutine("Flash");
      return;
    }
    health -= damage;
    UpdateHealthBar(health);
    // Only phase 1 can advance the phase, so this increment runs at most once.
    if (currentPhase == 1 && health <= PHASE_2_STARTING_HEALTH)
    {
      currentPhase++;
    }
    // The !isDead guard makes sure Death starts only once, even if more hits land afterwards.
    if (health <= 0 && !isDead)
    {
      isDead = true;
      circle.enabled = false;
      // Death and Flash are started by name, so these strings must match the method names.
      StartCoroutine("Death");
    }
    else
    {
      StartCoroutine("Flash");
    } 
  }

  private IEnumerator Flash()
  {
    // Two 35 ms on/off blinks, about 0.14 s in total.
    for (int i = 0; i < 2; i++)
    {
      sr.material.SetFloat("_FlashAmount", 1);
      yield return new WaitForSeconds(0.035f);
      sr.material.SetFloat("_FlashAmount", 0);
      yield return new WaitForSeconds(0.035f);
    }
  }

  private IEnumerator Death()
  {
    StartCoroutine(FadeOutFlapping());
    FadeOutHealthBar();
    // Expects at least two particle systems under the danger zone. Their order decides which ones
    // the wait below watches.
    ParticleSystem[] dangerZoneParticles = wispDangerZoneObj.GetComponentsInChildren<ParticleSystem>();
    dangerZoneParticles[0].Stop();
    dangerZoneParticles[1].Stop();
    wispDangerZoneObj.GetComponent<PolygonCollider2D>().enabled = false;
    wingsAnimator.SetBool("isClosed", false);
    animator.SetBool("isStill", false);
    whiteOutObj.GetComponent<FadeInHandler>().StartFadeOut();
    ParticleSystem[] whiteOutParticles = whiteOutObj.GetComponentsInChildren<ParticleSystem>();
    foreach (ParticleSystem particle in whiteOutParticles)
    {
      particle.Stop();
    }
    FadeOutBossMusic();
    ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
    // Three explosion bursts share the material's flash colour and differ only in the third
    // argument.
    explosionManager.SpawnExplosion(transform.position, 15, 0.2f, sr.material.GetColor("_FlashColor"));
    explosionManager.SpawnExplosion(transform.position, 15, 0.4f, sr.material.GetColor("_FlashColor"));
    explosionManager.SpawnExplosion(transform.position, 15, 0.7f, sr.material.GetColor("_FlashColor"));
    StartCoroutine(FadeFelOut());
    HandleWeaponPickups(dropRate, 12);
    HandleScore(score);
    // The danger zone is destroyed only after both particle systems have finished, so their
    // remaining particles play out.
    yield return new WaitUntil(() => !dangerZoneParticles[0].IsAlive() && !dangerZoneParticles[1].IsAlive());
    Destroy(wispDangerZoneObj);
    yield return new WaitForSeconds(5.5f);
    // The boss object is removed 5.5 s after the danger zone.
    Destroy(gameObject);
  }
}
