/*
 * Plays the Tutorial scene through the test harness with simulated input, then checks the
 * on-screen prompt, spawned objects, ship fields and the active scene. The helpers start the
 * scene, optionally at a later section, read the prompt, hold a control for a time and deal damage
 * to every Pod. Each test is a timeline of presses and Harness.Run calls, so the durations between
 * asserts are part of what is tested. StartTutorial registers an empty scene under the
 * endless-mode name so that the tutorial's final scene switch has a target.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Scene name used both when registering the empty scene and in the assertions on
    /// EngineHost.ActiveScene.
    /// </summary>
    const string EndlessMode = "Final Endless Mode";

    /// <summary>Starts the Tutorial scene, at a section if given (its inspector value).</summary>
    static Player StartTutorial(int section = 0)
    {
        Harness.Start("Tutorial");
        // The HasScene guard keeps later tests from registering the name a second time, and the
        // registered loader is an empty lambda, so switching to it builds nothing.
        if (!EngineHost.HasScene(EndlessMode)) EngineHost.RegisterScene(EndlessMode, () => { });
        // This is set before any Harness.Run advances time, and the default of 0 leaves the
        // inspector's first section in place.
        Object.FindObjectOfType<Tutorial>().startingSection = section;
        return Harness.Ship;
    }

    /// <summary>
    /// Reads the UI Text named "Tutorial Text"; between sections it is the empty string, as the
    /// assertion after the warp shows.
    /// </summary>
    static string Said() => GameObject.Find("Tutorial Text").GetComponent<Text>().text;

    /// <summary>
    /// The control stays pressed for the whole run and is released only after it.
    /// </summary>
    static void Hold(string control, float seconds)
    {
        Input.Press(control);
        Harness.Run(seconds);
        Input.Release(control);
    }

    /// <summary>The bloops a player would shoot down, killed outright.</summary>
    static void KillBloops()
    {
        // Every Pod gets 30 damage by SendMessage, and the both-bloops test relies on that amount
        // to remove a single pod.
        foreach (Pod pod in Object.FindObjectsOfType<Pod>()) pod.gameObject.SendMessage("Damage", 30f);
    }

    [Fact]
    public void TheNineSectionsRunInOrderThenEndlessModeLoads()
    {
        Player ship = StartTutorial();
        Harness.Run(0.1f);
        Transform planet = Object.FindObjectOfType<Planet>().transform;
        float planetY = planet.position.y;
        Harness.Run(9f);
        Assert.Equal("Move using the analog stick.", Said());
        // After the intro the planet has moved down from where it stood at 0.1 s.
        Assert.True(planet.position.y < planetY);
        Assert.NotNull(GameObject.Find("Joystick(Clone)"));
        Harness.Run(5f);
        Assert.StartsWith("While moving, press the warp button", Said());

        // The warp press is made while RightArrow is held, matching the prompt to warp while
        // moving.
        Input.Press("RightArrow");
        Harness.Press("C", 6.3f);
        Input.Release("RightArrow");
        Assert.Equal("", Said());
        Harness.Run(4f);
        Assert.Equal("Try to warp through the bullets and reach the goal.", Said());
        Assert.NotEmpty(Object.FindObjectsOfType<UBHSpread>());
        // Holding up for 1.3 s and then waiting 1.3 s brings the ship to exactly (0, -1.031, 0)
        // and removes the green zone.
        Hold("UpArrow", 1.3f);
        Harness.Run(1.3f);
        Assert.Equal(new Vector3(0f, -1.031f, 0f), ship.transform.position);
        Assert.True(GameObject.Find("GreenZone(Clone)") == null);

        Assert.Equal("Hold down the shoot button and destroy these enemies.", Said());
        // Each kill moves the tutorial to the next prompt within 1 s.
        KillBloops();
        Harness.Run(1f);
        Assert.StartsWith("Hold circle to use your chargeshot.", Said());
        KillBloops();
        Harness.Run(1f);
        Assert.StartsWith("Tap the LEFT SHOULDER BUTTON to change weapons.", Said());
        KillBloops();
        Harness.Run(1f);
        Assert.StartsWith("Some enemies drop 'pixels'", Said());
        Harness.Run(5.6f);
        // After 5.6 s the pixels section has placed exactly three pods.
        Assert.Equal(3, Object.FindObjectsOfType<Pod>().Length);
        KillBloops();
        Harness.Run(0.5f);
        Assert.StartsWith("You can hold down the LEFT TRIGGER", Said());
        Harness.Run(6f);
        Assert.Equal("Good luck!", Said());
        // The scene does not switch as soon as "Good luck!" appears; it changes only after the
        // further 6.2 s.
        Assert.Equal("Tutorial", EngineHost.ActiveScene);
        Harness.Run(6.2f);
        Assert.Equal(EndlessMode, EngineHost.ActiveScene);
        // The whole run must raise no exception and log no line containing "Error".
        Assert.Equal(0, EngineHost.ExceptionCount);
        Assert.DoesNotContain(EngineHost.Log, line => line.Contains("Error"));
    }

    [Fact]
    public void ASectionWaitsForBothBloops()
    {
        StartTutorial(4);
        Harness.Run(0.5f);
        // Only the first pod is hit, so after 2 s one pod remains and the prompt has not moved on;
        // the section waits until the last one is killed.
        Object.FindObjectsOfType<Pod>()[0].gameObject.SendMessage("Damage", 30f);
        Harness.Run(2f);
        Assert.Single(Object.FindObjectsOfType<Pod>());
        Assert.StartsWith("Hold down the shoot button", Said());
        KillBloops();
        Harness.Run(1f);
        Assert.StartsWith("Hold circle to use your chargeshot.", Said());
    }

    [Fact]
    public void StartSkipsToEndlessModeUnpaused()
    {
        StartTutorial(5);
        Harness.Run(1f);
        // Return switches to the endless scene with no Run in between, and the time scale is back
        // at 1.
        Harness.Press("Return");
        Assert.Equal(EndlessMode, EngineHost.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheShipMovesDashesShootsAndSpendsItsEnergies()
    {
        Player ship = StartTutorial();
        Harness.Run(0.1f);
        // Half a second to the right gives an x between 0.7 and 0.8; with LeftShift held the same
        // half second to the left covers only 0.35 to 0.4, about half the distance.
        Hold("RightArrow", 0.5f);
        float x = ship.transform.position.x;
        Assert.InRange(x, 0.7f, 0.8f);
        Input.Press("LeftShift");
        Hold("LeftArrow", 0.5f);
        Input.Release("LeftShift");
        Assert.InRange(ship.transform.position.x, x - 0.4f, x - 0.35f);

        Input.Press("UpArrow");
        // A dash upward; the Damage sent right after it leaves lives at 3, and 0.2 s later the
        // dash has ended near y -0.5 with no invulnerability left.
        Harness.Press("C", 0f);
        Input.Release("UpArrow");
        ship.gameObject.SendMessage("Damage");
        Assert.Equal(3, ship.lives);
        Harness.Run(0.2f);
        Assert.InRange(ship.transform.position.y, -0.55f, -0.5f);
        Assert.False(ship.GetPlayerHasIFrames());

        Hold("Z", 0.5f);
        // Half a second of fire leaves 3 or 4 lasers, depending on frame timing.
        Assert.InRange(Object.FindObjectsOfType<Laser>().Length, 3, 4);
        Hold("X", 1.1f);
        Harness.Run(0.05f);
        Assert.NotNull(GameObject.Find("ChargeLaser(Clone)"));

        // 150 is split into 100 drone energy and 50 reserve. A and then Z fire the beam for 1 (99
        // left), D fires 12 lasers for 50 (49 left), and F refills from the reserve back to 99,
        // emptying it, so the bar reads 99/100 = 0.99.
        ship.SetDroneEnergy(150f);
        Assert.Equal(50f, ship.reserveEnergy);
        Harness.Press("A");
        Harness.Press("Z");
        Assert.NotNull(GameObject.Find("DroneBeam(Clone)"));
        Assert.Equal(99f, ship.droneEnergy);
        int lasers = Object.FindObjectsOfType<Laser>().Length;
        Harness.Press("D", 0f);
        Assert.Equal(lasers + 12, Object.FindObjectsOfType<Laser>().Length);
        Assert.Equal(49f, ship.droneEnergy);
        Harness.Press("F", 0f);
        Assert.Equal(99f, ship.droneEnergy);
        Assert.Equal(0f, ship.reserveEnergy);
        Assert.Equal(0.99f, GameObject.Find("Drone Energy").GetComponent<Image>().fillAmount, 3);

        UbhShotCtrl curtain = Object.FindObjectOfType<Tutorial>().shotController1;
        // Places the first shot's bullet prefab of the tutorial's shot controller on the ship; 0.1
        // s later it has cost one life and no UBHSpread remains.
        Object.Instantiate(curtain.m_shotList[0].m_shotObj.m_bulletPrefab, ship.transform.position, Quaternion.identity);
        Harness.Run(0.1f);
        Assert.Equal(2, ship.lives);
        Assert.Empty(Object.FindObjectsOfType<UBHSpread>());
    }

    [Fact]
    public void PixelsDriftToTheShipFillItsEnergyAndLevelItUp()
    {
        Player ship = StartTutorial(7);
        // Section 7 drops pixels. After 7.5 s they have all been collected, giving 50 energy (a
        // half-full bar), level 2 with two bullets and a fire delay below 0.15.
        Harness.Run(7.5f);
        Assert.Empty(Object.FindObjectsOfType<GenericPickup>());
        Assert.Equal(50f, ship.energy);
        Assert.Equal(0.5f, GameObject.Find("Energy").GetComponent<Image>().fillAmount);
        Assert.Equal(2, ship.GetBulletCount());
        Assert.True(ship.nextFire < 0.15f);
        Assert.Contains(EngineHost.Log, line => line.EndsWith("Ship upgraded to level 2"));
    }

    [Fact]
    public void PixelsHeldStillByShootingDespawn()
    {
        Player ship = StartTutorial(7);
        // Firing nonstop for 11 s leaves between 1 and 24 pickups uncollected and the energy at 0.
        Hold("Z", 11f);
        Assert.InRange(Object.FindObjectsOfType<GenericPickup>().Length, 1, 24);
        Assert.Equal(0f, ship.energy);
    }

    [Fact]
    public void PickupsGiveTheirColourEnergyFireRateAndDoubleShot()
    {
        Player ship = null;
        // Builds a minimal scene instead of the tutorial: a camera, the ship at (0, -1) and a
        // PlayerLevelManager.
        TestScene.Load(() =>
        {
            Prefabs.MainCamera();
            ship = Prefabs.Place(Prefabs.Ship, 0f, -1f).GetComponent<Player>();
            new GameObject("PlayerLevelManager").AddComponent<PlayerLevelManager>();
        });
        foreach (string colour in new[] { "red", "green" })
            Object.Instantiate(Prefabs.SmallEnergyPickup).GetComponentInChildren<GenericPickup>().SendMessage("SetDrop", colour);
        Harness.Run(1.5f);
        Assert.Equal(2f, ship.honingEnergy);
        Assert.Equal(2f, ship.droneEnergy);
        Assert.Equal(0f, ship.energy);

        float delay = ship.nextFire;
        // All three pickups are placed at y -0.5; the energy pickup is still there after 0.5 s,
        // and the ship then moves up into them.
        foreach (GameObject pickup in new[] { Prefabs.EnergyPickup, Prefabs.FireRate, Prefabs.DoubleShot })
            Object.Instantiate(pickup, new Vector3(0f, -0.5f), Quaternion.identity);
        Harness.Run(0.5f);
        Assert.NotNull(GameObject.Find("EnergyPickup(Clone)"));
        Hold("UpArrow", 0.4f);
        Harness.Run(0.1f);
        Assert.Equal(100f, ship.energy);
        Assert.Equal(100f, ship.honingEnergy);
        // The fire-rate pickup cuts the fire delay by 0.02, checked to 3 decimals, and the double
        // shot gives two bullets.
        Assert.Equal(delay - 0.02f, ship.nextFire, 3);
        Assert.Equal(2, ship.GetBulletCount());
        Assert.True(GameObject.Find("FireRate(Clone)") == null && GameObject.Find("DoubleShot(Clone)") == null);
        // The collected energy pickup is gone only after a further 0.7 s.
        Harness.Run(0.7f);
        Assert.True(GameObject.Find("EnergyPickup(Clone)") == null);
    }
}
