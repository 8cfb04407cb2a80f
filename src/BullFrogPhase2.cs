/*
 * Second boss phase. Its health drops through EyeDamage messages from its eyes, and at zero it
 * fades out the music and the frown, then removes the whole boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogPhase2 : Boss {
    private float maxHealth;
    public BullFrogFrown frown;

    private BullFrogPhase2() {
        health = 270;
    }

    void Start() {
        DisplayHealthBar();
        DisplayBossName();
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

    private IEnumerator Die() {
        FadeOutBossMusic();
        BullFrogManager manager = GetComponentInParent<BullFrogManager>();
        frown.StartFadeOut();
        yield return new WaitForSeconds(10);
        // Destroying the manager also destroys this phase, which is its child.
        Destroy(manager.gameObject);
    }
}
