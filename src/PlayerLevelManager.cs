using UnityEngine;

/// <summary>
/// Counts the pixels the ship collects and upgrades it at each threshold: odd levels add a bullet
/// to each shot, even levels shorten the delay between shots.
/// </summary>
public class PlayerLevelManager : MonoBehaviour
{
    public int[] levelThresholds = { 10, 25, 50, 100 };
    public int maxBulletCount = 3;
    public float fireRateStep = 0.02f;

    private int pixelsCollected;
    private int level;

    public void HandlePlayerUpgrade()
    {
        pixelsCollected++;
        if (level < levelThresholds.Length && pixelsCollected >= levelThresholds[level])
        {
            level++;
            UpgradePlayer();
        }
    }

    private void UpgradePlayer()
    {
        Player player = FindObjectOfType<Player>();
        if (!player)
        {
            return;
        }
        if (level % 2 == 1 && player.GetBulletCount() < maxBulletCount)
        {
            player.SetBulletCount(player.GetBulletCount() + 1);
        }
        else if (player.nextFire > player.nextFireMin)
        {
            player.SetNextFire(fireRateStep);
        }
        player.StartFlash();
        Debug.Log("Ship upgraded to level " + level);
    }
}
