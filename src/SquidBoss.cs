/*
 * A Unity boss enemy that enters by swaying down the screen, then runs its attacks one at a time
 * in a shuffled order, then leaves and re-enters in a loop. Start caches components and starts the
 * looping FadeIn coroutine. FadeIn launches each attack coroutine by name and polls
 * currentMoveSetCompleted, which each attack sets when it finishes. Update moves the body toward
 * the target stored by MoveSetup, keeps the orbiting eyes centred on it and applies the circling
 * wobble. Once health falls to 30% of its starting value, the remaining attacks are skipped and a
 * final-form object is spawned, and this object is parented to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Audio sources are indexed up to sounds[8], so the object needs at least nine AudioSource
/// components, in the order those indices expect.
/// </summary>
public class SquidBoss : Boss {
    // Squid boss can spawn a few different projectiles
    // First, its eyes that it spits out for certain phases. 
    // Sine spreads, i.e. similar to the AK sine spreads but on tiny sine spreads
    // Big lasers, where you absolutely need to swap weapons to bounce it back off

    //blackout prefab for the sine wave attack
    public GameObject blackout;

    //prefab for the cool laser glow
    public GameObject laserGlow;

    //prefab for the eyes here
    public GameObject theEye;

    //prefab for the pink eye before they "debut"
    public GameObject pinkEye;

    //prefab for the sine wave spread
    public GameObject sineSpread;

    //prefab for the bigger spread
    public GameObject dumbSpread;

    //prefab for the biggest spread
    public GameObject bigSpread;

    //prefab for the fade animation when moving
    public GameObject squidBossFade;

    //prefab for spider eggs
    public GameObject spiderEggs;

    //prefab for angry eye
    public GameObject angryEye;

    //prefabs for different squid body types
    public GameObject squid;
    public GameObject squidMed;

    // The lasers!
    public EnemyLaser laserScript;
    public EnemyLaser laserScript1;
    public EnemyLaser laserScript2;

    //spread shoot point
    public Transform spreadShootPoint;

    //prefab for the squid boss flyer warning
    public GameObject squidBossFlyerWarning;

    //explosions
    public GameObject[] explosions;

    //enemy
    public GameObject finalForm;

    /// <summary>
    /// Shot controller fired repeatedly by BigWaveSpread.
    /// </summary>
    public UbhShotCtrl multiShot;
    public UbhShotCtrl eyeBallShot;

    // Private values
    private Rigidbody2D rb;
    public float thrust = 5.0f;
    public float fallSpeed = 2.5f;
    public float moveSpeed = 5.0f;
    /// <summary>
    /// currentMoveSetCompleted is the handshake between FadeIn and the running attack: FadeIn
    /// clears it before starting a move, and the move sets it when done. hasSpawnedFinalForm
    /// decides whether Damage still lowers health below the 30% threshold.
    /// </summary>
    bool isFalling = true, firstSpawn = true, isMoving, isCircling, 
        hasSpawnedFinalForm = false, currentMoveSetCompleted = false;
    SpriteRenderer sr;
    CircleCollider2D circle;
    Animator animator;
    /// <summary>
    /// Always eight slots. SpawnEyes and SpawnFastEyes overwrite them, and destroyed entries read
    /// as false in the loops that use them.
    /// </summary>
    GameObject[] eyes;
    GameObject finalFormObj;
    /// <summary>
    /// Per-frame step used by CircleMovement. At 60 frames per second, 0.0025 per frame is 0.15
    /// units per second along a heading that turns at 2 radians per second, giving a circle of
    /// about 0.075 units radius.
    /// </summary>
    float circleIntensity = 0.0025f;
    /// <summary>
    /// fade is the alpha step of the fade-out loops (4 × 0.25 = 1 down to 0). startTime and
    /// distance feed the move fraction in MoveTo, and maxHealth is the base for the 30% threshold.
    /// </summary>
    float startTime, distance, fade = 0.25f, maxHealth;
    /// <summary>
    /// Start and end points of the current MoveTo interpolation, set together in MoveSetup.
    /// </summary>
    Vector3 startPosition, moveHere;
    GameObject player;
    GameObject spawnedBlackout;
    AudioSource[] sounds;
    GameObject camera;
    public float score;

    /// <summary>
    /// With health 250, Start copies it into maxHealth, so the 30% threshold used throughout is 75.
    /// </summary>
    public SquidBoss() {
        health = 250f;
        isDead = false;
    }

    // Start is called before the first frame update
    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        // Every AudioSource on the object, in component order, so sounds[i] depends on that order.
        sounds = GetComponents<AudioSource>();

        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        // Snapshot taken before any damage, so every later threshold check compares against the
        // starting health.
        maxHealth = health;
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic();

        // Runs alongside the attack loop and stops by itself once the boss dies or reaches the
        // final-form threshold.
        StartCoroutine("Screech");
        eyes = new GameObject[8];

        //default spawn
        StartCoroutine("FadeIn");
    }

    /// <summary>
    /// Plays the first screech right away, then every 5 to 10 seconds plays one of sounds[0] to
    /// sounds[2], the integer Range having an exclusive upper bound.
    /// </summary>
    IEnumerator Screech() {
        sounds[0].Play();

        float randomTime;
        // Checked only after each wait, so one more wait may pass after the threshold is crossed
        // before the loop ends.
        while (!isDead && health > maxHealth * 0.3f) {
            randomTime = Random.Range(5.0f, 10.0f);
            yield return new WaitForSeconds(randomTime);

            if (sr.color.a > 0 && !isDead) {
                // Skipped while the renderer's colour alpha is zero or the boss is dead.
                sounds[Random.Range(0, 3)].Play();
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // Nothing moves while paused, including move interpolation, so a move resumes from its
        // elapsed time when unpaused.
        if (GameIsPaused()) { return; }

        if (!isDead) { 
            UpdateEyes();
            MoveTo();
            CircleMovement(isCircling);
        } else {
            // After death the boss is parented to the final form and is pinned to its position
            // each frame.
            if (transform) transform.position = finalFormObj.transform.position;
        }
    }

    // Fades the squid body out into oblivion
    IEnumerator FadeOutBody() {
        // Alpha steps 1.0, 0.75, 0.5, 0.25, 0 at 0.1-second intervals, about half a second in all.
        // The Fast variant does the same at 0.01-second steps.
        for (int i = 4; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, fade * i);
            yield return new WaitForSeconds(.1f);
        }
    }

    // quickly fades out the body
    IEnumerator FadeOutBodyFast() {
        for (int i = 4; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, fade * i);
            yield return new WaitForSeconds(.01f);
        }
    }

    // fades the squid body back in
    IEnumerator FadeInBody() {
        // Eleven alpha steps from 0 to 1.0 in tenths, about 1.1 seconds. FadeInBodyFast is the
        // same at 0.01-second steps and is used when a move ends.
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(.1f);

        }
    }

    // quickly fades the squid body back in
    IEnumerator FadeInBodyFast() {
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(.01f);
        }
    }

    /// <summary>
    /// Entry phase and attack loop. Each pass ends either by starting FadeOut, which calls FadeIn
    /// again, or by spawning the final form.
    /// </summary>
    IEnumerator FadeIn() {
        // The first spawn keeps the scene position. Later spawns drop in again from a random x in
        // [-1.4, 1.4] at y 1.8.
        if (!firstSpawn) {
            transform.position = new Vector3(Random.Range(-1.4f, 1.4f), 1.8f, 0);
            isFalling = true;
        } else {
            firstSpawn = false;
        }

        // Two chained Bezier segments of 0.75 units each, so the body ends about 1.5 units below
        // where it started, e.g. from y 1.8 to about 0.3.
        StartCoroutine("BezierFall");

        //fade in the body and eyes
        StartCoroutine("FadeInBody");
        theEye.SendMessage("PublicFadeIn");
        circle.enabled = true;

        // Spawns cool pink eyes after boss enters
        SpawnEyes();

        // "falling" phase
        yield return new WaitForSeconds(8.0f); //enter for 8 seconds

        // After falling phase no more falling
        isFalling = false;

        // Five shuffled attacks followed by FadeOut, so six entries.
        string[] moveset = GenerateMoveset(); // generate movementset
        for (int i = 0; i < moveset.Length; i++) {
            if (health > maxHealth * 0.3f) {
                currentMoveSetCompleted = false;
                // The wait below is skipped for FadeOut, which never sets currentMoveSetCompleted.
                // FadeIn falls through to the threshold check while FadeOut runs on. If health
                // drops mid-loop, the remaining entries, FadeOut included, are skipped.
                StartCoroutine(moveset[i]);

                // Wait for movement
                while (!currentMoveSetCompleted && (moveset[i] != "FadeOut")) {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        // Spawn final form
        if (health <= maxHealth * 0.3f) {
            // Collider and eyes go first so the boss can no longer be hit while the final form
            // takes over. The final form receives the remaining health through Init.
            circle.enabled = false;
            KillEyes();
            finalFormObj = Instantiate(finalForm, transform.position, Quaternion.identity);
            hasSpawnedFinalForm = true;
            // From here Update pins this object to the final form once isDead is set.
            transform.parent = finalFormObj.transform;
            finalFormObj.GetComponent<SquidBossFinalForm>().Init(health);

            StartCoroutine("SpawnExplosions", 15);
        }
    }

    public void HideSquidBoss() {
        theEye.GetComponent<SpriteRenderer>().enabled = false;
        sr.enabled = false;
    }

    // Shuffles the attacks and always ends with the fade out
    public string[] GenerateMoveset() {
        // Names must match the IEnumerator methods exactly, because FadeIn starts them with the
        // string form of StartCoroutine.
        List<string> movePool = new List<string>();
        movePool.Add("LayEggs");
        movePool.Add("SineWaveSpread");
        movePool.Add("BigWaveSpread");
        movePool.Add("BigBulletSpread");
        movePool.Add("RaycastLasers");
        // Take with the full count keeps all five entries, so only the order changes.
        movePool = movePool.Shuffle().Take(movePool.Count).ToList();
        // Added after shuffling so the leave-and-reenter step is always last.
        movePool.Add("FadeOut");
        return movePool.ToArray();
    }

    // Flies off to space in bad 2005 animation
    IEnumerator FlyUp() {
        animator.SetBool("isMoving", true);
        // Steps along the local up axis every 0.05 seconds until y reaches 2.0, above the area
        // where the boss fights.
        while (transform.position.y < 2.0f) {
            transform.position += transform.up * Time.deltaTime * 3.0f;
            yield return new WaitForSeconds(0.05f);
        }
        animator.SetBool("isMoving", false);
    }

    // Fade out for sine wave spreads / transition to bullethell
    IEnumerator FadeOut() {
        // A dead boss skips the whole exit, so FadeIn is not restarted.
        if (!isDead) {
            theEye.SendMessage("PublicFadeOut");

            //kill eyes on way out!
            if (eyes != null && eyes.Length > 0) KillEyes();

            // FlyUp and the body fade run alongside the warning spawns below. The collider is off
            // so the boss can't be hit while leaving.
            StartCoroutine("FlyUp");
            StartCoroutine("FadeOutBody");
            circle.enabled = false;

            // Spawn fifteen flyer warning objects, then FadeIn again
            List<GameObject> waveObjs = new List<GameObject>();
            // Five rounds of three warnings, in the left band [-1.7, -1.0], the middle band [-0.9,
            // 0.9] and the right band [1.0, 1.7], all at y -1.0: fifteen objects over 5 × 1.3 =
            // 6.5 seconds.
            for (var i = 0; i < 5; i++) {
                waveObjs.Add(Instantiate(squidBossFlyerWarning, 
                    new Vector3(Random.Range(-1.7f, -1.0f), -1.0f, 0.0f), 
                    Quaternion.identity));

                yield return new WaitForSeconds(.3f);

                waveObjs.Add(Instantiate(squidBossFlyerWarning, 
                    new Vector3(Random.Range(-0.9f, 0.9f), -1.0f, 0.0f), 
                    Quaternion.identity));


                yield return new WaitForSeconds(.3f);

                waveObjs.Add(Instantiate(squidBossFlyerWarning, 
                    new Vector3(Random.Range(1.0f, 1.7f), -1.0f, 0.0f), 
                    Quaternion.identity));

                yield return new WaitForSeconds(.7f);
            }

            // wait until all the objects are dead (that way they can be shot)
            while (LoopWhileAlive(waveObjs)) {
                // Re-entry waits until every warning object has been destroyed, checked every half
                // second.
                yield return new WaitForSeconds(.5f);
            }

            animator.SetBool("isMoving", false);
            StartCoroutine("FadeIn");
        }
    }

    // Spawn squid boss again
    IEnumerator Spawn() {
        // Restarts the entrance after a four-second delay.
        yield return new WaitForSeconds(4.0f);
        StartCoroutine("FadeIn");
    }

    IEnumerator SineWaveSpread() {
        // Recentres only when more than one unit from the origin, then polls isMoving until MoveTo
        // reports arrival.
        if (Vector3.Distance(transform.position, Vector3.zero) > 1.0f) {
            MoveToPosition(Vector3.zero);
        }
        while (isMoving) yield return new WaitForSeconds(0.1f);

        if (!isDead) {
            // Darken the screen
            spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);
            yield return new WaitForSeconds(0.1f); // wait till above gets good on screen

            animator.SetBool("isWiggling", true);

            theEye.SendMessage("Roll", true);

            // Reset each time because BigWaveSpread uses the same field.
            circleIntensity = 0.0025f; // diff circle dictated by amplitude of output 

            isCircling = true;
            // Eight volleys of eight bursts, 0.175 seconds apart: 64 bursts of 8 projectiles, over
            // 11 seconds. The target is re-read from the player once per volley with up to 0.1 of
            // sideways jitter, so each volley aims where the player was when it began.
            for (int i = 0; i < 8; i++) {
                Vector3 playerPosition = player.transform.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.0f, 0.0f);
                for (int j = 0; j < 8; j++) {

                    // instantiate then move
                    InstantiateSineWaveSpread(playerPosition);

                    yield return new WaitForSeconds(0.175f);
                }
            }
            theEye.SendMessage("Roll", false);

            animator.SetBool("isWiggling", false);
            spawnedBlackout.SendMessage("StartFadeOut");

            isCircling = false;
            yield return new WaitForSeconds(1.5f);

            currentMoveSetCompleted = true;
        }
    }

    void InstantiateSineWaveSpread(Vector3 point) {
        if (!isDead) {
            sounds[5].Play();

            // Eight spawn points along y 1.2 at x = ±2, ±1.5, ±1 and ±0.5, none at 0, all sent the
            // same target point.
            GameObject newObj = Instantiate(sineSpread, new Vector3(-2f, 1.2f, 0), Quaternion.identity);
            newObj.SendMessage("Init", point);

            GameObject newObj2 = Instantiate(sineSpread, new Vector3(-1.5f, 1.2f, 0), Quaternion.identity);
            newObj2.SendMessage("Init", point);

            GameObject newObj3 = Instantiate(sineSpread, new Vector3(1.0f, 1.2f, 0), Quaternion.identity);
            newObj3.SendMessage("Init", point);

            GameObject newObj4 = Instantiate(sineSpread, new Vector3(0.5f, 1.2f, 0), Quaternion.identity);
            newObj4.SendMessage("Init", point);

            GameObject newObj5 = Instantiate(sineSpread, new Vector3(-0.5f, 1.2f, 0), Quaternion.identity);
            newObj5.SendMessage("Init", point);

            GameObject newObj8 = Instantiate(sineSpread, new Vector3(-1.0f, 1.2f, 0), Quaternion.identity);
            newObj8.SendMessage("Init", point);

            GameObject newObj6 = Instantiate(sineSpread, new Vector3(1.5f, 1.2f, 0), Quaternion.identity);
            newObj6.SendMessage("Init", point);

            GameObject newObj7 = Instantiate(sineSpread, new Vector3(2f, 1.2f, 0), Quaternion.identity);
            newObj7.SendMessage("Init", point);
        }
    }

    void CircleMovement(bool isCircling) {
        if (isCircling) {
            // Translate adds a fixed step per frame rather than a time-scaled one, so the circle's
            // size depends on frame rate.
            transform.Translate(new Vector3(circleIntensity * Mathf.Cos(2.0f * Time.time), circleIntensity * Mathf.Sin(2.0f * Time.time), 0));
        }
    }

    IEnumerator BigWaveSpread() {
        if (!isDead) {
            isCircling = true;
            circleIntensity = 0.0025f;

            theEye.SendMessage("Roll", true);


            //blackout
            spawnedBlackout = Instantiate(blackout, Vector3.zero, Quaternion.identity);

            // FadeOut 
            StartCoroutine("FadeOutBody");

            // poopy spread code

            for (int i = 0; i < 9; i++) {
                // Nine shots one second apart. The body fades out first and fades back in after
                // currentMoveSetCompleted is set.
                multiShot.StartShotRoutine();
                yield return new WaitForSeconds(1.0f);
            }

            currentMoveSetCompleted = true;

            StartCoroutine("FadeInBody");
            spawnedBlackout.SendMessage("StartFadeOut");
            theEye.SendMessage("Roll", false);
            isCircling = false;
        }
    }

    void InstantiateBigWaveSpread(int i) {
        // Twenty-four bullets 15 degrees apart cover the full circle. The i argument rotates the
        // whole ring by 3 degrees per step, e.g. i = 2 gives 6, 21, …, 351.
        for (int j = 0; j < 24; j++) {
            if (!isDead) {
                sounds[3].Play();
                GameObject newObj = Instantiate(dumbSpread, 
                    spreadShootPoint.position, 
                    Quaternion.Euler(0, 0, j * 15f + i * 3));
                newObj.GetComponent<SpriteRenderer>().sortingOrder = 3;
                newObj.GetComponent<Spread>().useAfterSpread = false;
            }
        }
    }

    IEnumerator BigBulletSpread() {
        yield return new WaitForSeconds(0.5f); //wait sec

        for (int i = 0; i < 5; i++) {
            Move();
            while (isMoving) yield return new WaitForSeconds(0.1f);

            for (int j = 0; j < 2; j++) {
                //middle
                if (!isDead) {
                    // Picks the rotation range from the player's side: 0 to 90 degrees when the
                    // player is to the right, −90 to 0 when to the left.
                    if (player.transform.position.x > transform.position.x) {
                        Instantiate(bigSpread,
                            spreadShootPoint.position + new Vector3(Random.Range(-0.025f, 0.025f),
                            Random.Range(-0.025f, 0.025f), 0),
                            Quaternion.Euler(0, 0, Random.Range(0.0f, 90.0f)));

                    } else {
                        Instantiate(bigSpread,
                            spreadShootPoint.position + new Vector3(Random.Range(-0.025f, 0.025f),
                            Random.Range(-0.025f, 0.025f), 0),
                            Quaternion.Euler(0, 0, Random.Range(-90.0f, 0.0f)));
                    }
                }

                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(1.0f);

        currentMoveSetCompleted = true;
    }

    IEnumerator RaycastLasers() {
        laserScript.isFiring = true;
        laserScript1.isFiring = true;

        GameObject laserGlowObj = Instantiate(laserGlow, transform.position + new Vector3(0, 0.15f, 0), Quaternion.identity);
        laserGlowObj.transform.parent = transform;
        theEye.SendMessage("Blink", true);
        sounds[4].Play();
        // 180 steps of 0.025 seconds is 4.5 seconds. Dying breaks out early, but the cleanup after
        // the loop still runs.
        for (int i = 0; i < 180; i++) {//for 4.5 seconds 
            if (!isDead) {
                laserScript.UpdateTarget(2f);
                laserScript1.UpdateTarget(-2f);
            } else {
                break;
            }
            yield return new WaitForSeconds(.025f);
        }
        sounds[4].Stop();

        laserScript.isFiring = false;
        laserScript1.isFiring = false;

        Destroy(laserGlowObj);
        theEye.SendMessage("Blink", false);

        currentMoveSetCompleted = true;
    }

    IEnumerator LayEggs() {
        // Five relocations, each followed by 15 eggs 0.02 seconds apart and a 1.5-second pause.
        for (int i = 0; i < 5; i++) {
            Move();
            while (isMoving) yield return new WaitForSeconds(0.05f);
            // do coroutine stuff

            for (int j = 0; j < 15; j++) {
                if (!isDead) {
                    GameObject egg = Instantiate(spiderEggs, transform.position, Quaternion.identity);
                    egg.GetComponent<SpriteRenderer>().sortingOrder = -2;
                    // Eggs sort behind the body (order −2) and each gets a random value in
                    // [−0.899, 0.899] through Init.
                    egg.SendMessage("Init", Random.Range(-0.899f, 0.899f));

                    yield return new WaitForSeconds(0.02f);
                }
            }
            yield return new WaitForSeconds(1.5f);
        }

        currentMoveSetCompleted = true;
    }

    // Move the squid boss around
    private void Move() {
        // The two candidate ranges overlap on the left, so the right candidate can also land on
        // the left side. y is in [0.4, 0.8] for both.
        Vector3 left = new Vector3(Random.Range(-1.7f, -0.9f), Random.Range(0.4f, 0.8f));
        Vector3 right = new Vector3(Random.Range(-0.9f, 1.7f), Random.Range(0.4f, 0.8f));

        // Goes to whichever candidate is farther, which forces a visible move. For example, at x
        // −1.2 a left pick at −1.0 is about 0.2 away and a right pick at 1.0 about 2.2 away, so
        // the right one wins.
        if (Mathf.Abs(Vector3.Distance(left, transform.position)) > Mathf.Abs(Vector3.Distance(right, transform.position))) {
            MoveSetup(left);
        } else {
            MoveSetup(right);
        }
    }

    private void MoveToPosition(Vector3 position) {
        MoveSetup(position);
    }

    // inits the move and the animation
    void MoveSetup(Vector3 moveVector) {
        // MoveTo reads all four values from the next frame on, so they are set together before
        // anything else can observe isMoving.
        moveHere = moveVector;
        isMoving = true;
        StartCoroutine("FadeOutBodyFast");
        startTime = Time.time;
        distance = Vector3.Distance(transform.position, moveHere);
        startPosition = transform.position;
        sounds[7].Play();
    }

    // Moves the squid body around
    void MoveTo() {
        if (isMoving) {
            // The fraction grows at moveSpeed divided by distance per second. A 2-unit move at
            // speed 5 takes 0.4 seconds. Vector3.Lerp clamps overshoot to the target.
            float fracJourney = ((Time.time - startTime) * moveSpeed) / distance;
            transform.position = Vector3.Lerp(startPosition, moveHere, fracJourney);


            // On arrival the fade-in runs and the afterimages stop. Until then, one afterimage is
            // dropped each frame, 0.16 above the pivot.
            if (fracJourney >= 1.0f) {
                isMoving = false;
                StartCoroutine("FadeInBodyFast");
            } else {
                // leave a fading body behind while moving
                Instantiate(squidBossFade, transform.position + new Vector3(0, 0.16f), Quaternion.identity);
            }
        }
    }

    public void SpawnEyes() {
        if (!isDead) {
            // All eight start on the body. SendMessage then gives eye i the angle i × 0.8 (0, 0.8,
            // …, 5.6) and the current centre.
            eyes[0] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[1] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[2] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[3] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[4] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[5] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[6] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[7] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            for (var i = 0; i < eyes.Length; i++) {
                eyes[i].SendMessage("SetOriginAngle", i * 0.8f);
                eyes[i].SendMessage("SetCenter", transform.position);
            }
        }
    }

    public void SpawnFastEyes() {
        if (!isDead) {
            eyes[0] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[1] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[2] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[3] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[4] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[5] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[6] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            eyes[7] = Instantiate(pinkEye, transform.position, Quaternion.identity);
            for (var i = 0; i < eyes.Length; i++) {
                // Same layout as SpawnEyes, but it sets Eye fields directly, so it needs an Eye
                // component on the prefab.
                Eye e = eyes[i].GetComponent<Eye>();
                e.SetOriginAngle(i * 0.8f);
                e.SetCenter(transform.position);
                e.rotateSpeed = 2.5f;
                e.health = 10.0f;
                e.offsetModifier = 0.75f;
            }
        }
    }

    public void KillEyes() {
        for (var i = 0; i < eyes.Length; i++) {
            // The null-style check skips eyes already destroyed. Ten damage matches the 10 health
            // that SpawnFastEyes gives its eyes.
            if (eyes[i]) eyes[i].SendMessage("Damage", 10.0f);
        }
    }

    public void UpdateEyes() {
        for (var i = 0; i < eyes.Length; i++) {
            // Called every frame from Update so the orbit follows the body during moves and
            // circling.
            if (eyes[i]) eyes[i].SendMessage("UpdateCenter", transform.position);
        }
    }

    void Fall(bool falling) {
        if (falling) {
            // While falling, moves by fallSpeed along local y plus a 0.001-amplitude sideways
            // wobble keyed to height. Otherwise it hands off to SineFloat.
            transform.Translate(new Vector3(0f, fallSpeed, 0f));
            transform.Translate(0.001f * Mathf.Sin(9.0f * (transform.position.y)), 0.0f, 0.0f);
        } else {
            SineFloat();
        }
    }

    IEnumerator BezierFall() {
        for (int i = 0; i < 2; i++) {
            // Each segment is rebuilt from the current position, so the second one continues from
            // where the first ended. Ratio steps of 0.005 give about 200 yields per segment.
            Vector3[] vectors = GetBezierSineCurve();
            for (float ratio = 0; ratio <= 1 && !isDead; ratio += 0.005f) {

                transform.position = 
                    BezierCurveManager.HandleBezierCurveMovement(
                        vectors[0], 
                        vectors[1], 
                        vectors[2], 
                        vectors[3], 
                        ratio);

                yield return new WaitForSeconds(0.001f);
            }
        }
    }

    private Vector3[] GetBezierSineCurve() {
        // Control points swing 0.5 right, then 0.5 left and 0.75 down, ending straight below the
        // start, which gives an S-shaped sway.
        Vector3[] vectors = new Vector3[4];
        vectors[0] = transform.position;
        vectors[1] = transform.position + new Vector3(0.5f, 0.0f, 0.0f);
        vectors[2] = transform.position + new Vector3(-0.5f, -0.75f, 0.0f);
        vectors[3] = transform.position + new Vector3(0.0f, -0.75f, 0.0f);
        return vectors;
    }

    // Returns true if ANY object is alive in an array
    private bool LoopWhileAliveArray(GameObject[] args) {
        // Destroyed Unity objects compare as false, so this is true only while at least one entry
        // still exists. An empty array gives false.
        foreach (GameObject obj in args) {
            if (obj) return true;
        }
        return false;
    }

    // Returns true if ANY object is alive in an list
    private bool LoopWhileAlive(List<GameObject> args) {
        // Same test as the array version. An empty list gives false at once, so FadeOut moves on
        // immediately.
        foreach (GameObject obj in args) {
            if (obj) return true;
        }
        return false;
    }

    void SineFloat() {
        // Vertical nudge of amplitude 0.001 per call. The argument 1.5 × time repeats about every
        // 4.2 seconds.
        transform.Translate(new Vector3(0f, 0.001f * Mathf.Sin(6.0f * (Time.time / 4)), 0f));
    }

    public override void Damage(float damage) {
        // Between the threshold and the final form's spawn, hits only flash and health stays put.
        // This holds the boss at the threshold until FadeIn spawns the final form.
        if (health <= maxHealth * 0.3f && !hasSpawnedFinalForm) {
            StartCoroutine("Flash");
            return;
        }

        // A single hit can still carry health well below the threshold, or to zero, before the
        // gate above applies.
        health -= damage;
        UpdateHealthBar(health);

        // Runs once. Alpha is forced back to 1, the laser and its sound stop, score and drops are
        // handled, and the animator's isDead flag is set.
        if (health <= 0 && !isDead) {
            isDead = true;
            sr.material.color = new Color(1, 1, 1, 1);
            if (sounds[4].isPlaying) sounds[4].Stop();
            laserScript.isFiring = false;
            laserScript1.isFiring = false;

            FadeOutHealthBar();

            HandleScore(score);
            HandleWeaponPickups(dropRate, 10);

            circle.enabled = false;

            animator.SetBool("isDead", true);
        } else {
            // light flash on enemy
            StartCoroutine("Flash");
        }
    }

    // Flashes the body white a couple of times when hit
    IEnumerator Flash() {
        // Two white flashes of 0.035 seconds with equal gaps, about 0.14 seconds in all.
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }

    IEnumerator SpawnExplosions(int numberOfExplosions) {
        for (int i = 0; i < numberOfExplosions; i++) {
            // The integer Range excludes its upper bound, so the index stays inside the array.
            // Each explosion lands within 0.21 of the body, 0.1 to 0.2 seconds apart.
            var explosion = Random.Range(0, explosions.Length);
            Instantiate(explosions[explosion], 
                transform.position 
                + new Vector3(
                    Random.Range(-0.21f, 0.21f), 
                    Random.Range(-0.21f, 0.21f), 0.0f), 
                Quaternion.identity);
            
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    public void HandleSquidBossDeathFromFinalForm() {
        // Only the music is handled here. The death sequence itself runs in Death.
        FadeOutBossMusic();
    }

    IEnumerator Death() {
        // Big shake first. The eye is hidden and the remaining eyes are damaged before the
        // explosions start.
        sounds[6].Play();
        camera.SendMessage("BeginBigShake", 0.01f);

        theEye.GetComponent<SpriteRenderer>().enabled = false;

        //kill eyes on way out!
        if (eyes != null && eyes.Length > 0) KillEyes();


        sounds[6].Play();
        theEye.SendMessage("Roll", true);
        sr.material.color = new Color(1, 1, 1, 1);
        if (spawnedBlackout != null) Destroy(spawnedBlackout);

        for (int i = 0; i < 8; i++) {
            // Death code - insta head explodes :)

            int max = Random.Range(1, 3);
            // Each of the eight rounds throws one or two explosions, because the integer Range(1,
            // 3) yields 1 or 2.
            for (int j = 0; j < max; j++) {
                var explosion = Random.Range(0, explosions.Length);
                Instantiate(explosions[explosion],
                    transform.position
                    + new Vector3(
                        Random.Range(-0.21f, 0.21f),
                        Random.Range(-0.21f, 0.21f), 0.0f),
                    Quaternion.identity);

                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }

            // The body is hidden after the fifth round (i == 4), and the remaining rounds explode
            // over empty space.
            if (i == 4) {
                // hide body
                sounds[8].Play();
                sr.enabled = false;
            }

            camera.SendMessage("BeginShortestShake", 0.005f);
            yield return new WaitForSeconds(0.1f);
        }

        // The score is awarded after the explosion rounds, just before the object is destroyed.
        HandleScore(score);
        Destroy(gameObject);
    }
}
