/*
 * Caterpillar segments form a chain. A leader sweeps toward random heights on alternating sides of
 * the screen, and each follower stays 0.1 units from the segment it follows. A follower whose
 * leader reference becomes null promotes itself in Update; from then on it plays its transform
 * animation, removes its outline, raises its sort order and starts shooting. Each volley fires one
 * aimed bullet per segment still alive under the CaterpillarParent, so a shrinking chain fires
 * smaller bursts. A lethal hit disables the collider, shakes the camera, drops pickups and score,
 * and bursts into eight spread projectiles before destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Caterpillar : Enemy
{
    public float speed = 5f;
    public bool isLeader;
    public bool movingRight;
    public Caterpillar leader;
    public GameObject yellowBullet;
    public GameObject spread;
    public GameObject dust;
    public float score;

    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;

    private bool readyToMove = true;
    private Vector3 nextPos;

    private GameObject player;
    private GameObject camera;

    AudioSource[] sounds;

    public Caterpillar()
    {
        // Five health and a 2.5 drop rate, which Die passes to HandleWeaponPickups.
        health = 5f;
        dropRate = 2.5f;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        // Index 0 is played on death and index 1 on every shot, so at least two AudioSource
        // components are needed.
        sounds = GetComponents<AudioSource>();
        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        StartCoroutine("SpawnTrail");
    }

    /// <summary>
    /// Runs for the whole life of the segment, leaving a dust puff every 0.5–1.1 seconds at a small
    /// random offset.
    /// </summary>
    IEnumerator SpawnTrail()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 1.1f));
            Instantiate(dust, transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.025f, 0.025f), 0), Quaternion.identity);
        }
    }

    private float GetPlayersAngle()
    {
        if (player != null)
        {
            // Vector2.Angle is unsigned (0–180) and measured between the leftward axis and the
            // vector from player to caterpillar. The sign is negative when the caterpillar is
            // below the player. For example, directly above the player, diff is (0, d), the angle
            // is 90 and the sign is +1, giving 90.
            Vector2 diff = (Vector2)transform.position - (Vector2)player.transform.position;
            float sign = (transform.position.y < player.transform.position.y) ? -1.0f : 1.0f;
            return Vector2.Angle(-Vector2.right, diff) * sign;
        } else
        {
            return 0;
        }
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(2);
        while (!isDead && player != null)
        {
            bool readyToFire = true;
            // Shooting only happens while x lies within ±1.8. Outside that band the loop rechecks
            // once per second.
            if (transform.position.x < -1.8f || transform.position.x > 1.8f)
                readyToFire = false;

            if (readyToFire && player != null)
            {
                int total = 1;
                // Counts living segments under the parent, including this one. Without a parent
                // the burst is a single bullet.
                CaterpillarParent parent = GetComponentInParent<CaterpillarParent>();
                if(null != parent)
                {
                    total = parent.GetChildrenNumber();
                }
                for(int i = 0;i < total; i++)
                {
                    float mod = GetPlayersAngle();
                    // The angle is negated and jittered by ±5 degrees to become the bullet's z
                    // rotation. For example, an angle of 90 gives a rotation between -95 and -85.
                    mod = Random.Range((-mod - 5), (-mod + 5));
                    Vector3 spawnPoint = transform.position - new Vector3(0f, 0.05f, 0f);
                    sounds[1].Play();
                    GameObject newBullet = Instantiate(yellowBullet, spawnPoint - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), 0), Quaternion.Euler(0f, 0f, mod));
                    newBullet.GetComponent<SpriteRenderer>().sortingOrder = sr.sortingOrder + 1;
                    newBullet.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    // Bullets in a burst are 0.1 seconds apart, and a 3–6 second pause follows the
                    // burst.
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(Random.Range(3f, 6f));
            } else
            {
                yield return new WaitForSeconds(1f);
            }
        }
        
    }

    void Update()
    {
        // The animator's "transform" bool doubles as a once-only flag. After it is set, Shoot,
        // Transform and the sort-order bump never run again for this segment.
        if (isLeader && !animator.GetBool("transform"))
        {
            animator.SetBool("transform", true);
            StartCoroutine("Transform");
            sr.sortingOrder += 2;
            StartCoroutine("Shoot");
        }
        // Promotion is noticed by the block above on the next frame, because that check has
        // already run this frame.
        if(leader == null && !isLeader){
            isLeader = true;
        }
    }

    IEnumerator Transform(){
        yield return new WaitForSeconds(0.84f);
        // destroy outline when transformed
        DestroyChildOutline();
    }

    void DestroyChildOutline()
    {
        // GetComponentsInChildren also returns this object's own Transform, so only the tag
        // decides what is destroyed.
        Transform[] allChildren = GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.tag == "Outline")
            {
                Destroy(child.gameObject);
            }
        }
    }

    void HandleNextPostion()
    {
        // The target x of ±3.2 lies outside the ±1.8 shooting band. The target y is picked between
        // -0.7 and 1.0.
        if (!movingRight)
        {
            nextPos = new Vector3(-3.2f, Random.Range(-0.7f, 1.0f), 0);
        } else
        {
            nextPos = new Vector3(3.2f, Random.Range(-0.7f, 1.0f), 0);
        }
    }

    private void FixedUpdate()
    {
        if (!isDead)
        {
            if (!isLeader && leader != null)
            {
                // A follower's facing comes only from whether the leader is to its right.
                if (leader.transform.position.x > transform.position.x)
                {
                    movingRight = true;
                } else
                {
                    movingRight = false;
                }
                // Places the follower on a circle of radius 0.1 around the leader, along its
                // current offset, so spacing holds without physics. For example, a follower at
                // (1,0) with the leader at (0.5,0) moves to (0.6,0).
                transform.position = (transform.position - leader.transform.position).normalized * 0.1f + leader.transform.position;
                // Adds a cosine wobble keyed to x, at half the leader's amplitude.
                transform.Translate(new Vector3(0f, 0.0025f * Mathf.Cos(10 * transform.position.x), 0f));
            } else
            {
                if (readyToMove)
                {
                    HandleNextPostion();
                    readyToMove = false;
                }
                // Moves at most speed·deltaTime per step toward the chosen target.
                transform.position = Vector3.MoveTowards(transform.position, nextPos, speed * Time.deltaTime);
                transform.Translate(new Vector3(0f, 0.005f * Mathf.Cos(10 * transform.position.x), 0f));
                // Within 0.05 of the target, a new target is picked on the next step and the
                // direction flips, so the leader alternates sides.
                if (Mathf.Abs(Vector3.Distance(nextPos, transform.position)) < 0.05)
                {
                    readyToMove = true;
                    movingRight = !movingRight;
                }
            }
        }
    }

    public Vector3 GetNextPosition()
    {
        return nextPos;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        if (health <= 0f && !isDead)
        {
            isDead = true;
            box.enabled = false;
            StartCoroutine("Die");
            DestroyChildOutline();
            sounds[0].Play();
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    // flashes 2x for damage indicator
    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    // fancy method to quickly set up the spread values for the projectiles anf then 
    // it instantiates them
    void SpawnSpread()
    {
        // Eight copies at 45-degree steps (randomSpin plus 0, 45, …, 315) cover the full circle
        // from a random base of 0–90 degrees.
        float randomSpin = Random.Range(0f, 90f);
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + 90));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + (90 + 45)));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + (90 + 90)));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + (90 + 90 + 45)));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + (90 + 90 + 90)));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + (90 + 90 + 90 + 45)));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + 0));
        Instantiate(spread, transform.position, Quaternion.Euler(0, 0, randomSpin + 45));
    }

    IEnumerator Die()
    {
        // Shakes the camera through SendMessage with a magnitude of 0.003.
        camera.SendMessage("BeginShortShake", .003f);
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        animator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        // Splits the 0.333-second death time so the spread bursts halfway through.
        yield return new WaitForSeconds(0.1665f);
        SpawnSpread();
        yield return new WaitForSeconds(0.1665f);
        Destroy(gameObject);
    }
}
