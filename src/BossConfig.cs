/*
 * Plain data holder for how many easy, medium and hard bosses to spawn; the parameterless
 * constructor leaves all three counts at 0.
 */
using UnityEngine;

public class BossConfig {
    public int easyBossesToSpawn { get; set; }
    public int medBossesToSpawn { get; set; }
    public int hardBossesToSpawn { get; set; }

    public BossConfig() {
    }

    public BossConfig(int easyBossesToSpawn, int medBossesToSpawn, int hardBossesToSpawn) {
        this.easyBossesToSpawn = easyBossesToSpawn;
        this.medBossesToSpawn = medBossesToSpawn;
        this.hardBossesToSpawn = hardBossesToSpawn;
    }
}
