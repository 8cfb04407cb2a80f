/*
 * Draws a raycast laser with a LineRenderer in two phases: a warning pre-fire whose line widens
 * step by step, then a live beam that damages Player or Ally objects it touches each frame.
 * StartPreFire or StartCustomPreFire runs the warm-up and then switches to firing with a screen
 * shake; StopFiring narrows the line back to zero with damage already off. UpdateTarget turns the
 * emitter, and the beam follows its local up direction.
 */
using System.Collections;
using UnityEngine;

public class EnemyLaser : MonoBehaviour {
    public bool isFiring;
    public bool isPreFiring;
    public Material fireMat;
    public Material preFireMat;

    public bool doubleSided;

    public LayerMask mask;

    LineRenderer lr;
    Vector3 target;
    GameObject camera;    
    ScreenShake screenShake;

    private void Start()
    {
        lr = GetComponent<LineRenderer>();

        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();
    }

    private void Update()
    {
        // Both phases draw and raycast; only isFiring lets HandleCollision deal damage.
        if (isFiring || isPreFiring)
        {
            // Without a hit, hit.point is zero, so the line is drawn 10 units along the laser
            // instead, past the screen's edge.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, Mathf.Infinity, mask);
            lr.SetPosition(0, transform.position);
            lr.SetPosition(1, hit.collider ? (Vector3)hit.point : transform.position + transform.up * 10f);
            HandleCollision(hit);
            lr.enabled = true;
        }
        else
        {
            lr.enabled = false;
        }
    }

    private void HandleCollision(RaycastHit2D hit)
    {
        // Runs every frame while firing, so a Player is hit again as soon as its invulnerability
        // frames end; Ally targets are hit without that check.
        if (isFiring && hit.collider && hit.collider.gameObject)
        {
            var tempObj = hit.collider.gameObject;
            if (tempObj.tag == "Player")
            {
                Player inheritedPlayer = tempObj.GetComponent<Player>();
                if (!inheritedPlayer.GetPlayerHasIFrames())
                {
                    tempObj.SendMessage("Damage", 1f);
                }
            }
            else if (tempObj.tag == "Ally") {
                tempObj.SendMessage("Damage", 1f);
            }
        }
    }

    public void UpdateTarget(float x)
    {
        // Adds x degrees to the current z angle, so calling with 5 three times turns the beam 15
        // degrees.
        transform.localEulerAngles = new Vector3(0f, 0f, transform.localEulerAngles.z + x);
    }

    public void StartPreFire()
    {
        StartCoroutine(HandlePreFireLaser());
    }

    IEnumerator HandlePreFireLaser()
    {
        isPreFiring = true;
        lr.material = preFireMat;
        // Eleven steps widen the line from 0 to 1.0 by 0.1, each followed by a 0.2-second wait,
        // about 2.2 seconds before firing starts.
        for (int i = 0; i <= 10; i++)
        {
            // A single key gives the same width along the whole line.
            AnimationCurve thinning = new AnimationCurve();
            thinning.AddKey(new Keyframe(0f, i * 0.1f));
            lr.widthCurve = thinning;
            yield return new WaitForSeconds(0.2f);
        }
        lr.material = fireMat;
        isPreFiring = false;
        isFiring = true;
        screenShake.TriggerShake(0.75f, 0.012f);
    }

    public void StartCustomPreFire(float waitTime)
    {
        StartCoroutine(HandleModifiedPreFireLaser(waitTime));
    }

    IEnumerator HandleModifiedPreFireLaser(float waitTime)
    {
        isPreFiring = true;
        lr.material = preFireMat;
        for (int i = 0; i <= 10; i++)
        {
            AnimationCurve thinning = new AnimationCurve();
            thinning.AddKey(new Keyframe(0f, i * 0.1f));
            lr.widthCurve = thinning;
            // Same warm-up, but each of the eleven steps waits waitTime instead of 0.2 seconds.
            yield return new WaitForSeconds(waitTime);
        }
        lr.material = fireMat;
        isPreFiring = false;
        isFiring = true;
        screenShake.TriggerShake(0.75f, 0.012f);
    }

    public void StopFiring()
    {
        StartCoroutine(StopFiringLaser());
    }

    IEnumerator StopFiringLaser()
    { 
        // isPreFiring stays true while narrowing so Update keeps drawing the line, and isFiring
        // false stops damage at once.
        isPreFiring = true;
        isFiring = false;
        for (int i = 10; i >= 0; i--)
        {
            AnimationCurve thinning = new AnimationCurve();
            thinning.AddKey(new Keyframe(0f, i * 0.1f));
            lr.widthCurve = thinning;
            yield return new WaitForSeconds(0.05f);
        }
        isPreFiring = false;
    }
}
