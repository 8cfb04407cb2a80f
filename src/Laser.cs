using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player projectile: it flies from a single force impulse, damages the first tagged target it
/// touches, then plays a random death animation and removes itself.
/// </summary>
public class Laser : MonoBehaviour
{
    protected bool isDead;
    /// <summary>
    /// Update destroys the object once this passes, after the Death animation that LaserDie starts at
    /// deathTime (0.25 s) has played.
    /// </summary>
    protected float lifespan = 1.75f;                   //The laser will destroy itself after this time (secs)
    public float speed = 5;                             //This is the speed of the laser
    public float deathTime = 1.5f;                      //When it doesn't hit anything, the laser will be destroyed after this much time
    public float damage = 1f;                           //Amount of damage the laser does to its target
    public bool matchColor = true;                      //When enabled the laser will try to match the color of whatever it hits. It does so by looking at the color stored in _FlashColor of the sprite it hit

    protected SpriteRenderer sr;                        //The laser's sprite renderer component.  We will use it to match color
    protected Rigidbody2D rb;                           //The laser's rigid body 2d component.  Force is added to it
    protected CircleCollider2D circle;                  //The laser's circle collider component.  This is our key Trigger feature
    protected Animator animator;                        //The laser's animator component.  Controls the animations
    protected float myTime;                             //The amount of time passed since enabled.
    protected AudioSource hit;                          //The AudioSource that plays our hit sound
    /// <summary>
    /// Only these tags take damage; any other solid collider still stops the laser without damaging
    /// it.
    /// </summary>
    private static readonly List<string> validTags = new List<string> { "Enemy", "Shield", "Enemy (Immune to Splash Damage)" };

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();

        // Started by name so it runs as a string coroutine; a rename of LaserDie breaks this
        // silently.
        StartCoroutine("LaserDie");                     //Kills the object after invoked time |deathTime|
    }

    // Straight forward motion
    public void Init(float dmg)
    {
        //Adds a force in the up direction to |rb|
        rb = GetComponent<Rigidbody2D>();
        // Init may run before Start, so the rigid body is fetched here rather than relying on
        // Start.
        rb.AddForce(new Vector2(0, speed));
        damage = dmg;
    }

    // Init with a sideways direction; optionally reorients after a short delay
    public void Init(float dmg, float direction, bool reorient = false)
    {
        rb = GetComponent<Rigidbody2D>();
        // direction is added to the sideways component only; the upward component always comes
        // from speed.
        rb.AddForce(new Vector2(direction, speed));
        damage = dmg;

        if (reorient)
        {
            StartCoroutine("ReOrient");
        }
    }

    // Init with vector direction instead of floating-point
    public void Init(float dmg, Vector3 direction)
    {
        rb = GetComponent<Rigidbody2D>();
        // The result scales with the vector's length, so a non-normalized direction changes the
        // laser's speed.
        rb.AddForce(direction * speed);
        damage = dmg;
    }

    private void Update()
    {
        myTime += Time.deltaTime;

        if (myTime > lifespan)
            Destroy(gameObject);
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        //We have to ensure that the other collision isn't a trigger too.  If Player's shield is a trigger collider, 
        //we don't want the lasers to register a hit, so we wait for the shield to become a block 
        if (!collision.isTrigger)
        {
            // Damage is sent only to these tags, but any non-trigger hit still kills the laser
            // below.
            if (validTags.Contains(collision.gameObject.tag))
            {
                //Sends a damage message to the target that the laser hit
                collision.gameObject.SendMessage("Damage", damage);

                //We want to do match color when possible, so we take the color stored in _FlashColor (which are colors set in the material)
                if (matchColor)
                {
                    //The target may not have a sprite renderer, so check for it first
                    SpriteRenderer targetSpriteRenderer = collision.gameObject.GetComponent<SpriteRenderer>();
                    if (targetSpriteRenderer)
                        sr.color = targetSpriteRenderer.material.GetColor("_FlashColor");
                }
            }

            // isDead stops a pending ReOrient from redirecting a laser that has already hit.
            hit.Play();
            isDead = true;

            //Kills the game object
            StartCoroutine("Death");
        }
    }

    private IEnumerator ReOrient()
    {
        yield return new WaitForSeconds(0.1f);

        if (!isDead)
        {
            // The volume is lowered here, so a reoriented laser's later hit sound is nearly
            // silent.
            hit.volume = .01f;
            // Velocity is cleared first so the new force replaces the sideways motion instead of
            // adding to it.
            rb.velocity = Vector2.zero;
            rb.AddForce(new Vector2(0, speed));
            transform.rotation = Quaternion.Euler(0, 0, 90);
        }
    }

    /// <summary>
    /// Fallback death for a laser that hits nothing before deathTime.
    /// </summary>
    private IEnumerator LaserDie()
    {
        yield return new WaitForSeconds(deathTime);
        // A laser that has hit is already in its Death.
        if (!isDead)
            StartCoroutine("Death");
    }

    //Before destroying the gamobject, we disable the collision so it doesn't damage anything else, we stop the rigidbody2's movement, and finally play the death/hit animation
    private IEnumerator Death()
    {
        //Flips the laser about the x-axis based on chance
        if (Random.Range(0, 2) == 1)
        {
            Vector3 tempScale = transform.localScale;
            tempScale.x *= -1;
            transform.localScale = tempScale;
        }

        //We just pick a random death animation from 1-3
        animator.SetBool("isDead" + Random.Range(1, 4), true);
        sr.flipY = (Random.Range(0, 2) == 0) ? false : true;
        circle.enabled = false;     //So it's no longer a trigger and cannot collide with anything
        rb.velocity = Vector3.zero; //So the laser stops moving

        yield return new WaitForSeconds(.25f);
        Destroy(gameObject);
    }
}
