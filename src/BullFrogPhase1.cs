/*
 * First boss phase: it shows the health bar, name and music, and loses health only through
 * EyeDamage messages sent by its eyes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogPhase1 : Boss {
    private float maxHealth;

    private BullFrogPhase1() {
        health = 150;
    }

    void Start() {
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);
        maxHealth = health;
    }

    public void EyeDamage(float damage) {
        health -= damage;
        UpdateHealthBar(health);

        if (health <= 0) {
            FadeOutHealthBar();
            StartCoroutine("Die");
        }
    }

    /// <summary>
    /// Each hit at or below zero starts another Die, but the manager's existence check keeps the
    /// second phase to one instance.
    /// </summary>
    private IEnumerator Die() {
        BullFrogManager manager = GetComponentInParent<BullFrogManager>();

        yield return new WaitForSeconds(10);
        manager.SpawnNextPhase();
        Destroy(gameObject);
    }
}
