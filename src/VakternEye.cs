/*
 * A three-form boss that fades in, then cycles through Form1Attack, Form2Attack and Form3Attack
 * while alive. Each attack ends by starting NextForm, which plays the body's transition animation,
 * advances currentForm and starts the next attack. Every spawn loop checks the inherited isDead
 * flag, so a dying boss stops firing, and Blink stops rescheduling itself the same way. Damage
 * updates the health bar and either flashes the eye and body sprites or, at zero health, starts
 * Death. Death stops effects, spawns explosions, drops pickups and score, fades out and destroys
 * the object. The collider stays off until the fade-in completes, so hits cannot land earlier.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

using System.Collections.Generic;

public class VakternEye : Boss
{
    Animator animator;
    SpriteRenderer sr;
    CircleCollider2D circle;

    /// <summary>
    /// The new modifier hides an inherited member of the same name.
    /// </summary>
    new ParticleSystem particleSystem;

    GameObject camera;
    ScreenShake screenShake;

    VakternLightning lightning;

    /// <summary>
    /// Advanced in NextForm as 1, 2, 3, then back to 1.
    /// </summary>
    int currentForm = 1; // 1, 2, 3

    /// <summary>
    /// Passed to HandleScore when the boss dies.
    /// </summary>
    public float score = 0f;

    public SpriteRenderer vakternsBodySr;
    public Animator vakternsBodyAnimator;
    public bool changingForms = false;
    public SpriteRenderer vakternsShieldSr;

    public AudioSource formSwitchSound;

    public UbhShotCtrl form1ShotCtrl;
    public UbhShotCtrl form2ShotCtrl;
    public UbhShotCtrl form3ShotCtrl;

    public GameObject explosionShotObj;
    /// <summary>
    /// Offsets from the eye's position. Form1Attack fires one explosion shot at each, first in list
    /// order and then in reverse.
    /// </summary>
    public List<Vector2> explosionShotSpawnLocations;

    public GameObject vakternShotObj;
    public List<Vector2> vakternShotSpawnLocations;
    /// <summary>
    /// Used as world positions, not offsets. Form3Attack spawns a shot at each point and at its
    /// mirror across x = 0.
    /// </summary>
    public List<Vector2> vakternShotDropSpawnLocations;

    public ParticleSystem lightningParticles;
    public ParticleSystem circleParticles;
    public ParticleSystem bodyParticles1; // Still
    public ParticleSystem bodyParticles2; // Moving

    bool enableSineMovment = true;

    public VakternEye()
    {
        // Base is Enemy
        health = 50f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // UnityEngine stuff
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();

        particleSystem = GetComponent<ParticleSystem>();

        // Grab the camera
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();

        lightning = GetComponentInChildren<VakternLightning>();

        // Settings
        circle.enabled = false;

        DisplayHealthBar();
        DisplayBossName();

        PlayBossMusic(bossMusic, 0.25f);

        // Start effects
        StartCoroutine(FadeIn());
    }

    void FixedUpdate()
    {
        if (!isDead)
        {
            SineMovement();
        }
    }

    void SineMovement()
    {
        if (enableSineMovment)
        {
            transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2 * Time.time), 0f));
        }
    }

    IEnumerator FadeIn()
    {
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        vakternsBodySr.material.color = new Color(1f, 1f, 1f, 0f);
        vakternsShieldSr.material.color = new Color(1f, 1f, 1f, 0f);

        yield return new WaitForSeconds(1.5f);

        // All three sprites share the alpha: i = 0 to 10 gives 0, 0.1, up to 1.0 over about 1.1 s,
        // after the 1.5 s wait.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            vakternsBodySr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            vakternsShieldSr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        lightningParticles.Play();
        circleParticles.Play();
        bodyParticles1.Play();

        StartCoroutine(Blink());

        lightning.StartShockRoutine();

        // The collider turns on only once the boss is fully visible, after its effects, blinking
        // and lightning have started.
        circle.enabled = true;

        // Start first form
        StartCoroutine(Form1Attack());
    }

    IEnumerator FadeOut()
    {
        // Eleven steps of 0.35 s take alpha from 1.0 down to 0.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            vakternsBodySr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            vakternsShieldSr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.35f);
        }
    }

    IEnumerator NextForm()
    {
        // After 3 s, the body animator's isNextPhase is raised for 1 s, then cleared.
        yield return new WaitForSeconds(3f);

        if (!isDead)
        {
            TriggerNextForm(true);
            formSwitchSound.Play();
        }

        yield return new WaitForSeconds(1f);

        if (!isDead)
        {
            TriggerNextForm(false);
        }

        // The form advances even if the boss died during the waits, but no attack is started below
        // in that case.
        currentForm = currentForm >= 3 ? 1 : currentForm + 1;

        // Reset position if Form 2 or Form 3 is called

        if (!isDead)
        {
            if (currentForm == 2)
            {
                // Form 2 jumps to a random x on either side of centre, within [-1, -0.5] or [0.5,
                // 1].
                if (Random.Range(0, 2) == 0)
                {
                    transform.position = new Vector3(Random.Range(-1.0f, -0.5f), transform.position.y, 0f);
                }
                else
                {
                    transform.position = new Vector3(Random.Range(0.5f, 1f), transform.position.y, 0f);
                }
            }
            else if (currentForm == 3)
            {
                // Form 3 always moves to the side opposite the current one. At x = 0.7 it lands in
                // [-1, -0.5]; at exactly 0 it goes right.
                if (transform.position.x > 0f)
                {
                    transform.position = new Vector3(Random.Range(-1.0f, -0.5f), transform.position.y, 0f);
                }
                else
                {
                    transform.position = new Vector3(Random.Range(0.5f, 1f), transform.position.y, 0f);
                }
            }

            // The string must match a method name: "Form" + 2 gives Form2Attack.
            StartCoroutine("Form" + currentForm.ToString() + "Attack");
        }
    }

    IEnumerator Form1Attack()
    {
        bodyParticles1.Play();
        bodyParticles2.Stop();

        var textureSheet = bodyParticles1.textureSheetAnimation;
        // A constant 0 holds the still body particles on one texture frame. Form2Attack sets it to
        // 1.
        textureSheet.frameOverTime = 0f;

        vakternsBodySr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

        // Form 1 recentres horizontally, undoing the side jumps made for forms 2 and 3.
        transform.position = new Vector3(0f, transform.position.y, 0f);

        yield return new WaitForSeconds(1f);

        if (!isDead)
        {
            form1ShotCtrl.StartShotRoutine();
        }

        // Function to shoot the exploding shot

        // Shoot forwards
        float angle = 45f;
        // The angle grows by 45 per location, so four locations get 45, 90, 135 and 180. A death
        // mid-loop skips the remaining entries without waiting.
        foreach (Vector2 location in explosionShotSpawnLocations)
        {
            if (!isDead)
            {
                var instantiatedShot = Instantiate(explosionShotObj, transform.position + (Vector3)location, Quaternion.identity);
                instantiatedShot.GetComponent<ExplosionShot>().centerAngle = angle;
                angle = angle + 45f;
                yield return new WaitForSeconds(0.2f);
            }
        }

        yield return new WaitForSeconds(1f);

        // Shoot backwards
        List<Vector2> reversedLocations = new List<Vector2>(explosionShotSpawnLocations);
        // Reversing a copy leaves the inspector list's order untouched.
        reversedLocations.Reverse();

        // The backward pass mirrors the angles: -45, -90 and so on, from the last location to the
        // first.
        angle = -45f;
        foreach (Vector2 location in reversedLocations) // Place in reverse order!
        {
            if (!isDead)
            {
                var instantiatedShot = Instantiate(explosionShotObj, transform.position + (Vector3)location, Quaternion.identity);
                instantiatedShot.GetComponent<ExplosionShot>().centerAngle = angle;
                angle = angle - 45f;
                yield return new WaitForSeconds(0.2f);
            }
        }

        // Continue
        StartCoroutine(NextForm());
    }

    IEnumerator Form2Attack()
    {
        var textureSheet = bodyParticles1.textureSheetAnimation;
        textureSheet.frameOverTime = 1f;

        yield return new WaitForSeconds(1f);

        // Up to four volleys one second apart; the loop condition also ends early on death.
        for (int i = 0; i < 4 && !isDead; i++)
        {
            if (!isDead)
            {
                form2ShotCtrl.StartShotRoutine();
            }
            yield return new WaitForSeconds(1f);
        }

        foreach (Vector2 location in vakternShotSpawnLocations)
        {
            if (!isDead)
            {
                Instantiate(vakternShotObj, transform.position + (Vector3)location, Quaternion.identity);
                // Each offset spawns a pair mirrored through the eye's centre, at +location and
                // -location.
                Instantiate(vakternShotObj, transform.position - (Vector3)location, Quaternion.identity);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Continue
        StartCoroutine(NextForm());
    }

    IEnumerator Form3Attack()
    {
        bodyParticles1.Stop();
        bodyParticles2.Play();

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 4 && !isDead; i++)
        {
            if (!isDead)
            {
                form3ShotCtrl.StartShotRoutine();
            }

            // Skipping the wait after the fourth volley moves straight on to the shots, so the
            // volleys span 6 s rather than 8 s.
            if (i < 3)
            {
                yield return new WaitForSeconds(2f);
            }
        }

        // Spawn special shots
        foreach (Vector2 location in vakternShotDropSpawnLocations)
        {
            // A dead eye drops no more shots, as in the other forms' spawn loops.
            if (isDead)
            {
                break;
            }

            var newVakternShot = Instantiate(vakternShotObj, new Vector3(-location.x, location.y, 0f), Quaternion.identity).GetComponent<VakternShot>();
            // A nonzero value makes VakternShot's Grow use 0.4 instead of picking a random +0.4 or
            // -0.4.
            newVakternShot.SetGravityScale(0.4f);

            var newVakternShot2 = Instantiate(vakternShotObj, new Vector3(location.x, location.y, 0f), Quaternion.identity).GetComponent<VakternShot>();
            newVakternShot2.SetGravityScale(0.4f);

            yield return new WaitForSeconds(0.2f);
        }

        // Continue
        StartCoroutine(NextForm());
    }

    IEnumerator Blink()
    {
        // Each blink schedules the next after a random 0.3 to 2.2 s. The chain ends once the boss
        // is dead.
        yield return new WaitForSeconds(Random.Range(0.3f, 2.2f));

        if (!isDead)
        {
            animator.SetTrigger("triggerBlink");
            StartCoroutine(Blink());
        }
    }

    void TriggerNextForm(bool x)
    {
        vakternsBodyAnimator.SetBool("isNextPhase", x);
    }

    override public void Damage(float damage)
    {
        // Health may drop below zero. The bar receives that raw value before the death check.
        health = health - damage;

        UpdateHealthBar(health);

        // !isDead keeps later hits from starting Death a second time.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;

            animator.SetBool("isFlashing", true);
            vakternsBodyAnimator.SetBool("isDead", true);

            StartCoroutine("Death");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            vakternsBodySr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            vakternsBodySr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Death()
    {
        FadeOutHealthBar();
        FadeOutBossMusic();

        lightningParticles.Stop();
        circleParticles.Stop();
        bodyParticles1.Stop();
        bodyParticles2.Stop();

        var explosionManager = FindObjectOfType<ExplosionManager>();
        // Three bursts of 15, with 0.2, 0.4 and 0.7 as the third argument, all tinted with the eye
        // material's _FlashColor.
        explosionManager.SpawnExplosion(transform.position, 15, 0.2f, sr.material.GetColor("_FlashColor"));
        explosionManager.SpawnExplosion(transform.position, 15, 0.4f, sr.material.GetColor("_FlashColor"));
        explosionManager.SpawnExplosion(transform.position, 15, 0.7f, sr.material.GetColor("_FlashColor"));

        StartCoroutine(FadeOut());
        HandleWeaponPickups(dropRate, 12);
        HandleScore(score);

        // The 5.5 s wait outlasts FadeOut's roughly 3.85 s, so the fade finishes before the object
        // is destroyed.
        yield return new WaitForSeconds(5.5f);
        Destroy(gameObject);
    }
}
