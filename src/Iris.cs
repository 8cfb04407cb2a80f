/*
 * Pupil of an eye. While alive it tracks the player within a small box, and once the eye sets
 * isDead it traces a figure eight. While spinning after an attack shot it also rotates every
 * frame. The owning eye starts fading and spinning, and all motion stops while the pause manager
 * reports paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Iris : MonoBehaviour {
    public float originalRotation;
    public Transform originTransform;
    public UbhShotCtrl irisRandomAimingShot;
    public float reach = 0.25f;
    private Vector2 origin;
    private GameObject player;
    private SpriteRenderer sr;
    private Animator animator;
    private PauseManager pauseManager;
    private bool isSpinning;
    private int increment = 105;
    private int rotation = 1;
    private float figureEightSpeed = 40;
    private float xScale = 0.125f;
    private float yScale = 0.125f;
    public bool isDead;

    void Start() {
        origin = originTransform.position;
        player = GameObject.FindGameObjectWithTag("Player");
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Fetches the renderer here if it is still null, because the eye may call this before Start
    /// has run.
    /// </summary>
    public void TriggerFadeIn() {
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
            sr.color = new Color(1f, 1f, 1f, 0f);
        }

        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void TriggerFadeOut() {
        StartCoroutine("FadeOut");
    }

    private IEnumerator FadeOut() {
        for (int i = 10; i >= 0; i--) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void IrisRandomAimingShot() {
        irisRandomAimingShot.StartShotRoutine();
        StartSpinning();
    }

    public void StartSpinning() {
        animator.SetBool("isSpinning", true);
        isSpinning = true;
    }

    public void StopSpinning() {
        isSpinning = false;
        animator.SetBool("isSpinning", false);
        gameObject.transform.eulerAngles = new Vector3(0, 0, originalRotation);
    }

    private bool GameIsPaused() {
        // The pause manager is looked up on first use and then cached.
        if (pauseManager == null) {
            pauseManager = FindObjectOfType<PauseManager>();
        }

        return pauseManager.isPaused;
    }

    void Update() {
        if (!GameIsPaused()) {
            if (!isDead)
                HandleMovement();
            else
                FigureEight();

            if (isSpinning) {
                // Adds 105 degrees per frame, whatever the frame time; StopSpinning restores
                // originalRotation.
                rotation += increment;
                gameObject.transform.eulerAngles = new Vector3(0, 0, rotation);
            }
        }
    }

    private void HandleMovement() {
        Vector2 playerPos = new Vector2(player.transform.position.x, player.transform.position.y);

        Vector2 direction = playerPos - origin;

        // Each axis of the offset to the player is clamped to ±1 and scaled by reach. With reach
        // 0.25, a player at origin + (3, -0.5) puts the iris at origin + (0.25, -0.125).
        if (direction.x > 1) {
            direction.x = 1;
        } else if (direction.x < -1) {
            direction.x = -1;
        }

        if (direction.y > 1) {
            direction.y = 1;
        } else if (direction.y < -1) {
            direction.y = -1;
        }

        transform.position = origin + new Vector2(direction.x * reach, direction.y * reach);
    }

    /// <summary>
    /// Uses the live origin transform rather than the origin cached in Start. The y term runs at
    /// twice the x frequency, which draws a figure eight within ±0.125 on each axis.
    /// </summary>
    private void FigureEight() {
        transform.position = originTransform.position + Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad / 2f * figureEightSpeed) * xScale
                    - Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * figureEightSpeed) * yScale;
    }
}
