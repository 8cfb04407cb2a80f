/*
 * Drives a boss that drops in from above, runs a fixed attack cycle through chained coroutines,
 * and switches to a last barrage once its main health is gone. Start launches Bob and Spawn, and
 * each coroutine then starts the next by name: SlowSpawn, SpawnCyclopes (which also starts
 * MainTurret), SpreadCircle, Charge, SpawnCaterpillars, and back to SlowSpawn. These coroutines
 * set the flags isSpawning, isShootingMainTurret and inFinalPhase, which tell FixedUpdate whether
 * to slide and how to tilt. Damage lowers health and then finalHealth, and the cycle checks health
 * at three hand-off points to divert into FinalPhase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnightMK1 : Enemy {

	Rigidbody2D rb;
	Animator animator;
	PolygonCollider2D box;
	SpriteRenderer sr;

	public GameObject spread;
	public GameObject cyclopes;
	public GameObject caterpillarRight;
	public GameObject caterpillarLeft;
	public GameObject yellowBullet;
	public GameObject pixels;
	public Transform spawnPoint;
	public Transform mainTurret;
	public Transform spreadPointRight;
	public Transform spreadPointLeft;
	public GameObject TurretLeft;
	public GameObject TurretRight;
	public float thrust = 5f;
	/// <summary>
	/// Second health pool. Damage only drains it after health is at or below zero and FinalPhase
	/// has set inFinalPhase, and death needs both pools at or below zero.
	/// </summary>
	public float finalHealth = 50f;
	public float rotationSpeed = 10f;
	/// <summary>
	/// Number of cyclops pairs that SpawnCyclopes releases, one pair every 0.9 s; the second of
	/// each pair is sent MoveLeft.
	/// </summary>
	public int curSpawn = 2;
	public float maxPXLCount = 50;
	/// <summary>
	/// Starts true so FixedUpdate leaves the boss alone during the entrance; SlowSpawn clears it
	/// when the descent ends.
	/// </summary>
	bool isSpawning = true;
	bool isShootingMainTurret;
	bool isDead;
	bool inFinalPhase;
	/// <summary>
	/// Horizontal sign of the slide, +1 or -1. It is picked at random on each descent and flipped
	/// by FixedUpdate at the x edges.
	/// </summary>
	float direction = 1f;
	GameObject player;
	GameObject camera;

	public KnightMK1 () {
		health = 250f;
	}

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		box = GetComponent<PolygonCollider2D>();
		sr = GetComponent<SpriteRenderer>();
		player = GameObject.Find("Player");
		camera = GameObject.FindGameObjectWithTag("MainCamera");
		// The collider stays off until SlowSpawn places the boss on screen, so it cannot be hit
		// earlier.
		box.enabled = false;
		StartCoroutine("Bob");
		StartCoroutine("Spawn");
	}

	/// <summary>
	/// Tilts 0.05 degrees per physics step toward the player's side while the main turret fires,
	/// and otherwise eases back toward level. The tilt measure is the rotation's z component times
	/// 57.29578, kept inside ±5. Within 0.75 units of the player's x, or whenever the turret is
	/// idle, it stops easing inside ±0.2 so it does not jitter around level.
	/// </summary>
	void HandleSlowRotate () {
		if (isShootingMainTurret && player != null) {
			if (player.transform.position.x > transform.position.x+.75f) {
				if (57.29578f*transform.rotation.z < 5f) {
					transform.rotation *= Quaternion.Euler(0, 0, .05f);
				}
			} else if (player.transform.position.x < transform.position.x-.75f) {
				if (57.29578f*transform.rotation.z > -5f) {
					transform.rotation *= Quaternion.Euler(0, 0, -.05f);
				}
			} else {
				if (57.29578f*transform.rotation.z != 0f) {
					if (57.29578f*transform.rotation.z > .2f) {
						transform.rotation *= Quaternion.Euler(0, 0, -.05f);
					} else if (57.29578f*transform.rotation.z < -.2f) {
						transform.rotation *= Quaternion.Euler(0, 0, .05f);
					}
				}
			}
		} else {
			if (57.29578f*transform.rotation.z != 0f) {
				if (57.29578f*transform.rotation.z > .2f) {
					transform.rotation *= Quaternion.Euler(0, 0, -.05f);
				} else if (57.29578f*transform.rotation.z < -.2f) {
					transform.rotation *= Quaternion.Euler(0, 0, .05f);
				}
			}
		}
	}
	
	void Update () {
	}

	/// <summary>
	/// Slides only during the main-turret attack or the final phase, bouncing between x = -1.1 and
	/// 1.1. With thrust 5 that is 5 units per second, halved in the final phase, where the boss
	/// also leans positive on the left half and negative on the right.
	/// </summary>
	void FixedUpdate () {
		if (!isSpawning && !isDead) {
			Vector3 translate = Vector3.zero;
			if (isShootingMainTurret || inFinalPhase) {
				if (transform.position.x <= -1.1f) {
					direction = 1f;
				} else if (transform.position.x >= 1.1f) {
					direction = -1f;
				}
				if (inFinalPhase) {
					translate = Vector3.right*direction*(thrust/2f)*Time.deltaTime;
				} else {
					translate = Vector3.right*direction*thrust*Time.deltaTime;
				}
			}

			if (!inFinalPhase) {
				HandleSlowRotate();
			} else {
				if (transform.position.x < 0) {
					if (57.29578f*transform.rotation.z < 5f) {
						transform.rotation *= Quaternion.Euler(0, 0, .05f);
					}
				} else {
					if (57.29578f*transform.rotation.z > -5f) {
						transform.rotation *= Quaternion.Euler(0, 0, -.05f);
					}
				}
			}

			// The y term adds a slow drift of at most 0.0005 units per step from sin(Time.time/4).
			transform.Translate(new Vector3(translate.x, 0.0005f*Mathf.Sin((1f*Time.time)/4f), 0));
		}
	}

	/// <summary>
	/// Vector2.Angle returns an unsigned 0 to 180 between the left direction and the
	/// player-to-spawn-point vector, so the sign is set here: negative when the player is above the
	/// spawn point. A player straight below gives (0, d), angle 90, result 90. player must not be
	/// null.
	/// </summary>
	float GetPlayersAngle () {
        Vector2 relativePlayerPos = spawnPoint.position - player.transform.position;
		float modifier = (spawnPoint.position.y < player.transform.position.y) ? -1f : 1f;
        return Vector2.Angle(-Vector2.right, relativePlayerPos)*modifier;
    }

	IEnumerator Spawn () {
		yield return new WaitForSeconds(.5f);
		// Kinematic, so physics stops moving it; all later motion goes through the transform.
		rb.isKinematic = true;
		StartCoroutine("SlowSpawn");
	}

	IEnumerator SlowSpawn () {
		direction = (Random.Range(0f, 1f) > 0.5f) ? 1f : -1f;
		animator.SetBool("isSpawned", true);
		// Each entrance teleports the boss to y 2.25 at a random x within ±0.75 and resets the
		// scale that Charge squashed.
		transform.position = new Vector3(Random.Range(-0.75f, 0.75f) ,2.25f, 0);
		transform.localScale = new Vector3(1, 1, 1);
		box.enabled = true;
		// Steps down 0.01 every 0.025 s to 0.81: (2.25 - 0.81) / 0.01 = 144 steps, at least 3.6 s.
		while (transform.position.y > 0.81f) {
			transform.Translate(new Vector3(0, -0.01f, 0));
			yield return new WaitForSeconds(0.025f);
		}
		isSpawning = false;
		
		// Hand-off point: if health ran out during the last loop, the final phase replaces the
		// next attack.
		if (health <= 0f && finalHealth > 0f && !isDead) {
			StartCoroutine("FinalPhase");
		} else {
			StartCoroutine("SpawnCyclopes");
		}
	}

	IEnumerator SpawnCyclopes () {
		animator.SetBool("open", true);
		// Runs alongside the cyclops spawning; MainTurret, not this coroutine, carries the cycle
		// on.
		StartCoroutine("MainTurret");
		for (int i=0; i<curSpawn; i++) {
			Instantiate(cyclopes, spawnPoint.position, Quaternion.identity);
			Instantiate(cyclopes, spawnPoint.position, Quaternion.identity).SendMessage("MoveLeft");
			yield return new WaitForSeconds(0.9f);
		}
		yield return new WaitForSeconds(1f);
		animator.SetBool("close", true);
	}

	IEnumerator MainTurret () {
		isShootingMainTurret = true;
		// Fires 5 bursts of up to 15 shots, 0.1 s apart, with 1 s between bursts, and quits early
		// at zero health. A missing player skips the shot and retries the lookup, using up a count
		// without waiting.
		for (int j=0; j<5 && health > 0f; j++) {
			for (int i=0; i<15 && health > 0f; i++) {
				if (player != null) {
					float angle = GetPlayersAngle();
					// Biased 15 degrees, negated, then scattered ±25. A player below the spawn
					// point at x > 0 gives 90 - 15 = 75, negated to -75, so the rotation is drawn
					// from -100 to -50.
					if (player.transform.position.x > 0f) {
						angle = angle - 15f;
					} else {
						angle = angle + 15f;
					}
					angle = Random.Range(-angle-25, -angle+25);
					Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0, 0, angle));
					yield return new WaitForSeconds(0.1f);
				} else {
					player = GameObject.Find("Player");
				}
			}
			yield return new WaitForSeconds(1);
		}

		if (health <= 0f && finalHealth > 0f && !isDead) {
			StartCoroutine("FinalPhase");
		} else {
			StartCoroutine("SpreadCircle");
		}
	}

	/// <summary>
	/// While either side turret exists, the turrets sweep and the boss waits 6 × 2.8 = 16.8 s,
	/// matching TurretMK1.Shoot's 6 rounds of 14 shots at 0.2 s; the wait ends early once health
	/// reaches zero.
	/// </summary>
	IEnumerator SpreadCircle () {
		if (TurretLeft != null) {
			TurretLeft.SendMessage("StartShooting");
		}
		if (TurretRight != null) {
			TurretRight.SendMessage("StartShooting");
		}

		if (TurretRight == null && TurretLeft == null) {
			for (int j=0; j<6;j++) {
				// i takes the values 75, 60, 45, 30 and 15, giving five mirrored pairs at -90 ± i,
				// 0.2 s apart. Each of the 6 sweeps lasts 1 s, followed by 5 s of rest.
				for (float i=75; i>0; i-=(360/24f)) {
					Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0, 0, -90 + i));
					Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0, 0, -90 - i));
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(5f);
		} else {
			for (int i=0; i<6 && health > 0f; i++) {
				yield return new WaitForSeconds(2.8f);
			}
		}
		// Clearing this stops the slide and lets HandleSlowRotate level the boss before the
		// charge.
		isShootingMainTurret = false;
		if (health <= 0f && finalHealth > 0f && !isDead) {
			StartCoroutine("FinalPhase");
		} else {
			StartCoroutine("Charge");
		}
	}

	/// <summary>
	/// Winds up for 1.5 s, clears the attack's animator flags, squashes x to 0.85, and drops 0.2
	/// units per step until y &lt; -3, about 19 steps from 0.81. Health is not checked here or in
	/// SpawnCaterpillars, so a due final phase waits for SlowSpawn.
	/// </summary>
	IEnumerator Charge () {
		yield return new WaitForSeconds(1f);
		animator.SetBool("isCharging", true);
		yield return new WaitForSeconds(.5f);
		animator.SetBool("open", false);
		animator.SetBool("close", false);
		animator.SetBool("isSpawned", false);
		animator.SetBool("isCharging", false);
		transform.localScale = new Vector3(.85f, 1, 1);
		camera.SendMessage("BeginMedShake", .01f);
		while (transform.position.y > -3f) {
			transform.Translate(new Vector3(0, -0.2f, 0));
			yield return new WaitForSeconds(0.005f);
		}
		yield return new WaitForSeconds(2);

		StartCoroutine("SpawnCaterpillars");
	}

	IEnumerator SpawnCaterpillars () {
		// Both caterpillars share one random height and enter from x ±2.5; the boss stays off
		// screen for 10 s.
		float y = Random.Range(0f, 0.8f);

		Instantiate(caterpillarRight, new Vector3(-2.5f, y, 0), Quaternion.identity);
		Instantiate(caterpillarLeft, new Vector3(2.5f, y, 0), Quaternion.identity);

		yield return new WaitForSeconds(10f);
		StartCoroutine("SlowSpawn");
	}

	/// <summary>
	/// Fires bursts of 10 bullets 0.01 s apart around a random centre from -150 to -30 degrees,
	/// scattered ±10, with 0.25 s between bursts. It stops once finalHealth is spent or death is
	/// flagged.
	/// </summary>
	IEnumerator FinalPhase () {
		inFinalPhase = true;
		animator.SetBool("isHurt", true);
		while (finalHealth > 0f && !isDead) {
			float mod = Random.Range(-150f, -30f);
			for (int i=0; i<10; i++) {
				Instantiate(yellowBullet, mainTurret.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.Euler(0, 0, mod + Random.Range(-10f, 10f)));
				yield return new WaitForSeconds(0.01f);
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	IEnumerator Bob () {
		while (!isDead) {
			transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
			yield return new WaitForSeconds(1f);
			transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Hits go to health while it is above zero, then to finalHealth only once inFinalPhase is set;
	/// hits in between are dropped. For example, health 3 hit for 5 becomes -2, and finalHealth
	/// stays 50 until FinalPhase. While health is at or below zero, each hit also sends 100 damage
	/// to each remaining turret.
	/// </summary>
	public override void Damage (float damage) {
		if (health > 0) {
			health -= damage;
		} else if (inFinalPhase) {
			finalHealth -= damage;
		}
		
		if (health <= 0f) {
			if (TurretLeft != null) {
				TurretLeft.SendMessage("Damage", 100f);
			}
			if (TurretRight != null) {
				TurretRight.SendMessage("Damage", 100f);
			}
		}

		// The isDead check makes death run once; later hits only flash.
		if (health <= 0f && finalHealth <= 0f && !isDead) {
			animator.SetBool("isDead", true);
			box.enabled = false;
			isDead = true;
			StartCoroutine("Death");
		} else {
			StartCoroutine("Flash");
		}
	}

	/// <summary>
	/// Two flashes through the material's _FlashAmount, 0.14 s in total.
	/// </summary>
	IEnumerator Flash () {
        for (int i=0; i<2; i++) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

	void HandlePXLs () {
		for (int i=0; i<maxPXLCount; i++) {
			Instantiate(pixels, animator.transform.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f), 0), Quaternion.identity);
		}
	}

	/// <summary>
	/// Shakes the camera, waits 0.8 s, then removes the boss.
	/// </summary>
	IEnumerator Death () {
		camera.SendMessage("BeginMedShake", .01f);
		yield return new WaitForSeconds(.3f);
		yield return new WaitForSeconds(.5f);
		Destroy(gameObject);
	}
}
