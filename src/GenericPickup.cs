/*
 * Pickup that spins, pulses in scale, blinks between its colour and white and can despawn after
 * flickering. SetDrop takes "grey", "red" or "green", sets the type and colour, and starts a
 * stream of tinted trail objects. With autoMoveTowardsPlayer set it drifts toward the
 * Player-tagged object while that player is ready, alive and not shooting. On touching the player
 * it requests an upgrade from the level manager, adds energy of the matching kind, plays a sound,
 * hides itself and destroys its parent a second later.
 */
using System.Collections;
using UnityEngine;

public class GenericPickup : MonoBehaviour
{
    public const string GREY = "grey";
    public const string RED = "red";
    public const string GREEN = "green";

    public float rotationSpeed = 2f;
    public float floatSpeed = 5f;
    public bool autoMoveTowardsPlayer;
    public float energyAmount = 2f;
    public bool willDespawn;
    public float despawnTime = 3f;
    public GameObject trail;
    public Color color;
    public Color grey;
    public Color red;
    public Color green;

    bool isGrey;
    bool isRed;
    bool isGreen;
    Color white = Color.white;
    Rigidbody2D rb;
    BoxCollider2D box;
    CircleCollider2D circle;
    Animator animator;
    SpriteRenderer sr;
    AudioSource pickUp;

    GameObject player;
    Player actualPlayer;
    PlayerLevelManager playerLevelManager;
    bool moveTowardsPlayer;
    bool isDead;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        pickUp = GetComponent<AudioSource>();
        // When spawned by an enemy drop, SetDrop has already run before Start, so this applies the
        // colour it chose; SetDrop uses no fields cached here, which is what lets it run first.
        sr.color = color;

        player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            actualPlayer = player.GetComponent<Player>();
        }
        
        transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-180f, 180f));
        
        StartCoroutine("Bob");
        StartCoroutine("Blink");

        if (willDespawn){
            StartCoroutine("Despawn");
        }
    }

    public void Init()
    {
    }

    public void SetDrop(string drop)
    {
        // Any other string sets no type flag, so touching the pickup still upgrades and plays the
        // sound but adds no energy.
        switch (drop)
        {
            case GREY:
                isGrey = true;
                color = grey;
                break;
            case RED:
                isRed = true;
                color = red;
                // Tints the second SpriteRenderer found on this object and its children too; grey
                // leaves it unchanged.
                GetComponentsInChildren<SpriteRenderer>()[1].color = red;
                break;
            case GREEN:
                isGreen = true;
                color = green;
                GetComponentsInChildren<SpriteRenderer>()[1].color = green;
                break;

        }
        StartCoroutine("SpawnTrails");
    }

    private void Update()
    {
        CheckToMoveTowardsPlayer();
    }

    void CheckToMoveTowardsPlayer()
    {
        if (autoMoveTowardsPlayer && player)
        {
            // Checked every frame, so the pull pauses while the player shoots and resumes
            // afterwards.
            if (!actualPlayer.GetIsShooting() && !actualPlayer.GetIsDead() && actualPlayer.GetIsReady())
            {
                moveTowardsPlayer = true;
            }
            else
            {
                moveTowardsPlayer = false;
            }
        }
    }

    void FixedUpdate()
    {
        Spin();
        if (moveTowardsPlayer)
        {
            LerpTowardsPlayer();
        }
    }

    private void Spin()
    {
        // rotationSpeed is in degrees per second, so 2 turns the body 2 degrees each second.
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    private void LerpTowardsPlayer()
    {
        // Moves floatSpeed units per second and stops on the player's position instead of passing
        // it.
        transform.position = Vector3.MoveTowards(transform.position, player.transform.position, floatSpeed * Time.deltaTime);
    }

    IEnumerator Bob()
    {
        Vector3 size = new Vector3(0.25f, 0.25f, 0.25f);
        while (!isDead)
        {
            // Adds 0.25 on each axis for a second and removes it for a second, so a scale of 1
            // pulses between 1.25 and 1.
            transform.localScale = transform.localScale + size;
            yield return new WaitForSeconds(1f);
            transform.localScale = transform.localScale - size;
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator Blink()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(0.5f);
            sr.color = white;
            yield return new WaitForSeconds(0.5f);
            sr.color = color;
        }
    }

    IEnumerator SpawnTrails()
    {
        while (!isDead)
        {
            // A new trail appears every 0.25 to 0.55 seconds until Death sets isDead.
            yield return new WaitForSeconds(Random.Range(0.25f, 0.55f));
            GameObject trailInstance = Instantiate(trail, transform.position, Quaternion.Euler(0f, 0f, 0f));
            trailInstance.GetComponent<SpriteRenderer>().color = color;
        }
    }

    IEnumerator Despawn()
    {
        yield return new WaitForSeconds(despawnTime);
        // Ten hide-and-show cycles of 0.2 seconds give two seconds of flicker after despawnTime.
        for (int i = 0; i < 10; i++)
        {
            sr.enabled = false;
            yield return new WaitForSeconds(0.1f);
            sr.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(transform.parent.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            actualPlayer = GetActualPlayer();

            if (playerLevelManager == null) {
                playerLevelManager = FindObjectOfType<PlayerLevelManager>();
            }

            playerLevelManager.HandlePlayerUpgrade();
            
            if (isGrey)
            {
                HandleGrey();
            } 
            else if (isRed)
            {
                HandleRed();
            } 
            else if (isGreen)
            {
                HandleGreen();
            }

            pickUp.Play();
            // The box collider goes off and the sprite hides now, while the object lives one more
            // second before Death destroys the parent.
            box.enabled = false;
            sr.enabled = false;
            StartCoroutine("Death");
        }
    }

    Player GetActualPlayer()
    {
        return player.GetComponent<Player>();
    }

    void HandleGrey()
    {
        if (actualPlayer)
        {
            actualPlayer.SetEnergy(energyAmount);
            actualPlayer.StartFlash();
        }

    }

    void HandleRed()
    {
        if (actualPlayer)
        {
            actualPlayer.SetHoningEnergy(energyAmount);
            actualPlayer.StartFlash();
        }
    }

    void HandleGreen()
    {
        if (actualPlayer)
        {
            actualPlayer.SetDroneEnergy(energyAmount);
            actualPlayer.StartFlash();
        }
    }

    IEnumerator Death()
    {
        isDead = true;
        GetComponentsInChildren<SpriteRenderer>()[1].enabled = false;
        yield return new WaitForSeconds(1f);
        Destroy(transform.parent.gameObject);
    }
}
