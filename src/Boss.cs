/*
 * Boss adds boss-fight hooks to the enemy base by finding a warning display, a health bar and a
 * music manager in the scene when called and passing name, health and music requests to them.
 * Health-bar updates are ignored while no bar is assigned.
 */
using UnityEngine;

public class Boss : Enemy {
    public BossHealthBar bossHealthBar;
    public AudioClip bossMusic;
    public string bossName = string.Empty;
    
    public Boss() {

    }

    public void DisplayBossName() {
        BossWarning bossWarning = FindObjectOfType<BossWarning>();
        bossWarning.StartDisplayBossName(bossName);
    }

    public void DisplayHealthBar() {
        bossHealthBar = FindObjectOfType<BossHealthBar>();
        if (bossHealthBar != null) {
            bossHealthBar.StartFadeIn();
            // The bar's maximum is the boss's health at the moment of this call.
            bossHealthBar.SetMaxHealth(health);
        }
    }

    public void UpdateHealthBar(float health) {
        if (bossHealthBar != null) {
            bossHealthBar.UpdateHealth(health); 
        }
    }

    public void FadeOutHealthBar() {
        bossHealthBar.StartFadeOut();
    }

    public void PlayBossMusic(AudioClip audioClip = null, float volume = 0.25f) {
        BossManager bossManager = FindObjectOfType<BossManager>();

        // Without a clip the manager's own parameterless PlayBossMusic is used, and the volume
        // argument is dropped.
        if (audioClip) {
            bossManager.PlayBossMusic(audioClip, volume);
        }
        else {
            bossManager.PlayBossMusic();
        }
    }
    
    public void FadeOutBossMusic() {
        BossManager bossManager = FindObjectOfType<BossManager>();

        if (bossManager) {
            bossManager.StartFadeOutBossMusic();
        }
    }
}
