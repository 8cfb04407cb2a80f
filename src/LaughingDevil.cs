/*
 * Runs a three-phase boss: the head fades in, then a coroutine named by the phase string plays one
 * attack round. Phase1 and Phase2 rounds spawn LaughingDevilClone objects, move the head, fade it
 * out, return it to the top, call CheckPhase and fade in again, and the end of FadeInTeeth starts
 * the next round, so rounds repeat until health drops far enough. Phase3 unparents body and hands,
 * starts their swipes and a TiltAndLaugh loop that runs until death. Both damage methods share
 * health and isDead, and Die stops the running phase and tears everything down.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LaughingDevil : Boss
{
    public float speed = 1f;
    public float direction = 1f;
    public float score = 0;
    /// <summary>
    /// Holds the name of the next round's coroutine; FadeInTeeth starts it by this string and Die
    /// stops it by the same string, so every value must match an IEnumerator method name exactly.
    /// </summary>
    public string phase = "Phase1"; //using this as a state machine basically
    public GameObject teeth, tearDrop;
    public GameObject gojinClone;
    public GameObject demonFireParticles;
    public UbhShotCtrl shotController, gravitySpitShot;
    public ParticleSystem bodyParticles;
    public SpriteRenderer body; 
    public LaughingDevilHand rightHand, leftHand;
    public LaughingDevilBody bodyScript;

    private SpriteRenderer sr, teethSr;
    private CircleCollider2D circle;
    private Animator animator, teethAnimator;
    private bool isReady;
    /// <summary>
    /// Captured from health in Start, before any damage, and used by CheckPhase as the base for its
    /// 90% and 60% thresholds.
    /// </summary>
    private float maxHealth;
    private Vector3 startPos;
    private AudioSource[] audio; 
    /// <summary>
    /// Stays null until Phase3 spawns the demon fire; Die tests it before stopping or destroying
    /// it.
    /// </summary>
    private ParticleSystem demonFireParticlesSpawned;

    public LaughingDevil() {
        // With this default health, the thresholds in CheckPhase fall at 90 and 60.
        health = 100;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        teethSr = teeth.GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        audio = GetComponents<AudioSource>();
        teethAnimator = teeth.GetComponent<Animator>();
        startPos = transform.position;

        maxHealth = health;

        // Head and teeth start fully transparent with the collider off, so the boss can't be hit
        // until FadeInTeeth finishes.
        sr.material.color = new Color(1f, 1f, 1f, 0);
        teethSr.color = new Color(1f, 1f, 1f, 0);
        circle.enabled = false;

        bodyParticles.Stop();

        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic();
        
        StartCoroutine("FirstFadeIn");
    }

    IEnumerator FirstFadeIn() {
         // After a 2 s wait, face and teeth fade in side by side as two separate coroutines.
         yield return new WaitForSeconds(2f);

         StartCoroutine("FadeInFace");
         StartCoroutine("FadeInTeeth");
    }

    IEnumerator FadeInFace()
    {
        // Eleven steps take alpha from 0 to 1 in 0.1 increments, 0.1 s apart, so a fade lasts
        // about 1.1 s.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1,1,1,0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeInTeeth()
    {
        for (int i = 0; i <= 10; i++)
        {
            teethSr.color = new Color(1f,1f,1f, 0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }

        // The collider turns on only once the teeth are fully visible, and only then does a round
        // start, so each fade-in, including those at the end of Phase1 and Phase2, begins a round
        // of whatever phase CheckPhase has set.
        circle.enabled = true;

        StartCoroutine(phase);
    }

    IEnumerator FadeInBody()
    {
        // The body's particles start as soon as the body begins to fade in.
        bodyParticles.Play();
        for (int i = 0; i <= 10; i++)
        {
            body.color = new Color(1,1,1,0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeOutBody()
    {
        // Counting down from 10 steps alpha through 1.0, 0.9, and so on to 0.
        for (int i = 10; i >= 0; i--)
        {
            body.color = new Color(1,1,1,0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeOutFace()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1,1,1,0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FadeOutTeeth()
    {
        // The collider goes off as the fade-out starts, so a fading head takes no hits.
        circle.enabled = false;
        for (int i = 10; i >= 0; i--)
        {
            teethSr.color = new Color(1f,1f,1f, 0.1f*i);

            yield return new WaitForSeconds(0.1f);
        }
    }

    //spawn 1 gojin clone coming out on either left or right side
    //move to a point on the opposite side than where the clone was spawned 
    IEnumerator Phase1() {
        // The clone starts at the head's position; direction is (-1.3, 0.3) or, on a coin flip,
        // (1.3, 0.3), and the clone is sent to the mirrored x, so head and clone end up on
        // opposite sides.
        GameObject gojinCloneObj = Instantiate(gojinClone, transform.position, Quaternion.identity);
        Vector3 direction = new Vector3(-1.3f, 0.3f, 0);
        if (Random.Range(0,2) == 0) {
            direction = new Vector3(-direction.x, direction.y, 0);
        }

        yield return new WaitForSeconds(1f);

        gojinCloneObj.GetComponent<LaughingDevilClone>().StartPhase1(new Vector3(-direction.x, direction.y, 0));

        // Steps i by 0.01 from 0, about 100 steps 0.01 s apart, passing the current position to
        // BezierCurveManager each step.
        for (float i = 0; i < 1; i+=0.01f) //go somewhere on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        teethAnimator.SetBool("isCrying", true);
        yield return new WaitForSeconds(0.5f);
        // Parenting the tear to the head makes it follow the head's later movement.
        GameObject spawnedTear = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTear.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);
        teethAnimator.SetBool("isCrying", false);
        teethAnimator.SetBool("isLaughing", true);

        yield return new WaitForSeconds(2f);

        teethAnimator.SetBool("isLaughing", false);

        // Face and teeth fade out over about 1.1 s, so the collider is already off during the trip
        // back to (0, 0.6, 0).
        StartFadeOut();

        yield return new WaitForSeconds(2f);

        direction = new Vector3(0,0.6f,0); //back to start

        for (float i = 0; i < 1; i+=0.01f)
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1);

        // CheckPhase runs before StartFadeIn, so the fade-in that follows starts the round for the
        // updated phase.
        CheckPhase();

        StartFadeIn();
    }

    IEnumerator Phase2() { 
       // Three waypoints: top centre and two sides. After Shuffle, the head goes to the third then
       // the first, clone one goes to the first then the second, and clone two to the second then
       // the third.
       List<Vector3> directions = new List<Vector3>();
       directions.Add(new Vector3(0, 1f, 0));
       directions.Add(new Vector3(-1f, 0.215f, 0));
       directions.Add(new Vector3(1f, 0.215f, 0));

       directions = directions.Shuffle().Take(directions.Count).ToList();

       GameObject gojinCloneObj1 = Instantiate(gojinClone, transform.position, Quaternion.identity);
       GameObject gojinCloneObj2 = Instantiate(gojinClone, transform.position, Quaternion.identity);

       yield return new WaitForSeconds(1f);

       // Each clone gets health 15 for this phase through StartPhase2, replacing the clone's
       // default.
       gojinCloneObj1.GetComponent<LaughingDevilClone>().StartPhase2(new List<Vector3> {directions[0], directions[1]}, 15);
       gojinCloneObj2.GetComponent<LaughingDevilClone>().StartPhase2(new List<Vector3> {directions[1], directions[2]}, 15);

        for (float i = 0; i < 1; i+=0.01f) //go somewhere on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[2], i);
            yield return new WaitForSeconds(0.01f);
        }

        teethAnimator.SetBool("isCrying", true);
        // Unlike Phase1, the tear drops as soon as crying starts, and a second tear follows after
        // the move to directions[0].
        GameObject spawnedTear = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTear.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);

        for (float i = 0; i < 1; i+=0.01f) //go somewhere on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[0], i);
            yield return new WaitForSeconds(0.01f);
        }

        spawnedTear = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTear.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);

        teethAnimator.SetBool("isCrying", false);
        teethAnimator.SetBool("isLaughing", false);

        StartFadeOut();

        yield return new WaitForSeconds(2f);


        for (float i = 0; i < 1; i+=0.01f) //go somewhere on the screen
        {   
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0, 0.6f, 0), i);
            yield return new WaitForSeconds(0.01f);
        }

        // This 4 s wait, against 1 s in Phase1, gives a longer pause before the next round.
        yield return new WaitForSeconds(4);

        CheckPhase();

        StartFadeIn();
    }

    IEnumerator FadeOutDemonFire() {
        // Lowers the first AudioSource by 0.01 every 0.01 s; from volume 1 that is about 100
        // steps, ending once volume is no longer above 0.
        while (audio[0].volume > 0) {
            audio[0].volume -= 0.01f;

            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Phase3() {
        // This round never calls StartFadeIn, so no later round is started; it ends only when the
        // boss dies.
        animator.SetBool("inFinalForm", true);
        DisconnectHands();

        // The demon fire is spawned at a fixed world point, not under the boss, and its reference
        // is kept so Die can stop and remove it.
        demonFireParticlesSpawned = Instantiate(demonFireParticles, new Vector3(0, -2.19f, -0.01f), Quaternion.identity).GetComponent<ParticleSystem>();
        audio[0].Play();

        yield return new WaitForSeconds(2f);

        StartCoroutine("FadeInBody");

        rightHand.StartFadeIn();
        leftHand.StartFadeIn();

        yield return new WaitForSeconds(1.5f);

        StartCoroutine("TiltAndLaugh");
        rightHand.StartSwipe();
        leftHand.StartSwipe();

        // Polls every 0.5 s so the coroutine named Phase3 keeps running until isDead is set.
        while (!isDead) {
            yield return new WaitForSeconds(0.5f);
        }
    }


    IEnumerator TiltAndLaugh() {
        // Each pass waits 2 to 5 s, lunges down to one side while tilting, fires the gravity spit,
        // returns to (0, 0.6, 0), then on a roughly even roll spins and returns again. Every
        // movement loop also checks isDead so a kill stops motion mid-move.
        while(!isDead) {
            yield return new WaitForSeconds(Random.Range(2f,5f));
            // x is 0.35 to 0.5 to either side and y drops 0.2 to 0.3, both relative to the current
            // position. The tilt sign opposes x: x = 0.4 gives zTilt in -40..-25, say -30, so the
            // head turns to -15° and the body to -30°.
            float x = Random.Range(0,2) == 0 ? Random.Range(-0.35f, -0.5f) : Random.Range(0.35f, 0.5f);
            float y = Random.Range(-0.3f, -0.2f);
            float zTilt = x >= 0 ? Random.Range(-40f, -25f) : Random.Range(25f, 40f);
            Vector3 destination = transform.position + new Vector3(x, y, 0);
            Quaternion rotationDestination = Quaternion.Euler(0,0,zTilt/2);
            Quaternion bodyRotationDestination = Quaternion.Euler(0,0,zTilt);

            if (!isDead) {
                 teethAnimator.SetBool("isLaughing", true);
                 // Steps of 0.02 give about 50 iterations.
                 for (float i = 0; i < 1 && !isDead; i+=0.02f) //go somewhere on the screen
                 {   
                     transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
                     transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, i);
                     bodyScript.transform.rotation = Quaternion.Lerp(bodyScript.transform.rotation, bodyRotationDestination, i);
                     
                     yield return new WaitForSeconds(0.001f);
                 }
            }

            if (!isDead) {
                // The spit's centre angle follows the lunge side: 225 when x ≥ 0, 135 when x < 0.
                gravitySpitShot.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = x >= 0 ? 225 : 135;
                gravitySpitShot.StartShotRoutine();
            }
            yield return new WaitForSeconds(2);
            if (!isDead) {
                 teethAnimator.SetBool("isLaughing", false);
                 for (float i = 0; i < 1 && !isDead; i+=0.02f) //go back to spawn
                 {   
                     transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0,0.6f,0), i);
                     transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,0,0), i);
                     bodyScript.transform.rotation = Quaternion.Lerp(bodyScript.transform.rotation, Quaternion.Euler(0,0,0), i);
                     // The body gets its own return target, (0, -0.23, 0), because after
                     // DisconnectHands it no longer follows the head.
                     bodyScript.transform.position = BezierCurveManager.HandleStraightLineMove(bodyScript.transform.position, new Vector3(0,-0.23f,0), i);
                     yield return new WaitForSeconds(0.001f);
                 }
            }

            if (Random.Range(0f, 100f) <= 50) {
                // Die destroys the teeth object 0.417 s in, and Unity's bool test on a destroyed
                // object is false, so these checks skip the animator after that.
                if (teethAnimator) {
                    teethAnimator.SetBool("isLaughing", true);
                }
                // i runs from 0 to 1070 in steps of 10, 108 steps, stopping early on death.
                for (float i = 0; i < 1080 && !isDead; i+=10) //spin rapidly
                {
                    transform.rotation = Quaternion.Euler(0,0, transform.rotation.z + i);
                    yield return new WaitForSeconds(0.00001f);
                }
                yield return new WaitForSeconds(1f);
                if(teethAnimator) {
                    teethAnimator.SetBool("isLaughing", false);
                }
                for (float i = 0; i < 1 && !isDead; i+=0.02f)
                {
                    transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0,0.6f,0), i);
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0,0,0), i);

                     yield return new WaitForSeconds(0.001f);
                }
            }
        }
    }

    void DisconnectHands() {
        // Unparenting lets body and hands move on their own; isDisconnected turns on the body's
        // own sine bob in LaughingDevilBody.
        bodyScript.transform.parent = null;
        rightHand.transform.parent = null;
        leftHand.transform.parent = null;
        bodyScript.isDisconnected = true;
        rightHand.isDisconnected = true;
        leftHand.isDisconnected = true;
    }

    void StartFadeOut() {
        StartCoroutine("FadeOutFace");
        StartCoroutine("FadeOutTeeth");
    }

    void StartFadeIn() {
        StartCoroutine("FadeInFace");
        StartCoroutine("FadeInTeeth");
    }

    void CheckPhase() {
        // Both checks run in order, so one call can pass through two phases: with maxHealth 100
        // and health 50 in Phase1, the first sets Phase2 and the second at once sets Phase3.
        // Health 85 only moves Phase1 to Phase2.
        if (health < maxHealth*0.9f && phase == "Phase1") {
            phase = "Phase2";
        }

        if (health < maxHealth*0.6f && phase == "Phase2") {
            phase = "Phase3";
        }
    }

    void Update()
    {
        // The bob stops while the game is paused and after death.
        if (!isDead && !GameIsPaused()) {
           SineMovement();
        }
    }

   private void SineMovement() {
        // The per-frame offset follows sin(2·Time.time), so one full up-down cycle takes π s,
        // about 3.1 s.
        transform.Translate(new Vector3(0, 0.0025f*Mathf.Sin(2*Time.time), 0));
    }

    public override void OnCollisionEnter2D(Collision2D collision) {
        // Contact damage applies only in Phase3; in earlier phases a touch does no harm. Damage is
        // sent by message name to a colliding Player or Ally.
        if (phase == "Phase3") {
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
                collision.gameObject.SendMessage("Damage");
            }
        }
    }

    /// <summary>
    /// Same as Damage but without the Flash; the isDead test means Die starts once even if more
    /// hits land after health reaches 0.
    /// </summary>
    public void DamageNoFlash(float damage) {
        health -= damage;
        UpdateHealthBar(health);

        if (health <= 0 && !isDead) { 
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
    }

    public override void Damage(float damage) {
        health -= damage;
        UpdateHealthBar(health);

        if (health <= 0 && !isDead) { 
            isDead = true;
            // Turning the collider off on death stops further collision hits.
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        // Two flashes, each 0.035 s on and 0.035 s off, about 0.14 s in all.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);

            yield return new WaitForSeconds(0.035f);

            sr.material.SetFloat("_FlashAmount", 0f);

            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die()
    {
        // The running phase ends with the boss, so it cannot fade the boss back in or start
        // another.
        StopCoroutine(phase);
        FadeOutHealthBar();
        FadeOutBossMusic();
        StartCoroutine("FadeOutDemonFire");
        ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
        // The explosion colour is read from the material's _FlashColor property.
        explosionManager.SpawnExplosion(transform.position, 15, 0.4f, sr.material.GetColor("_FlashColor"));
        bodyParticles.Stop();
        // The demon fire is only spawned in Phase3, so a boss killed before it has none to stop.
        if (demonFireParticlesSpawned) {
            demonFireParticlesSpawned.Stop();
        }

        rightHand.KillHand();
        leftHand.KillHand();

        StartCoroutine("FadeOutBody");
        StartCoroutine("FadeOutFace");
 
        teethAnimator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 10);
        HandleScore(score);
        
        // The teeth object goes after 0.417 s while face and body keep fading for about 1.1 s; the
        // demon fire and the boss itself are destroyed 5 s later.
        yield return new WaitForSeconds(0.417f);
        Destroy(teethAnimator.gameObject);
        yield return new WaitForSeconds(5f);
        if (demonFireParticlesSpawned) {
            Destroy(demonFireParticlesSpawned.gameObject);
        }
        Destroy(this.gameObject);
    }
}
