/*
 * Boss enemy that moves back and forth across the top of the screen. On Start it adds a
 * level-specific shield and runs four timed attack loops: bug swarms, a healer from the side, a
 * laser and a three-way spread burst. Each loop stops at its next check once health is 0 or below.
 * The killing blow scores, advances the level and destroys the boss. Damage and Heal report the
 * health fraction to the health bar.
 */
using System.Collections;
using UnityEngine;

public class Nibiru : Enemy
{
    public GameObject shield1;
    public GameObject shield2;
    public GameObject shield3;
    
    public GameObject spaceBug1;
    public GameObject spaceBug2;
    public GameObject healthBar;
    public NibiruLaser nLaser;
    public GameObject spread;
    public GameObject healer;

    private float maxHealth; 
    private SpriteRenderer sr; 
    
    public float speed = 1.0f;
    public int score = 200; //score awarded to killer
    private float leftLimit = -1.3f;
    private float rightLimit = 1.3f;
    private int direction = 1;

    public Nibiru()
    {
        health = 25.0f;
    }
    
    void Start()
    {
        // Takes a snapshot of health here. Heal caps at this value, and the bar shows health as a
        // fraction of it.
        maxHealth = health;
        sr = GetComponent<SpriteRenderer>();

        // Levels 1 to 3 each get their own shield parented to the boss, offset by the prefab's
        // own position. Other levels get none.
        switch (GameVarsObject.Level)
        {
            case 1:
                Instantiate(shield1, transform.position + shield1.transform.position, Quaternion.identity, transform);
                break;
            case 2:
                Instantiate(shield2, transform.position + shield2.transform.position, Quaternion.identity, transform);
                break;
            case 3:
                Instantiate(shield3, transform.position + shield3.transform.position, Quaternion.identity, transform);
                break;
        }

        // The integer range returns -1 or 0, so there is a 50/50 chance of starting to the left.
        if (Random.Range(-1, 1) == 0)
        {
            direction = -1;
        }

        StartCoroutine("SpawnSpaceBug");
        StartCoroutine("SpawnHealer");
        StartCoroutine("ShootLaser");
        StartCoroutine("BurstFire");
    }

    // Update is called once per frame
    void Update()
    {
        // Reverses direction at ±1.3, so the boss bounces between these limits.
        if (transform.position.x <= leftLimit)
        {
            direction = 1;
        }
        else if (transform.position.x >= rightLimit)
        {
            direction = -1;
        }

        Vector3 move = Vector3.right * direction * speed * Time.deltaTime;
        // The vertical wobble is a fixed step per frame, not scaled by frame time. Only the
        // sideways part uses speed and deltaTime.
        transform.Translate(new Vector3(move.x, 0.001f * Mathf.Cos(10 * transform.position.x), 0.0f));
    }

    IEnumerator SpawnSpaceBug()
    {
        //spawn space bugs
        while (health > 0)
        {
            yield return new WaitForSeconds(Random.Range(3.0f, 5.0f));
            // The integer range gives 4 to 8 bugs. They are placed above the screen at x ±1.5 and
            // y 2 to 6.
            float bugCount = Random.Range(4, 9);
            for (int i = 0; i < bugCount; i++)
            {
                Vector2 bugPos = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2.0f, 6.0f));
                Instantiate(spaceBug1, bugPos, Quaternion.identity);
            }
            // Either 0 or 1 of the second bug type.
            bugCount = Random.Range(0, 2);
            for (int i = 0; i < bugCount; i++)
            {
                Vector2 bugPos = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(1.5f, 3.5f));
                Instantiate(spaceBug2, bugPos, Quaternion.identity);
            }

        }
    }

    IEnumerator SpawnHealer()
    {
        //spawn healer now and then
        while (health > 0)
        {
            yield return new WaitForSeconds(Random.Range(20.0f, 30.0f));
                        
            // Returns -1 or 0, and 0 is mapped to 1. A direction of 1 spawns the healer on the
            // left at x -1.8 so it moves right; -1 spawns it on the right.
            int direction = Random.Range(-1, 1);
            if (direction == 0)
            {
                direction = 1;
            }
            Vector2 position = new Vector2(direction == 1 ? -1.8f : 1.8f, Random.Range(0.5f, 0.9f));
            GameObject h = Instantiate(healer, position, Quaternion.identity);
            h.SendMessage("SetDirection", direction == 1 ? 1 : -1);
        }
    }

    IEnumerator ShootLaser()
    {
        while (health > 0)
        {
            yield return new WaitForSeconds(Random.Range(2.0f, 7.0f));
            nLaser.StartLaser();
        }
    }

    IEnumerator BurstFire()
    {
        while (health > 0) {
            yield return new WaitForSeconds(Random.Range(10.0f, 15.0f));
            // Three volleys one second apart. Each volley has shots at +30, 0 and -30 degrees from
            // the boss position.
            for (int i = 0; i < 3; i++)
            {
                Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 30f));
                Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 0f));
                Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, -30f));
                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        // The killing blow awards score and advances the level, wrapping from 3 back to 1; isDead
        // keeps a later hit in the same frame from doing it again.
        if (health <= 0 && !isDead)
        {
            // Set before anything else, so a second hit in the same frame skips the scoring and
            // level change.
            isDead = true;
            Destroy(healthBar);
            GameVarsObject.Score += score;
            if (GameVarsObject.Level < 3)
            {
                GameVarsObject.Level += 1; //increase level
            } else {
                GameVarsObject.Level = 1;
            }
            Destroy(gameObject);
        }
        StartCoroutine("Flash");
        healthBar.SendMessage("UpdateHealth", health/maxHealth);
    }

    IEnumerator Flash()
    {
        for(int i=0; i<2; i++){
            sr.enabled = false;
            yield return new WaitForSeconds(.025f);
            sr.enabled = true;
            yield return new WaitForSeconds(.025f);
        }
    }

    public void Heal(float x)
    {
        health += x;
        // Clamps to the starting health, so healing never fills the bar past full.
        if (health > maxHealth)
        {
            health = maxHealth;
        }
        healthBar.SendMessage("UpdateHealth", health / maxHealth);
    }
}
