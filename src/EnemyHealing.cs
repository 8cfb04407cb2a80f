using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Heals its parent enemy by amountToHeal after lifeSpan seconds. Each Renew call made during the
/// wait adds one more heal and wait; after that the particles stop and the object removes itself.
/// </summary>
public class EnemyHealing : MonoBehaviour
{
    ParticleSystem particles;
    public float lifeSpan = 1f;
    public float amountToHeal = 0.25f;

    bool renew = true;

    // Start is called before the first frame update
    void Start()
    {
        // Get particles
        particles = GetComponentInChildren<ParticleSystem>();

        StartCoroutine("Die");
    }

    IEnumerator Die()
    {
        while (renew)
        {
            // The flag is cleared before the wait, so a Renew that arrives during the wait
            // schedules exactly one more heal.
            renew = false;
            yield return new WaitForSeconds(lifeSpan);
            HealParentEnemy();
        }

        // Time to go, stop particles and destroy self
        particles.Stop();
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
        // Enemies can be healed by other healing shots later (API allows it), but won't be healed by this script (only healing source one emission)
    }

    void HealParentEnemy()
    {
        // Find enemy
        var enemy = GetComponentInParent<Enemy>();

        // Dead enemies, enemies at 0 health and enemies that are not healable are left alone;
        // nothing caps the health gained.
        if (!enemy.isDead && enemy.health > 0f && enemy.healable)
        {
            enemy.health = enemy.health + amountToHeal;
        }
    }

    public void Renew()
    {
        renew = true;
    }
}
