/*
 * Base enemy: subtracts damage from health and destroys the object at zero, damages Player- or
 * Ally-tagged objects it collides with, and rolls weapon-energy drops and score when subclasses
 * ask. A drop picks one colour string and sends it to the SetDrop of each spawned pickup.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    public float health = 5f;
    public bool canTakeDamage = true;
    public float dropRate;
    public bool isDead;
    public bool healable;
    public Player inheritedPlayer;
    public GameObject smallEnergyPickup;

    SpriteRenderer spriteRenderer;
    PlayerScore playerScore;
    PauseManager pauseManager;

    public void Init()
    {
    }

    public virtual void Damage(float damage)
    {
        // While canTakeDamage is false the hit is ignored entirely, flash included.
        if (canTakeDamage) {
            health -= damage;

            if (health <= 0f)
            {
                Destroy(gameObject);
            }

            StartCoroutine("Flash");
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }

    private void GetInheritedPlayer()
    {
        // With no object named "Player", inheritedPlayer is null and no pickup is dropped.
        GameObject player = GameObject.Find("Player");
        inheritedPlayer = player ? player.GetComponent<Player>() : null;
    }

    private string HandleWeaponType()
    {
        GetInheritedPlayer();
        if (inheritedPlayer != null)
        {
            // The int overload excludes its upper bound, so 0, 1 and 2 each pick one colour with
            // equal chance.
            switch (Random.Range(0, 3))
            {
                case 0:
                    return "grey";
                case 1:
                    return "red";
                case 2:
                    return "green";
            }
        }

        return string.Empty;
    }

    public void HandleWeaponPickups(float chance, int maxAmount, Vector3 spawnPoint)
    {
        // chance is a percentage: 25 succeeds when the roll from 1 to 100 is at most 25, about a
        // quarter of the time, and 100 or more succeeds on every roll.
        if (Random.Range(1f, 100f) <= chance)
        {
            string weaponChoice = HandleWeaponType();

            if (weaponChoice.Length > 0)
            {
                // maxAmount + 1 because the int overload excludes the upper bound, giving 1 to
                // maxAmount pickups.
                int numberToSpawn = Random.Range(1, maxAmount + 1);
                for (int i = 0; i < numberToSpawn; i++)
                {
                    // Jitter of up to 0.05 units per axis keeps several pickups from stacking on
                    // one point.
                    Vector3 slightOffset = new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0f);
                    GameObject instance = Instantiate(smallEnergyPickup, spawnPoint + slightOffset, Quaternion.identity);
                    GenericPickup pickup = instance.GetComponentInChildren<GenericPickup>();
                    pickup.SendMessage("SetDrop", weaponChoice);
                }
            }
        }
    }

    public void HandleWeaponPickups(float chance, int maxAmount)
    {
        if (ApplicationSettings.GetHardcoreEndlessMode())
        {
            // Hardcore endless mode divides the drop chance by 1.5, so 30 becomes 20.
            HandleWeaponPickups(chance / 1.5f, maxAmount, transform.position);
        }
        else
        {
            HandleWeaponPickups(chance, maxAmount, transform.position);
        }
    }

    public virtual void HandleScore(float score) {
        playerScore = FindObjectOfType<PlayerScore>();
        if (playerScore != null) {
            playerScore.AddToScore(score);
        }
    }

    public virtual bool GameIsPaused() {
        // The lookup repeats until a manager is found; with none in the scene the game counts as
        // unpaused.
        if (pauseManager == null) {
            pauseManager = FindObjectOfType<PauseManager>();
        }

        if (pauseManager) {
            return pauseManager.isPaused;
        }

        return false;
    }
}
