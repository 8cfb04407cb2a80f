/*
 * Fights each easy boss in endless mode. Fight starts a boss wave from a seed and returns the boss
 * script once its warning and name are logged, Hit damages a part and checks its flash, and
 * EndsTheWave checks what follows the kill. The tests run the clock to each attack, count the
 * ship's hits by bullet name and read the HUD bar after measured damage.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class EasyBossTests
{
    /// <summary>Starts endless mode on a boss wave; the seed makes BossManager pick the boss's own
    /// entry (and every easy field holds that boss, should the draw ever change).</summary>
    static T Fight<T>(int seed, System.Func<BossManager, GameObject> boss, string name) where T : Boss
    {
        Harness.StartBossWave(BossTier.Easy, boss, seed);
        Harness.Run(8.5f);
        Assert.True(Logged("WARNING"));
        Assert.True(Logged("Boss: " + name));
        return Object.FindObjectOfType<T>();
    }

    static void Hit(Component part, float damage)
    {
        part.SendMessage("Damage", damage);
        // The hit must set _FlashAmount to exactly 1 at once, before any time runs.
        Assert.Equal(1f, part.GetComponent<SpriteRenderer>().material.GetFloat("_FlashAmount"));
    }

    /// <summary>The dying boss drops pixels, scores and fades its music; once it is gone the
    /// endless waves go on.</summary>
    static void EndsTheWave(GameObject boss, AudioSource music, float seconds)
    {
        Harness.Run(0.5f);
        Assert.Contains(EngineHost.LiveObjects(), o => o.name == "SmallEnergyPickup(Clone)");
        Assert.NotEqual("0", Hud.ScoreText);
        Assert.Contains(EngineHost.LiveObjects(), o => o.name.StartsWith("Explosion"));
        Harness.Run(seconds);
        Assert.False(music.isPlaying);
        Assert.True(boss == null);
        Assert.True(Logged("WAVE 1"));
    }

    [Fact]
    public void OgreAndItsHandsFightUntilItsDeathEndsTheWave()
    {
        Ogre ogre = Fight<Ogre>(4, m => m.ogre, "Ogre");
        // The ogre settles about 0.75 up (within 0.2) with two hands. 3 s later the ship has taken
        // one UBHSpread hit, and by 10 s both hands squeeze.
        Assert.Equal(0.75f, ogre.transform.position.y, 0.2f);
        OgreHand[] hands = Object.FindObjectsOfType<OgreHand>();
        Assert.Equal(2, hands.Length);
        Harness.Run(3f);
        Assert.Equal(1, HitBy("UBHSpread"));
        Harness.Run(7f);
        Assert.True(hands.All(h => h.GetComponent<Animator>().GetBool("isSqueezing")));
        Hit(ogre, 50f);
        Hit(hands[0], 100f);
        // After 50 damage to the ogre and 100 to a hand, the ogre has 100 health and the bar shows
        // 0.4. 100 more damage kills it and logs "kill this hand".
        Assert.Equal(100f, ogre.health);
        Assert.Equal(0.4f, Hud.Bar, 0.01f);
        Assert.True(Object.FindObjectOfType<BossManager>().bossMusic.isPlaying);
        ogre.SendMessage("Damage", 100f);
        Assert.True(Logged("kill this hand"));
        EndsTheWave(ogre.gameObject, Object.FindObjectOfType<BossManager>().bossMusic, 9f);
        Assert.True(hands.All(h => h == null));
    }

    [Fact]
    public void VakternGoesThroughItsFormsBehindItsShieldUntilItsDeathEndsTheWave()
    {
        VakternEye eye = Fight<VakternEye>(3, m => m.vaktern, "Vaktern");
        AudioSource music = Object.FindObjectOfType<BossManager>().customTrack;
        Assert.Equal("Vaktern Theme", music.clip.name);
        VakternShield shield = eye.GetComponentInChildren<VakternShield>();
        Hit(shield, 5f);
        // 5 damage and then 10 break the shield, which turns its collider off until 5.5 s later.
        // 10 damage to the eye leaves the bar at 0.8, and 2 s later four explosion shots are out.
        shield.SendMessage("Damage", 10f);
        Assert.False(shield.GetComponent<CircleCollider2D>().enabled);
        Hit(eye, 10f);
        Assert.Equal(0.8f, Hud.Bar, 0.01f);
        Harness.Run(2f);
        Assert.Equal(4, Count("Explosion Shot(Clone)"));
        Harness.Run(3.5f);
        Assert.True(shield.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(1, HitBy("UBHSpread"));
        Harness.Run(3f);
        // The eye sits between 0.5 and 1 from x = 0 on either side. Later, a damaged orb gives a
        // bullet that hits the ship within 0.25 s.
        Assert.InRange(Mathf.Abs(eye.transform.position.x), 0.5f, 1f);
        Harness.Run(4.5f);
        VakternShot orb = Object.FindObjectOfType<VakternShot>();
        orb.SendMessage("Damage", 3f);
        Harness.Run(0.25f);
        Assert.Equal(1, HitBy("Vaktern Orb Bullet"));
        eye.SendMessage("Damage", 40f);
        EndsTheWave(eye.gameObject, music, 6.5f);
    }

    [Fact]
    public void VakternKilledInItsThirdFormDropsNoMoreShots()
    {
        VakternEye eye = Fight<VakternEye>(3, m => m.vaktern, "Vaktern");
        // Waits up to 20 s for the third form to shoot, then kills the eye with exactly its
        // remaining health.
        RunUntil(() => eye.form3ShotCtrl.shooting, 20f);
        VakternShot[] before = Object.FindObjectsOfType<VakternShot>();
        eye.SendMessage("Damage", eye.health);
        Harness.Run(3f);
        Assert.All(Object.FindObjectsOfType<VakternShot>(), shot => Assert.Contains(shot, before));
    }

    [Fact]
    public void BullFrogPhaseOneGivesWayToPhaseTwoWhoseDeathEndsTheWave()
    {
        BullFrogPhase1 phase1 = Fight<BullFrogPhase1>(1, m => m.buddy, "Buddy");
        GameObject frog = phase1.transform.parent.gameObject;
        BullFrogEye[] eyes = phase1.GetComponentsInChildren<BullFrogEye>();
        // 30 damage to one eye leaves the bar at 0.8. 2.5 s later its iris spins and the ship has
        // taken one UBHSpread hit.
        Hit(eyes[0], 30f);
        Assert.Equal(0.8f, Hud.Bar, 0.01f);
        Harness.Run(2.5f);
        Assert.True(eyes[0].iris.GetComponent<Animator>().GetBool("isSpinning"));
        Assert.Equal(1, HitBy("UBHSpread"));
        // Eye 0, with 100 damage in all, and eye 1, with 50, end phase one. Phase two then stands
        // under the same frog, and the boss name has been logged a second time.
        eyes[0].SendMessage("Damage", 70f);
        eyes[1].SendMessage("Damage", 50f);
        Harness.Run(10.5f);
        Assert.True(phase1 == null);
        BullFrogPhase2 phase2 = Object.FindObjectOfType<BullFrogPhase2>();
        Assert.Same(frog.transform, phase2.transform.parent);
        Assert.Equal(2, EngineHost.Log.Count(l => l.EndsWith("] Boss: Buddy")));
        Harness.Run(3.5f);
        // 135 damage to each phase-two eye ends the wave, and 11 s more is allowed for the music
        // to stop and the frog to go.
        Assert.True(phase2.frown.shotController.shooting);
        foreach (BullFrogEye eye in phase2.GetComponentsInChildren<BullFrogEye>())
            eye.SendMessage("Damage", 135f);
        EndsTheWave(frog, Object.FindObjectOfType<BossManager>().bossMusic, 11f);
    }
}
