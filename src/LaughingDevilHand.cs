/*
 * Controls one hand of a boss: it passes damage to the parent LaughingDevil and, once started,
 * repeats a six-step attack loop. StartSwipe begins Swipe, and each coroutine starts the next by
 * name: SummonPortal, PinchBullets, SpawnMegaBullet, SlideDown, ResetHands, then Swipe again. Each
 * step checks isDead only on entry, so KillHand ends the loop at the next hand-off, and it also
 * stops all three shot controllers itself. The hand field mirrors positions and rotations, with
 * "Left" giving one side and any other value the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaughingDevilHand : Enemy {

	public UbhShotCtrl swipeShot;
	public UbhShotCtrl pinchShot;
	public UbhShotCtrl slideDownShot;
	public bool isDisconnected = false;
	public GameObject megaBullet;
	public GameObject vortex;
	SpriteRenderer sr;
	CircleCollider2D circle;
	Animator animator;
	Player player;
	LaughingDevil gojinBase;
	bool isTracking = false;
	/// <summary>
	/// Compared only against "Left"; any other string gives the mirrored positions.
	/// </summary>
	public string hand = "Left";

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		circle = GetComponent<CircleCollider2D>();
		animator = GetComponent<Animator>();
		// Hidden and without a collider until StartFadeIn, so the hand cannot be seen or hit
		// before then.
		sr.enabled = false;
		circle.enabled = false;
		gojinBase = GetComponentInParent<LaughingDevil>();
	}

	public LaughingDevilHand () {
		health = 100f;
		isDead = false;
	}

	/// <summary>
	/// An empty override, so the base class's collision handling does not run for hands.
	/// </summary>
	public override void OnCollisionEnter2D (Collision2D collision) {}

	public void StartFadeIn () {
		sr.enabled = true;
		circle.enabled = true;
	}

	public void StartSwipe() {
		StartCoroutine("Swipe");
	}

	IEnumerator Swipe () {
		if (!isDead) {
			animator.SetBool("isSwiping", true);
			Vector3 destination = new Vector3(1f, .35f, 0f);
			Quaternion rotationDestination = Quaternion.Euler(178f, 0f, 200f);

			swipeShot.StartShotRoutine();
			if (hand != "Left") {
				destination = new Vector3(-1f, .35f, 0f);
			}

			// Runs 50 steps with j growing by 0.02, each moving from the current position toward
			// the destination. The swipe stream stops once the hand rises above y 0.3, just short
			// of the 0.35 target.
			for (float j=0; j<1; j += 0.02f) {
				transform.position = BezierCurveManager.HandleStraightLineMove (transform.position, destination, j);
				transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, j);
				if (transform.position.y > 0.3f) {
					if (swipeShot.shooting) {
						swipeShot.StopShotRoutine();
					}
				}
				yield return new WaitForSeconds (0.001f);
			}
			
			animator.SetBool("isSwiping", false);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("SummonPortal");
		}
	}

	IEnumerator SummonPortal () {
		if (!isDead) {
			animator.SetBool("isDown", true);
			transform.rotation = Quaternion.Euler(0, 0, 180);
			yield return new WaitForSeconds(0.5f);
			Instantiate(vortex, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
			// Holds the downward pose for 6.5 s after the vortex appears, 7 s in all.
			yield return new WaitForSeconds(6.5f);
			animator.SetBool("isDown", false);
			StartCoroutine("PinchBullets");
		}
	}

	IEnumerator PinchBullets () {
		if (!isDead) {
			animator.SetBool("isPinching", true);
			transform.rotation = Quaternion.Euler(0, 0, 0);
			Vector3 destination = new Vector3(1.9f, .37f, 0f);

			pinchShot.StartShotRoutine();
			if (hand != "Left") {
				destination = new Vector3(-1.9f, .37f, 0f);
			}

			// Runs 60 steps of 0.005 up to 0.3, 0.01 s apart, while the pinch stream fires.
			for (float j=0; j<.3f; j += 0.005f) {
				transform.position = BezierCurveManager.HandleStraightLineMove (transform.position, destination, j);
				yield return new WaitForSeconds (0.01f);
			}

			pinchShot.StopShotRoutine();
			animator.SetBool("isPinching", false);

			StartCoroutine("SpawnMegaBullet");
		}
	}

	IEnumerator SpawnMegaBullet () {
		if (!isDead) {
			animator.SetBool("isMetal", true);
			Vector3 mod = (hand == "Left") ? new Vector3(-0.13f, -0.16f, 0f) : new Vector3(0.13f, -0.16f, 0f);
			GameObject megaBulletObj = Instantiate(megaBullet, transform.position + mod, Quaternion.identity);
			// Parented so the mega bullet follows the hand; the spawn offset is mirrored by side.
			megaBulletObj.transform.parent = transform;
			yield return new WaitForSeconds(6);
			animator.SetBool("isMetal", false);
			yield return new WaitForSeconds(2);
			StartCoroutine("SlideDown");
		}
	}

	IEnumerator SlideDown () {
		if (!isDead) {
			animator.SetBool("isPointingDown", true);
			Vector3 destination = new Vector3(transform.position.x, -1f, 0f);
			slideDownShot.StartShotRoutine();

			// Runs 100 steps toward y = -1. The stream and pose end once the hand reaches -0.95 or
			// lower, but the loop still runs its full count.
			for (float j=0; j<.5f; j += 0.005f) {
				transform.position = BezierCurveManager.HandleStraightLineMove (transform.position, destination, j);
				if (transform.position.y <= -0.95f) {
					slideDownShot.StopShotRoutine();
					animator.SetBool("isPointingDown", false);
				}
				yield return new WaitForSeconds (0.01f);
			}

			StartCoroutine("ResetHands");
		}
	}

	IEnumerator ResetHands () {
		if (!isDead) {
			// Return pose is x ±1.14, y -0.6 and z ±243.348 degrees by side. After 50 steps and a
			// 1 s pause, the loop restarts at Swipe.
			float x = (hand == "Left") ? -1.14f : 1.14f;
			float z = (hand == "Left") ? -243.348f : 243.348f;
			Vector3 destination = new Vector3(x, -.6f, 0f);
			Quaternion rotation = Quaternion.Euler(0, 0, z);

			for (float j=0; j<1f; j += 0.02f) {
				transform.position = BezierCurveManager.HandleStraightLineMove (transform.position, destination, j);
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, j);
				yield return new WaitForSeconds (0.001f);
			}

			yield return new WaitForSeconds(1);
			StartCoroutine("Swipe");
		}
	}

	public void StartTrackPlayer () {
		player = GameObject.Find("Player").GetComponent<Player>();
		StartCoroutine("TrackPlayer");
		StartCoroutine("TrapPlayer");
	}

	void Update () {
		// Bobs only once the hand is disconnected and while the game is not paused.
		if (!isDead && isDisconnected && !GameIsPaused()) {
			SineMovement();
		}
    }

	void SineMovement () {
		transform.Translate(new Vector3(0, 0.002f*Mathf.Sin(2*Time.time), 0));
	}

	public void KillHand () {
		isDead = true;
		swipeShot.StopShotRoutine();
		pinchShot.StopShotRoutine();
		slideDownShot.StopShotRoutine();
		StartCoroutine("Die");
	}

	public override void Damage (float damage) {
		// The hand keeps no pool of its own here: damage goes straight to the parent boss, and the
		// hand only flashes while alive.
		gojinBase.DamageNoFlash(damage);
		if (!isDead) {
			StartCoroutine("Flash");
		}
	}

	IEnumerator Flash () {
        for (int i=0; i<2; i++) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

	IEnumerator Die () {
		// Stops the first child particle system and spawns an explosion tinted with the material's
		// _FlashColor. The hand is removed after 4 s.
		GetComponentInChildren<ParticleSystem>().Stop();
		ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
		explosionManager.SpawnExplosion(transform.position, 12, 0.1f, sr.material.GetColor("_FlashColor"));
		animator.SetBool("isDead", true);
		yield return new WaitForSeconds(4f);
		Destroy(gameObject);
	}
}
