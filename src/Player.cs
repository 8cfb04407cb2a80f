/*
 * Each frame Update drives the ship from the CromeActions it took in Start, unless the ship is
 * dead or the game is paused. The order is movement, warp dash, rapid fire, charge shot, weapon
 * change, special shot, then the reserve transfer. The selected weapon picks which of three
 * energies a shot spends. Every energy is capped at maxEnergy, and a pickup's overflow goes to the
 * reserve, and UpdateEnergy redraws the gauges after each change. A dash and a hit both set the
 * shared hasIFrames flag. Damage either starts the blinking invulnerability or calls Die, which
 * hands the end of the run to PlayerScore or to the Score scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's ship, driven by the CromeActions of the scene's CromeController: it moves (slower
/// in focus mode), warp dashes with invulnerability, fires lasers at its fire rate, charges a
/// charge shot, and switches between three weapons fed by three energies (grey: energy, a wider
/// spread; red: honing energy, shots that home on the nearest enemy; green: drone energy, the
/// drone's beam). Damage costs a life unless the ship is invulnerable, and the last life ends the
/// run.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Weapon indices must stay 0, 1 and 2: HandleWeaponChange cycles them modulo 3, and
    /// GetWeaponEnergy and SetWeaponEnergy map them to energies.
    /// </summary>
    public const int GREY = 0;
    public const int RED = 1;
    public const int GREEN = 2;

    //Movement
    public float speed = 1.5f;
    /// <summary>
    /// Holding slowDown multiplies the speed; with the defaults that is 1.5 × 0.5 = 0.75 units a
    /// second.
    /// </summary>
    public float focusSpeedModifier = 0.5f;
    /// <summary>
    /// Clamp applies these bounds both to normal movement and to the end point of a warp dash.
    /// </summary>
    public float xBound = 2.1f;
    public float yBound = 1.2f;

    //Warp dash
    public float warpDashDistance = 0.5f;
    public float warpDashTime = 0.1f;
    /// <summary>
    /// The cooldown counts from the start of a dash. With a 0.1 s dash and 0.4 s cooldown, the next
    /// dash can begin 0.3 s after this one lands.
    /// </summary>
    public float warpDashCooldown = 0.4f;

    //Lives
    public int lives = 3;
    public float iFrameTime = 1.5f;
    public Text livesText;

    //Shooting
    public GameObject laser;
    public GameObject chargeLaser;
    public GameObject droneBeam;
    public Transform drone;
    public float damage = 1f;
    public float chargeDamage = 10f;
    public float chargeTime = 1f;
    /// <summary>
    /// This is the delay in seconds between rapid-fire shots (0.15 is about 6.7 shots a second).
    /// SetNextFire lowers it, but never below nextFireMin.
    /// </summary>
    public float nextFire = 0.15f;
    public float nextFireMin = 0.05f;
    /// <summary>
    /// Each spread laser gets its side index times this value, so the outer lasers are pushed
    /// further out.
    /// </summary>
    public float spreadForce = 40f;

    //Energy
    public float energy;
    public float honingEnergy;
    public float droneEnergy;
    public float reserveEnergy;
    /// <summary>
    /// This caps each weapon energy and the reserve, and it is the divisor for every gauge's fill.
    /// </summary>
    public float maxEnergy = 100f;
    public float energyCost = 1f;
    public float specialShotCost = 50f;
    public int specialShotBullets = 12;
    public Image energyBar;
    public Image honingEnergyBar;
    public Image droneEnergyBar;
    public Image reserveEnergyBar;

    public AudioSource shotSound;
    public AudioSource hurtSound;
    public AudioSource warpSound;
    public AudioSource chargeSound;

    private CromeActions actions;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    /// <summary>
    /// This is the base number of lasers per shot. The grey weapon adds two while it has energy.
    /// </summary>
    private int bulletCount = 1;
    private int weapon = GREY;
    /// <summary>
    /// Starting at -1 lets the first shot and first dash happen as soon as play begins.
    /// </summary>
    private float lastShot = -1f;
    private float lastWarpDash = -1f;
    private float chargeStarted;
    private bool isCharging;
    private bool isCharged;
    private bool isShooting;
    private bool isDead;
    private bool isReady;
    /// <summary>
    /// A warp dash and the blinking after a hit both set this flag, and Damage ignores hits while
    /// it is true.
    /// </summary>
    private bool hasIFrames;
    /// <summary>
    /// While a dash lerps the position, Move does nothing so stick input cannot fight the dash.
    /// </summary>
    private bool isWarping;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        // This needs a CromeController in the scene. Its Awake has already built the actions by
        // the time this Start runs.
        actions = FindObjectOfType<CromeController>().GetCromeActions();
        UpdateEnergy();
        UpdateLives();
        isReady = true;
    }

    private void Update()
    {
        if (isDead || SuperCromeUtils.GameIsPaused())
        {
            return;
        }
        // Order matters here: Move skips while isWarping is true, so a dash that starts in
        // HandleWarpDash takes over movement from the next frame on.
        Move();
        HandleWarpDash();
        HandleShooting();
        HandleChargeShot();
        HandleWeaponChange();
        if (actions.specialShot.WasPressed)
        {
            SpecialShot();
        }
        if (actions.accessReserveEnergy.WasPressed)
        {
            AccessReserveEnergy();
        }
    }

    private void Move()
    {
        if (isWarping)
        {
            return;
        }
        Vector3 direction = new Vector3(actions.moveX.Value, actions.moveY.Value, 0f);
        // Normalizing only above length 1 stops diagonals from being faster, while a half-tilted
        // stick still gives half speed. For example, (1,1) has length 1.41 and becomes 0.71 on
        // each axis.
        if (direction.magnitude > 1f)
        {
            direction = direction.normalized;
        }
        float currentSpeed = actions.slowDown.IsPressed ? speed * focusSpeedModifier : speed;
        transform.position = Clamp(transform.position + direction * currentSpeed * Time.deltaTime);
    }

    private Vector3 Clamp(Vector3 position)
    {
        return new Vector3(Mathf.Clamp(position.x, -xBound, xBound), Mathf.Clamp(position.y, -yBound, yBound), position.z);
    }

    private void HandleWarpDash()
    {
        Vector3 direction = new Vector3(actions.moveX.Value, actions.moveY.Value, 0f);
        // A dash needs a direction, so the ship must be moving.
        if (actions.warpDash.WasPressed && direction.magnitude > 0f && !isWarping && Time.time >= lastWarpDash + warpDashCooldown)
        {
            // Passing a normalized direction means the dash covers warpDashDistance however far
            // the stick is tilted.
            StartCoroutine("WarpDash", direction.normalized);
        }
    }

    private IEnumerator WarpDash(Vector3 direction)
    {
        isWarping = true;
        hasIFrames = true;
        lastWarpDash = Time.time;
        if (warpSound)
        {
            warpSound.Play();
        }
        Vector3 start = transform.position;
        // The end point is clamped, so a dash near an edge is shorter rather than leaving the play
        // area.
        Vector3 end = Clamp(start + direction * warpDashDistance);
        for (float t = 0f; t < warpDashTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, end, t / warpDashTime);
            yield return null;
        }
        // The loop stops before t reaches warpDashTime, so the ship is snapped to the exact end
        // point here.
        transform.position = end;
        isWarping = false;
        hasIFrames = false;
        // The level is told only after a dash has completed.
        TellLevelWarpDashSucceeded();
    }

    /// <summary>
    /// The tutorials wait for the player's first warp dash; the level script of the scene hears of
    /// each one.
    /// </summary>
    private void TellLevelWarpDashSucceeded()
    {
        // Only the level objects that exist in the scene receive the message.
        MonoBehaviour[] levels = { FindObjectOfType<Tutorial>(), FindObjectOfType<EndlessMode>(), FindObjectOfType<LowOrbit>() };
        foreach (MonoBehaviour level in levels)
        {
            if (level)
            {
                level.SendMessage("WarpDashSuccessful");
            }
        }
    }

    private void HandleShooting()
    {
        // This is updated every frame whether or not a shot fires, so GetIsShooting reflects
        // whether the button is held.
        isShooting = actions.fire.IsPressed;
        if (isShooting && Time.time >= lastShot + nextFire)
        {
            lastShot = Time.time;
            Shoot();
        }
    }

    private void Shoot()
    {
        switch (weapon)
        {
            case GREY:
                // Energy widens the spread by two extra lasers.
                FireSpread(energy > 0f ? bulletCount + 2 : bulletCount);
                if (energy > 0f)
                {
                    energy = Mathf.Max(0f, energy - energyCost);
                }
                break;
            case RED:
                // Homing fires only when there is honing energy and some Enemy-tagged object.
                // Otherwise it falls back to a plain spread and spends nothing.
                if (honingEnergy > 0f && FindNearestEnemy() is Transform target)
                {
                    FireHoning(target);
                    honingEnergy = Mathf.Max(0f, honingEnergy - energyCost);
                }
                else
                {
                    FireSpread(bulletCount);
                }
                break;
            case GREEN:
                // The green weapon always fires the normal spread. The drone beam is added only
                // while there is drone energy and a beam prefab.
                FireSpread(bulletCount);
                if (droneEnergy > 0f && droneBeam)
                {
                    FireDroneBeam();
                    droneEnergy = Mathf.Max(0f, droneEnergy - energyCost);
                }
                break;
        }
        if (shotSound)
        {
            shotSound.Play();
        }
        // The gauges are redrawn after every shot, because any branch above may have spent energy.
        UpdateEnergy();
    }

    private Laser SpawnLaser(GameObject prefab, Vector3 offset)
    {
        return Instantiate(prefab, transform.position + offset, Quaternion.identity).GetComponent<Laser>();
    }

    /// <summary>
    /// One laser flies straight; more fan out sideways and then turn upwards.
    /// </summary>
    private void FireSpread(int count)
    {
        if (count == 1)
        {
            SpawnLaser(laser, new Vector3(0f, 0.1f, 0f)).Init(damage);
            return;
        }
        for (int i = 0; i < count; i++)
        {
            // The lasers are centred on the ship: a count of 3 gives sides -1, 0 and 1, and a
            // count of 4 gives -1.5, -0.5, 0.5 and 1.5. Each laser is offset 0.05 units and pushed
            // spreadForce per side step.
            float side = i - (count - 1) / 2f;
            SpawnLaser(laser, new Vector3(side * 0.05f, 0.1f, 0f)).Init(damage, side * spreadForce, true);
        }
    }

    private void FireHoning(Transform target)
    {
        for (int i = 0; i < bulletCount; i++)
        {
            Vector3 offset = new Vector3((i - (bulletCount - 1) / 2f) * 0.05f, 0.1f, 0f);
            Vector3 direction = (target.position - (transform.position + offset)).normalized;
            Laser honing = SpawnLaser(laser, offset);
            // Atan2 gives the angle from the +x axis, so each laser's local x axis points at the
            // target.
            honing.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
            honing.Init(damage, direction);
        }
    }

    private void FireDroneBeam()
    {
        Vector3 origin = drone ? drone.position : transform.position;
        Transform target = FindNearestEnemy();
        // With no enemy, the beam goes from the drone (or the ship, if there is no drone) straight
        // up.
        Vector3 direction = target ? (target.position - origin).normalized : Vector3.up;
        GameObject beam = Instantiate(droneBeam, origin, Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg));
        beam.GetComponent<DroneBeam>().Init(direction);
    }

    private Transform FindNearestEnemy()
    {
        Transform nearest = null;
        float nearestDistance = float.MaxValue;
        // This scans every Enemy-tagged object on each call and returns null when there are none.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            float distance = Vector3.Distance(enemy.transform.position, transform.position);
            if (distance < nearestDistance)
            {
                nearest = enemy.transform;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Holding the alternate fire charges the shot; once charged the ship blinks, and releasing
    /// fires it. Released early, nothing fires.
    /// </summary>
    private void HandleChargeShot()
    {
        if (actions.fireAlt.IsPressed)
        {
            // On the first held frame, the charge timer and its sound start.
            if (!isCharging)
            {
                isCharging = true;
                chargeStarted = Time.time;
                if (chargeSound)
                {
                    chargeSound.Play();
                }
            }
            else if (!isCharged && Time.time >= chargeStarted + chargeTime)
            {
                isCharged = true;
                StartCoroutine("ChargedBlink");
            }
        }
        else if (isCharging)
        {
            // On release, the charge laser fires only if the charge was complete. Both flags are
            // cleared either way, and clearing isCharged ends ChargedBlink.
            if (isCharged && chargeLaser)
            {
                SpawnLaser(chargeLaser, new Vector3(0f, 0.15f, 0f)).Init(chargeDamage);
            }
            isCharging = false;
            isCharged = false;
        }
    }

    private IEnumerator ChargedBlink()
    {
        // The loop checks isCharged only after the off phase, so the flash always ends at 0.
        while (isCharged)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.1f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void HandleWeaponChange()
    {
        if (actions.changeWeaponLeft.WasPressed)
        {
            // Adding 2 modulo 3 steps one weapon left without a negative remainder: grey goes to
            // green, red to grey, and green to red.
            weapon = (weapon + 2) % 3;
            UpdateEnergy();
        }
        else if (actions.changeWeaponRight.WasPressed)
        {
            // Stepping right cycles grey to red, red to green, and green to grey.
            weapon = (weapon + 1) % 3;
            UpdateEnergy();
        }
    }

    /// <summary>
    /// Spends specialShotCost of the current weapon's energy on a ring of lasers.
    /// </summary>
    private void SpecialShot()
    {
        // The whole cost must be available in the current weapon's energy; for example, 49 against
        // a cost of 50 fires nothing and spends nothing.
        if (GetWeaponEnergy() < specialShotCost)
        {
            return;
        }
        SetWeaponEnergy(GetWeaponEnergy() - specialShotCost);
        for (int i = 0; i < specialShotBullets; i++)
        {
            // The default 12 lasers are 30° apart, starting straight up, and each does double
            // damage.
            float angle = i * 360f / specialShotBullets;
            Vector3 direction = Quaternion.Euler(0f, 0f, angle) * Vector3.up;
            SpawnLaser(laser, Vector3.zero).Init(damage * 2f, direction);
        }
        UpdateEnergy();
    }

    /// <summary>
    /// Moves reserve energy into the current weapon's energy, as much as it can hold.
    /// </summary>
    private void AccessReserveEnergy()
    {
        // Only what fits is moved: with a reserve of 80, a weapon at 70 and a maximum of 100, 30
        // moves and the reserve keeps 50.
        float moved = Mathf.Min(reserveEnergy, maxEnergy - GetWeaponEnergy());
        reserveEnergy -= moved;
        SetWeaponEnergy(GetWeaponEnergy() + moved);
        UpdateEnergy();
    }

    private float GetWeaponEnergy()
    {
        return weapon == GREY ? energy : weapon == RED ? honingEnergy : droneEnergy;
    }

    private void SetWeaponEnergy(float value)
    {
        if (weapon == GREY) energy = value;
        else if (weapon == RED) honingEnergy = value;
        else droneEnergy = value;
    }

    /// <summary>
    /// Adds to an energy; what does not fit goes to the reserve.
    /// </summary>
    private float AddEnergy(float current, float amount)
    {
        float total = current + amount;
        if (total > maxEnergy)
        {
            // Overflow goes to the reserve, which is itself capped at maxEnergy. For example,
            // energy 90 plus 25 stores 100 and adds 15 to the reserve. Whatever the reserve cannot
            // hold is dropped.
            reserveEnergy = Mathf.Min(maxEnergy, reserveEnergy + total - maxEnergy);
            total = maxEnergy;
        }
        return total;
    }

    /// <summary>
    /// Despite the name, this adds the amount through AddEnergy; it does not set it. The same holds
    /// for the other two setters.
    /// </summary>
    public void SetEnergy(float amount)
    {
        energy = AddEnergy(energy, amount);
        UpdateEnergy();
    }

    public void SetHoningEnergy(float amount)
    {
        honingEnergy = AddEnergy(honingEnergy, amount);
        UpdateEnergy();
    }

    public void SetDroneEnergy(float amount)
    {
        droneEnergy = AddEnergy(droneEnergy, amount);
        UpdateEnergy();
    }

    /// <summary>
    /// Shows the energies on their gauges.
    /// </summary>
    public void UpdateEnergy()
    {
        // The selected weapon's gauge is drawn at full alpha and the others at half; the reserve
        // gauge is always at full alpha.
        SetGauge(energyBar, energy, weapon == GREY);
        SetGauge(honingEnergyBar, honingEnergy, weapon == RED);
        SetGauge(droneEnergyBar, droneEnergy, weapon == GREEN);
        SetGauge(reserveEnergyBar, reserveEnergy, true);
    }

    private void SetGauge(Image gauge, float value, bool isSelected)
    {
        if (gauge)
        {
            gauge.fillAmount = value / maxEnergy;
            gauge.color = new Color(gauge.color.r, gauge.color.g, gauge.color.b, isSelected ? 1f : 0.5f);
        }
    }

    private void UpdateLives()
    {
        if (livesText)
        {
            livesText.text = lives.ToString();
        }
    }

    /// <summary>
    /// Shortens the delay between shots, down to nextFireMin.
    /// </summary>
    public void SetNextFire(float reduction)
    {
        // For example, 0.15 less 0.02 gives 0.13. Repeated calls stop at nextFireMin.
        nextFire = Mathf.Max(nextFireMin, nextFire - reduction);
    }

    public int GetBulletCount()
    {
        return bulletCount;
    }

    public void SetBulletCount(int count)
    {
        bulletCount = count;
    }

    public bool GetPlayerHasIFrames()
    {
        return hasIFrames;
    }

    public bool GetIsShooting()
    {
        return isShooting;
    }

    public bool GetIsDead()
    {
        return isDead;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    public void StartFlash()
    {
        // This is a single 0.05 s flash, using the same shader property that ChargedBlink toggles.
        StartCoroutine("Flash");
    }

    private IEnumerator Flash()
    {
        sr.material.SetFloat("_FlashAmount", 1f);
        yield return new WaitForSeconds(0.05f);
        sr.material.SetFloat("_FlashAmount", 0f);
    }

    /// <summary>
    /// Costs a life unless the ship is invulnerable (just hit, or warp dashing).
    /// </summary>
    public void Damage()
    {
        // This one flag covers both a running dash and the blink after a hit, and a dead ship
        // takes no further hits.
        if (hasIFrames || isDead)
        {
            return;
        }
        lives--;
        UpdateLives();
        if (hurtSound)
        {
            hurtSound.Play();
        }
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        if (camera)
        {
            // DontRequireReceiver lets the message go to a camera that has no BeginMedShake.
            camera.SendMessage("BeginMedShake", 0.02f, SendMessageOptions.DontRequireReceiver);
        }
        if (lives <= 0)
        {
            Die();
        }
        else
        {
            StartCoroutine("IFrames");
        }
    }

    private IEnumerator IFrames()
    {
        // Each cycle is 0.2 s. The time check runs before each cycle, so a 1.5 s iFrameTime gives
        // eight cycles, about 1.6 s in all.
        hasIFrames = true;
        float end = Time.time + iFrameTime;
        while (Time.time < end)
        {
            sr.enabled = false;
            yield return new WaitForSeconds(0.1f);
            sr.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        hasIFrames = false;
    }

    /// <summary>
    /// The last life lost ends the run: endless mode's PlayerScore takes it to the title, and the
    /// older arcade mode's stage loses one of its lives and goes back to the score screen.
    /// </summary>
    private void Die()
    {
        // Setting isDead stops Update and any further Damage. Turning off the renderer and
        // collider hides the ship and stops it from colliding.
        isDead = true;
        isShooting = false;
        sr.enabled = false;
        circle.enabled = false;
        ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
        if (explosionManager)
        {
            explosionManager.SpawnExplosion(transform.position, 5, 0.2f, Color.white);
        }
        Debug.Log("Player destroyed");
        PlayerScore playerScore = FindObjectOfType<PlayerScore>();
        // When a PlayerScore exists, it ends the run. Otherwise a shared life is taken from
        // GameVarsObject and the Score scene loads.
        if (playerScore)
        {
            playerScore.GameOver();
        }
        else
        {
            GameVarsObject.Lives--;
            SceneManager.LoadScene("Score");
        }
    }
}
