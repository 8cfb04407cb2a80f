/*
 * Runs a three-phase boss fight as a chain of coroutines, and also acts as the fly-in intro when
 * realDeathComet is assigned: that copy shakes the screen, spawns the real boss and removes
 * itself. The real boss spawns skulls, then loops a move, a skull volley and a random bullet
 * pattern, calling CheckForNextPhase after each pattern. Phase 2 adds tentacles and spearheads
 * until health falls further. Phase 3 detaches the torso and cycles a gun, crosses, swords and
 * tentacles. HeadShot and HeadStab hold a leaning pose until the animator's headShot flag is
 * cleared, and Damage drives every transition through the health, phase and isDead fields that the
 * loops poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class DeathComet : Boss
{

    /// <summary>
    /// Indexes into audio, which follows the order of the AudioSource components on this object:
    /// fly-in sound, human-face sound, move sound.
    /// </summary>
    private const int FLY_IN = 0, HUMAN_FACE = 1, MOVE = 2;
    private const int MAX_SKULLS = 8;
    private const int CROSSES_TO_SPAWN = 3;
    /// <summary>
    /// Phase 1 and 2 moves alternate between MID_POSITION and one of the two side points, and
    /// ResetHeadAndTorso returns the head to MID_POSITION.
    /// </summary>
    private static Vector3 LEFT_POSITION = new Vector3(-1.45f, 0.45f, 0), RIGHT_POSITION = new Vector3(1.45f, 0.45f, 0), MID_POSITION = new Vector3(0, 0.6f, 0);

    private Animator animator;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private ParticleSystem particleSystem;
    private AudioSource[] audio;
    private GameObject camera;
    private ScreenShake screenShake;
    private PostProcessProfile defaultProfile;
    private PostProcessVolume postProcessVolume;
    private DeathCometTorso deathCometTorso;

    /// <summary>
    /// Filled once by SpawnSkulls; nothing here removes entries, and RespawnSkulls revives these
    /// same skulls.
    /// </summary>
    private List<Skull> skulls = new List<Skull>();
    /// <summary>
    /// Health as read in Start, the base for CheckForNextPhase's 70% and 50% thresholds.
    /// </summary>
    private float maxHealth;

    public SpriteRenderer deathCometEyes;
    public GameObject realDeathComet;
    public GameObject skull;
    public GameObject tentacle;
    public GameObject tentacleAbove;
    public GameObject spearhead;
    public GameObject psychedelicParticleManager;
    public GameObject humanFace;
    public GameObject deathCometGun;
    public GameObject cross;
    public GameObject deathCometSword;
    public GameObject deathCometTinySword;
    public List<Vector3> tinySwordSpawnPoints;
    public SpriteRenderer torso;
    public ParticleSystem drips;
    public PostProcessProfile deathCometProfileOne;
    public PostProcessProfile deathCometProfileTwo;
    public List<UbhShotCtrl> ubhShots;
    public UbhShotCtrl headShot;
    public AudioClip audioClip;

    /// <summary>
    /// HeadStab clears it so the head holds still while it lunges; SineMovement checks it every
    /// fixed step.
    /// </summary>
    public bool enableSineMovment = true;
    /// <summary>
    /// Only CheckForNextPhase advances it, one step per call; RandomUBHShot and Phase2 read it to
    /// pick the next coroutine.
    /// </summary>
    public int phase = 1;
    public float score;

    /// <summary>
    /// Holds one volley of tiny swords between spawning and launch.
    /// </summary>
    private List<DeathCometSwordProjectile> tinySwords = new List<DeathCometSwordProjectile>();

    public DeathComet() {
        health = 50;
        isDead = false;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        particleSystem = GetComponent<ParticleSystem>();
        audio = GetComponents<AudioSource>();
        
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
        if (torso) {
            deathCometTorso = torso.gameObject.GetComponent<DeathCometTorso>();
        }
        postProcessVolume = camera.GetComponent<PostProcessVolume>();
        // Kept so Death can restore the camera's normal look after Phase 3 swaps in the comet
        // profiles.
        defaultProfile = postProcessVolume.profile;

        maxHealth = health;

        // An object with realDeathComet set only plays the intro; the fight starts only on an
        // instance without it.
        if (realDeathComet)
        {
            StartCoroutine("FlyIn");
        } else {
            DisplayHealthBar();
            DisplayBossName();
            PlayBossMusic(audioClip, 0.25f);
            StartCoroutine("SpawnSkulls");
        }      
    }

    /*
     * Intro coroutines
     */
    IEnumerator FlyIn()
    {
        audio[FLY_IN].Play();
        screenShake.TriggerPriorityShake(10, 0.025f);
        // Volume rises from 0 to 0.5 in 0.01 steps, 0.1 s apart, taking about five seconds; the
        // later loop brings it back down to 0.02 at the same rate.
        for (float i = 0; i <= 0.5f; i += 0.01f)
        {
            audio[FLY_IN].volume = i;
            yield return new WaitForSeconds(0.1f);
        }
        screenShake.TriggerPriorityShake(2, 0.02f);
        yield return new WaitForSeconds(2);
        screenShake.TriggerPriorityShake(10f, 0.015f);
        for (float i = 0.5f; i >= 0.02f; i -= 0.01f)
        {
            audio[FLY_IN].volume = i;
            yield return new WaitForSeconds(0.1f);
        }
        screenShake.TriggerPriorityShake(2, 0.01f);
        yield return new WaitForSeconds(2);
        screenShake.TriggerPriorityShake(1f, 0.005f);
        // The real boss appears at the intro's position; Stop halts emission and the sprite is
        // hidden, so the two-second wait lets particles already emitted play out before this
        // object is destroyed.
        Instantiate(realDeathComet, transform.position, Quaternion.identity);
        particleSystem.Stop();
        sr.enabled = false;
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
    }

    IEnumerator SpawnSkulls()
    {
        yield return new WaitForSeconds(1);

        // Each skull gets an origin angle of i × 0.8, so the eight skulls get 0, 0.8, … 5.6, all
        // around this transform.
        float angle = .8f;
        for (int i = 0; i < MAX_SKULLS; i++)
        {
            Skull spawnSkull = Instantiate(skull, transform.position, Quaternion.identity).GetComponent<Skull>();
            spawnSkull.SetOriginAngle(i * angle, transform.position, gameObject.transform);
            skulls.Add(spawnSkull);
        }

        // Starts the phase 1 loop FlyToNewPositon → ShootSkulls → RandomUBHShot → back; the true
        // arguments keep the chain going.
        StartCoroutine("FlyToNewPositon", true);
    }

    /*
     * Phase 1 coroutines
     */

    IEnumerator FlyToNewPositon(bool shootSkulls)
    {
        Vector3 direction = MID_POSITION;
        // Near x = 0 the boss picks a side at random (int Range(0, 2) yields 0 or 1); anywhere
        // else it heads back to the middle, so moves go centre, side, centre.
        if (transform.position.x < 0.1f && transform.position.x > -0.1f) {
            direction = UnityEngine.Random.Range(0, 2) == 0 ? LEFT_POSITION : RIGHT_POSITION;
        }

        audio[MOVE].Play();
        // Twenty-five steps, each waiting 0.01 s and passing the growing i to
        // HandleStraightLineMove from the current position.
        for (float i = 0; i < 0.25f; i += 0.01f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        // Phase 2 passes false because it schedules its own skull volleys.
        if (shootSkulls) {
            StartCoroutine("ShootSkulls", true);
        }
    }

    IEnumerator FlyToGivenPositon(Vector3 givenPosition)
    {
        audio[MOVE].Play();
        // Same stepping as FlyToNewPositon, but to a given point and with nothing chained
        // afterwards.
        for (float i = 0; i<0.25f; i += 0.01f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, givenPosition, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator ShootSkulls(bool randomShot)
    {
        // Only live skulls that are not already attacking are told to shoot, so a skull mid-attack
        // is not restarted.
        List<Skull> activeSkulls = GetListOfActiveNonShootingSkulls();
        foreach (Skull x in activeSkulls)
        {
            x.StartShoot();
        }

        yield return new WaitForSeconds(2);
        // Only phase 1 chains into a bullet pattern, two seconds after the skulls fire.
        if (randomShot) {
            StartCoroutine("RandomUBHShot");
        }
    }

    IEnumerator RandomUBHShot()
    {
        deathCometEyes.enabled = true;
        // With int arguments the upper bound is excluded, so the pick is always a valid index into
        // ubhShots.
        int shotToStart = UnityEngine.Random.Range(0, ubhShots.Count);
        ubhShots[shotToStart].StartShotRoutine();
        while (ubhShots[shotToStart].shooting)
        {
            yield return new WaitForSeconds(.1f);
        }

        deathCometEyes.enabled = false;
        // The phase check comes after a full pattern, so phase 1 ends only between attacks.
        CheckForNextPhase();
        if (phase == 1) {
            StartCoroutine("FlyToNewPositon", true);
        }
        else
        {
            StartCoroutine("Phase2");
        }
    }

    /*
     * Phase 2 coroutines
     */

    IEnumerator Phase2()
    {
        Instantiate(psychedelicParticleManager, Vector3.zero, Quaternion.identity);

        // Revives the skulls before the boss moves back to the centre.
        RespawnSkulls();
        StartCoroutine("FlyToGivenPositon", MID_POSITION);
        // Each round takes about seven seconds: 3 to 6 tentacles (the int Range excludes 7) and a
        // spearhead pair, then a move, then a skull volley, then the phase check.
        while (!isDead && phase == 2)
        {
            SpawnTentacles(UnityEngine.Random.Range(3, 7));
            SpawnSpearheads();
            yield return new WaitForSeconds(2);
            StartCoroutine("FlyToNewPositon", false);
            yield return new WaitForSeconds(2);
            StartCoroutine("ShootSkulls", false);
            yield return new WaitForSeconds(3);
            CheckForNextPhase();
        }
        
        // Leaving the loop while alive means CheckForNextPhase has set phase 3.
        if (!isDead) {
            StartCoroutine("Phase3");
        }
    }

    /*
     * Phase 3 coroutines
     */
    IEnumerator Phase3()
    {
        // The collider stays off through the move and the change of form, so the boss takes no
        // hits until it is re-enabled below.
        circle.enabled = false;
        StartCoroutine("FlyToGivenPositon", MID_POSITION);

        yield return new WaitForSeconds(5);
        postProcessVolume.profile = deathCometProfileOne;

        screenShake.TriggerPriorityShake(1.1f, .05f);
        // Each skull not yet dead takes 10 damage as the face appears.
        DestroySkulls();
        Instantiate(humanFace, transform.position, Quaternion.identity);
        audio[HUMAN_FACE].Play();

        sr.enabled = false;
        drips.Stop();
        
        yield return new WaitForSeconds(0.9f);
        postProcessVolume.profile = deathCometProfileTwo;

        sr.enabled = true;
        torso.enabled = true;

        drips.Play();
        particleSystem.Play();
        torso.gameObject.GetComponent<ParticleSystem>().Play();
        // The unparented torso no longer follows the head, so ResetHeadAndTorso places it in world
        // coordinates.
        torso.gameObject.transform.parent = null;
        deathCometTorso.isDisconnected = true;

        circle.enabled = true;

        // Each pass spawns a gun, then two half-cycles of three crosses, targeted tentacles and a
        // tiny-sword volley, with a large sword between them; spawns check isDead because the
        // waits are long.
        while (!isDead)
        {
            GameObject deathCometGunObj = Instantiate(deathCometGun, transform.position + new Vector3(-0.85f, -0.095f, 0), Quaternion.identity);
            deathCometGunObj.GetComponent<DeathCometGun>().deathComet = this;
            yield return new WaitForSeconds(3);

            for (int i = 0; i < CROSSES_TO_SPAWN && !isDead; i++)
            {
                yield return new WaitForSeconds(6);
                // Even i spawns on the left (x −1.7 to −1) and odd i on the right (x 1 to 1.7), so
                // the crosses go left, right, left, at heights 0 to 0.5.
                Vector3 spawnPoint = new Vector3(i % 2 == 0 ? UnityEngine.Random.Range(-1.7f, -1f) : UnityEngine.Random.Range(1.7f, 1f), UnityEngine.Random.Range(0f, .5f), 0);
                if (!isDead) {
                    Instantiate(cross, spawnPoint, Quaternion.identity);
                }
            }

            yield return new WaitForSeconds(8);
            if (!isDead) {
                // Clearing headShot ends the wait loop of a running HeadShot or HeadStab, which
                // then calls ResetHeadAndTorso.
                animator.SetBool("headShot", false);
                StartCoroutine("SpawnTargetedTentacles", 3);
            }

            yield return new WaitForSeconds(.5f);
            if (!isDead) {
                StartCoroutine("SpawnSwords");
            }

            yield return new WaitForSeconds(6);
            if (!isDead) {
                // The large sword appears only in the first half-cycle, at a fixed point and
                // turned 90 degrees.
                Instantiate(deathCometSword, new Vector3(1.3f, 0.2f, 0), Quaternion.Euler(0,0,90));
            }

            yield return new WaitForSeconds(3);

            for (int i = 0; i < CROSSES_TO_SPAWN && !isDead; i++)
            {
                yield return new WaitForSeconds(6);
                Vector3 spawnPoint = new Vector3(i % 2 == 0 ? UnityEngine.Random.Range(-1.7f, -1f) : UnityEngine.Random.Range(1.7f, 1f), UnityEngine.Random.Range(0f, .5f), 0);
                if (!isDead) {
                    Instantiate(cross, spawnPoint, Quaternion.identity);
                }
            }

            yield return new WaitForSeconds(8);
            if (!isDead) {
                animator.SetBool("headShot", false);
                StartCoroutine("SpawnTargetedTentacles", 3);
            }

            yield return new WaitForSeconds(.5f);
            if (!isDead) {
                StartCoroutine("SpawnSwords");
            }
            
            yield return new WaitForSeconds(6);


        }
    }

    public void StartHeadShot() {
        StartCoroutine("HeadShot");
    }

    IEnumerator HeadShot()
    {
        // Setting the flag first lets Phase3 end the pose later by clearing it.
        animator.SetBool("headShot", true);
        Damage(5);
        headShot.StartShotRoutine();
        // Targets are fixed from the starting positions: the head drops 0.35 and moves 0.2 right
        // while tilting to −20 degrees, and the torso follows a smaller offset. With i rising by
        // 0.02 the lean takes 50 steps and stops early if the boss dies.
        Vector3 destination = transform.position + new Vector3(0.2f, -0.35f, 0);
        Vector3 torsoDestination = deathCometTorso.transform.position + new Vector3(0.05f, -0.125f, 0);
        for (float i = 0; i<1f && !isDead; i += 0.02f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -20), i);
            deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation, Quaternion.Euler(0, 0, -4), i);
            deathCometTorso.transform.position = BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
            yield return new WaitForSeconds(0.001f);
        }

        // Holds the pose until the flag is cleared, then returns head and torso.
        while (animator.GetBool("headShot"))
        {
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("ResetHeadAndTorso");
    }

    public void StartHeadStab()
    {
        StartCoroutine("HeadStab");
    }

    IEnumerator HeadStab()
    {
        animator.SetBool("headShot", true);
        Damage(5);
        headShot.StartShotRoutine();
        screenShake.TriggerPriorityShake(0.25f, .05f);
        // Unlike HeadShot, the bob stops through the two-second pause and the lean, which goes
        // left and tilts to +20 degrees, and resumes afterwards.
        enableSineMovment = false;

        yield return new WaitForSeconds(2);

        Vector3 destination = transform.position + new Vector3(-0.2f, -0.35f, 0);
        Vector3 torsoDestination = deathCometTorso.transform.position + new Vector3(0.05f, -0.125f, 0);
        for (float i = 0; i < 1f && !isDead; i += 0.02f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 20), i);
            deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation, Quaternion.Euler(0, 0, -4), i);
            deathCometTorso.transform.position = BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
            yield return new WaitForSeconds(0.001f);
        }

        enableSineMovment = true;

        while (animator.GetBool("headShot"))
        {
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("ResetHeadAndTorso");
    }

    IEnumerator ResetHeadAndTorso()
    {
        Vector3 destination = MID_POSITION;
        // A world position, since Phase 3 unparents the torso.
        Vector3 torsoDestination = new Vector3(0, -0.2f, 0);
        for (float i = 0; i<1f && !isDead; i += 0.02f) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), i);
            deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation, Quaternion.Euler(0, 0, 0), i);
            deathCometTorso.transform.position = BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator SpawnSwords()
    {
        for (int i = 0; i < tinySwordSpawnPoints.Count; i++)
        {
            // Each point gets a turn of i × 45 degrees; the third point (i = 2), for example, gets
            // 90.
            float rotation = i == 0 ? 0 : i * 45;
            tinySwords.Add(Instantiate(deathCometTinySword, transform.position + tinySwordSpawnPoints[i], Quaternion.Euler(0, 0, rotation)).GetComponent<DeathCometSwordProjectile>());
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        // Every sword in the volley launches at once, half a second after the last one appears.
        foreach (DeathCometSwordProjectile sword in tinySwords)
        {
            sword.StartTinySwordMovement();
        }
        // A fresh list, so a later volley does not relaunch these swords.
        tinySwords = new List<DeathCometSwordProjectile>();
    }

    private void RespawnSkulls()
    {
        skulls.ForEach(skull => skull.Respawn());
    }

    private void DestroySkulls()
    {
        skulls.ForEach(skull => {
            if (!skull.isDead) {
                skull.Damage(10f);
            }
        });
    }

    private void SpawnTentacles(int numberOfTentacles)
    {
        for (int i = 0; i < numberOfTentacles; i++)
        {
            Instantiate(tentacle, new Vector3(-5, 5, 0), Quaternion.identity);
        }
    }

    private IEnumerator SpawnTargetedTentacles(int numberOfTentacles)
    {
        for (int i = 0; i < numberOfTentacles; i++)
        {
            Instantiate(tentacleAbove, new Vector3(0, 5, 0), Quaternion.identity);
            yield return new WaitForSeconds(2);
        }
    }
    private void SpawnSpearheads()
    {
        // One random point on the right, x 0.3 to 1.5 and y 1.5 to 4, is mirrored across x = 0,
        // giving for example (0.9, 2) and (−0.9, 2).
        Vector3 spawnPoint = new Vector3(UnityEngine.Random.Range(0.3f, 1.5f), UnityEngine.Random.Range(1.5f, 4f), 0);
        Instantiate(spearhead, spawnPoint, Quaternion.identity);
        Instantiate(spearhead, new Vector3(-spawnPoint.x, spawnPoint.y, 0), Quaternion.identity);
    }

    private void CheckForNextPhase()
    {
        if (!isDead)
        {
            // With a maxHealth of 50, phase 2 starts at 35 health or less and phase 3 at 25 or
            // less. The else-if moves at most one phase per call, so a big drop during phase 1
            // still passes through phase 2.
            if (maxHealth * .7 >= health && phase == 1)
            {
                phase = 2;
            }
            else if (maxHealth * .5 >= health && phase == 2)
            {
                phase = 3;
            }
        }
    }

    private List<Skull> GetListOfActiveNonShootingSkulls()
    {
        List<Skull> activeNonShootingSkulls = new List<Skull>();
        foreach (Skull skull in GetListOfActiveSkulls())
        {
            if (!skull.isAttacking && !skull.isDead)
            {
                activeNonShootingSkulls.Add(skull);
            }
        }
        return activeNonShootingSkulls;
    }

    private List<Skull> GetListOfActiveSkulls()
    {
        List<Skull> activeSkulls = new List<Skull>();
        foreach (Skull skull in skulls)
        {
            // The bare reference test drops null entries and entries whose objects Unity has
            // destroyed.
            if (skull && !skull.isDead)
            {
                activeSkulls.Add(skull);
            }
        }
        return activeSkulls;
    }

    private List<Skull> GetListOfAllSkulls()
    {
        List<Skull> allSkulls = new List<Skull>();
        foreach (Skull skull in skulls)
        {
            // Same existence test, but dead skulls are kept.
            if (skull)
            {
                allSkulls.Add(skull);
            }
        }
        return allSkulls;
    }

    void FixedUpdate()
    {
        // Only the real boss bobs; the intro object, which has realDeathComet set, does not.
        if (!isDead && this.realDeathComet == null)
        {
            SineMovement();
        }
    }

    void SineMovement()
    {
        if (enableSineMovment) {
            // The step follows sin(2t), so the bob repeats every π seconds (about 3.14 s), moving
            // at most 0.0025 per fixed step.
            transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2f * Time.time), 0));
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        UpdateHealthBar(health);
        // isDead makes the death branch run once even if more hits arrive, and the collider goes
        // off at once.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            
            FadeOutHealthBar();
            circle.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine("Death");
        } else {
            StartCoroutine("Flash");   
        }
    }

    private IEnumerator Flash()
    {
        // Two flashes, each 0.035 s on and 0.035 s off, about 0.14 s in all.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);   
        }
    }

    IEnumerator Death()
    {
        // Restores the profile saved in Start, undoing Phase 3's swaps.
        postProcessVolume.profile = defaultProfile;

        FadeOutBossMusic();
        // The score and pickups are awarded here alone, once, as the comet dies.
        HandleWeaponPickups(dropRate, 5);
        HandleScore(score);

        skulls.ForEach(skull => Destroy(skull.gameObject));

        ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
        explosionManager.SpawnExplosion(transform.position, 20, 0.2f, sr.material.GetColor("_FlashColor"));
        explosionManager.SpawnExplosion(torso.gameObject.transform.position, 20, 0.25f, sr.material.GetColor("_FlashColor"));
        
        // The torso is no longer a child after Phase 3, so its particle system is added by hand.
        List<ParticleSystem> particlesToDisable = GetComponentsInChildren<ParticleSystem>().ToList<ParticleSystem>();
        particlesToDisable.Add(torso.gameObject.GetComponent<ParticleSystem>());

        PsychedelicManager psychedelic = FindObjectOfType<PsychedelicManager>();
        if (psychedelic) {
            psychedelic.StopGeneratingParticles();
        }

        particlesToDisable.ForEach(particle => particle.Stop());

        List<UbhShotCtrl> ubhShotsToStop = new List<UbhShotCtrl>();
        ubhShotsToStop.AddRange(ubhShots);
        ubhShotsToStop.Add(headShot);
        // Stops every bullet pattern, the head's included, so no fire continues during the fade.
        ubhShotsToStop.ForEach(ubhShot => ubhShot.StopShotRoutine());

        // Alpha falls from 1.0 to 0 in eleven 0.1 s steps for head and torso; the eyes fade the
        // same way a second later.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            torso.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1);

        for (int i = 10; i >= 0; i--)
        {
            deathCometEyes.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        // Expects a DeathCometManager in the scene and destroys its object before this one.
        DeathCometManager deathCometManager = FindObjectOfType<DeathCometManager>();
        Destroy(deathCometManager.gameObject);

        Destroy(this.gameObject);
    }

}
