/*
 * Side turret that, on a StartShooting message, sweeps back and forth firing spread shots, and
 * dies after 5 damage. Shoot runs 6 rounds, each turning 7 steps of 10 degrees one way and 7 back,
 * firing every 0.2 s. A round lasts 2.8 s and ends at the starting angle, and isLeft sets which
 * way it turns first. Damage stops the sweep through isDead and starts Die, which disables a box
 * collider on the turret or its children, shakes the camera and removes the turret after 0.417 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretMK1 : Enemy {

	SpriteRenderer sr;
	Animator animator;
	PolygonCollider2D box;
	bool isDead;

	public Transform shootPoint;
	public GameObject spread;
	public float rotateSpeed = 5f;
	public bool isLeft = true;
	GameObject camera;

	public TurretMK1 () {
		health = 5f;
	}

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		animator = GetComponent<Animator>();
		box = GetComponent<PolygonCollider2D>();
		camera = GameObject.FindGameObjectWithTag("MainCamera");
	}

	public void StartShooting () {
		StartCoroutine("Shoot");
	}

	IEnumerator Shoot () {
		for (int j=0; j<6 && !isDead; j++) {
			float direction = (isLeft) ? 1f : -1f;
			for (int i=0; i<7 && !isDead; i++) {
				transform.rotation *= Quaternion.Euler(0, 0, -10f*direction);
				Instantiate(spread, shootPoint.position, transform.rotation);
				yield return new WaitForSeconds(0.2f);
			}

			for (int i=0; i<7 && !isDead; i++) {
				transform.rotation *= Quaternion.Euler(0, 0, 10f*direction);
				Instantiate(spread, shootPoint.position, transform.rotation);
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield return new WaitForSeconds(0.1f);
	}

	public override void Damage (float damage) {
		health -= damage;
		// The isDead check runs death once; Shoot's loops also stop on it.
		if (health <= 0f && !isDead) {
			isDead = true;
			box.enabled = false;
			StartCoroutine("Die");
		} else {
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
		camera.SendMessage ("BeginShortShake", .005f);
		GetComponentInChildren<BoxCollider2D>().enabled = false;
		animator.SetBool("isDead", true);
		yield return new WaitForSeconds(0.417f);
		Destroy(gameObject);
	}
}
