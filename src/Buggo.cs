/*
 * Runs a segmented boss body whose health is kept by a separate hive object. Start spawns a chain
 * of segments, each following the one before it, reveals them one by one, and then loops side and
 * center volleys while the hive is in phase 2. Move steers the head along two alternating curved
 * paths until death. Update releases one detachable segment each time the hive's health crosses
 * the next threshold. Damage forwards every hit to the hive, flashing while it lives and exploding
 * the whole chain once it dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Buggo : Enemy
{
    SpriteRenderer sr;
    CircleCollider2D circle;
    /// <summary>
    /// Filled once spawning ends and reversed in place when side shots begin, so detach indexes and
    /// explosion order follow the reversed order from then on.
    /// </summary>
    List<BuggoSegment> segments;

    GameObject camera;
    ScreenShake screenShake;
    GameObject attackPointObj;

    public TheHive theHive;
    public GameObject parent;
    public GameObject buggoSegment;
    public GameObject attackPoint;

    public float movementSpeed = 0.5f;
    public int segmentsLeftToDetach;

    public int numberOfSegmentsToSpawn = 24;
    public float lastSegmentReleaseHealth;
    public float segmentHealthDecrement;
    public int numberOfDetachableSegments = 20;

    public Buggo()
    {
        health = 240;
        isDead = false;
    }

    IEnumerator Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        segmentsLeftToDetach = numberOfDetachableSegments;

        // This is integer division before the float assignment: 240 / 24 gives 10, but 25 segments
        // would give 9 rather than 9.6. With 24 segments, the first release comes once hive health
        // drops below 230.
        segmentHealthDecrement = 240 / numberOfSegmentsToSpawn;
        lastSegmentReleaseHealth = 240 - segmentHealthDecrement;

        camera = GameObject.FindGameObjectWithTag("MainCamera");
        screenShake = camera.GetComponent<ScreenShake>();

        yield return StartCoroutine(SpawnSegments());

        // The predicate runs once per frame and cuts speed by 0.02 until it is at most 3. From 5
        // this takes about 100 frames; from the default 0.5 it runs once and leaves 0.48.
        yield return new WaitUntil(() =>
        {
            movementSpeed -= 0.02f;
            return movementSpeed <= 3;
        });
    }

    IEnumerator SpawnSegments()
    {
        attackPointObj = Instantiate(attackPoint, Vector3.zero, Quaternion.identity);
        GameObject previousParent = this.gameObject;
        for (int x = 0; x < numberOfSegmentsToSpawn; x++)
        {
            BuggoSegment newSegment = Instantiate(buggoSegment, transform.position, Quaternion.identity).GetComponent<BuggoSegment>();
            newSegment.gameObject.transform.parent = this.gameObject.transform.parent;
            newSegment.parent = previousParent;
            newSegment.buggo = this;
            newSegment.centerPoint = attackPointObj;
            previousParent = newSegment.gameObject;
        }

        // Collected from the parent object rather than from the spawn loop, so the list holds the
        // segments found under it, in hierarchy order.
        segments = parent.GetComponentsInChildren<BuggoSegment>().ToList();

        foreach(BuggoSegment segment in segments)
        {
            screenShake.TriggerShake(.1f, 0.02f);
            yield return segment.Appear(0.1f);
        }

        foreach (BuggoSegment segment in segments)
        {
            segment.circle.enabled = true;
        }

        StartCoroutine(ActivateSideShot());
    }

    IEnumerator ActivateSideShot()
    {
        segments.Reverse();

        // A sweep fires side shots 0.025 s apart and also waits on skipped segments, so 24
        // segments take 0.6 s, followed by a center volley and a 4 s pause.
        while (theHive.currentPhase == 2)
        {
            foreach (BuggoSegment segment in segments)
            {
                if (segment && !segment.detached)
                {
                    segment.sideShot.StartShotRoutine();
                }
                yield return new WaitForSeconds(0.025f);
            }

            if(theHive.currentPhase == 2)
            {
                yield return StartCoroutine(FireCenterShot(4f));
            }
        }
    }

    IEnumerator FireCenterShot(float waitTime)
    {
        foreach (BuggoSegment segment in segments)
        {
            if(segment && segment.armor > 0 && !segment.detached)
            { 
                segment.centerShot.StartShotRoutine();
            }
        }
        yield return new WaitForSeconds(waitTime);
    }

    public void DeactivateSideShot()
    {
        foreach (BuggoSegment segment in segments)
        {
            segment.sideShot.StopShotRoutine();
        }
    }

    List<List<Vector2>> InitializeMovementPaths(float x = 1.15f, float y = 2.4f)
    {
        List<List<Vector2>> movementPaths = new List<List<Vector2>>();
        
        // With Move's x 3.2 and y 1.4, the first path bends through (3.2, 1.4) and (3.2, -1.4) to
        // (0, -1.4), and the second mirrors it on the left to (0, 1.4), so together they loop
        // around both sides.
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(x, y), new Vector2(x, -y), new Vector2(0, -y)));
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(-x, -y), new Vector2(-x, y), new Vector2(0, y)));

        return movementPaths;
    }

    List<Vector2> GetInitializedListOfVector2s(Vector2 a, Vector2 b, Vector2 c)
    {
        List<Vector2> temp = new List<Vector2>();
        temp.Add(a);
        temp.Add(b);
        temp.Add(c);
        return temp;
    }

    public IEnumerator Move()
    {
        float x = 3.2f;
        float y = 1.4f;

        List<List<Vector2>> movementPaths = InitializeMovementPaths(x, y);

        while (!isDead)
        {
            foreach(List<Vector2> paths in movementPaths)
            {
                // Each path starts where the last one stopped, and progress ends at 0.9, short of
                // the path's end point.
                Vector2 origin = transform.position;

                for (float curveProgress = 0; curveProgress <= 0.9f && !isDead;)
                {
                    while (GameIsPaused())
                        yield return null;

                    float speedFactor = movementSpeed / 10f;
                    float targetStepSize = movementSpeed / 60f;
                    Vector3 previousPosition = transform.position;
                    Vector3 destination = BezierCurveManager.HandleBezierCurveMovement(origin, paths[0], paths[1], paths[2], curveProgress);

                    transform.LookAt2D(destination);
                    transform.position = destination;

                    // speedFactor is rebuilt every frame, so this nudges only the current step: at
                    // speed 0.48 the factor 0.048 becomes 0.0528 if the last move was under 0.008,
                    // or 0.0432 otherwise.
                    speedFactor *= Vector3.Magnitude(transform.position - previousPosition) < targetStepSize ? 1.1f : 0.9f;
                    curveProgress += speedFactor * Time.deltaTime;

                    yield return null;
                }
            }            
        }        
    }

    public IEnumerator ExplodeAllSegments()
    {
        foreach(BuggoSegment segment in segments)
        {
            if (segment)
            {
                segment.ExplodeAndDestroy();
                yield return new WaitForSeconds(0.0075f);
            }
        }
    }

    void DetatchSegment(int index)
    {
        StartCoroutine(segments[index].DetachAndFlyTowardsPlayer());
    }

    IEnumerator MoveToPoint(Vector3 destination, float speed=0.00005f)
    {
        transform.LookAt2D(destination);

        for (float i = 0; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 1f; i += speed)
        {
            while (GameIsPaused())
                yield return null;

            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            yield return null;
        }

        yield return null;
    }

    void Update()
    {
        // At most one release happens per frame. With the threshold at 230 and hive health at 215,
        // index 0 goes now (threshold 220), index 1 goes next frame (threshold 210), and then it
        // stops.
        if(!isDead && theHive.health < lastSegmentReleaseHealth && segmentsLeftToDetach > 0)
        {
            lastSegmentReleaseHealth -= segmentHealthDecrement;
            DetatchSegment(numberOfDetachableSegments - segmentsLeftToDetach);
            segmentsLeftToDetach--;
        }
    }

    public override void Damage(float damage)
    {
        // The hive's state alone decides between flash and death; isDead makes the death branch
        // run once.
        theHive.Damage(damage);

        if(!theHive.isDead)
        { 
            StartCoroutine(Flash());
        }
        else if (!isDead)
        {
            // This ends the Move loop and further releases; the object is hidden, not destroyed.
            isDead = true;
            StartCoroutine(ExplodeAllSegments());
            StartCoroutine(theHive.Death(transform.position));

            ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();
            explosionManager.SpawnExplosion(transform.position, 15, 0.2f, sr.material.GetColor("_FlashColor"));
            explosionManager.SpawnExplosion(transform.position, 15, 0.4f, sr.material.GetColor("_FlashColor"));
            explosionManager.SpawnExplosion(transform.position, 15, 0.7f, sr.material.GetColor("_FlashColor"));

            sr.enabled = false;
        }
    }

    IEnumerator Flash()
    {
        for (int x = 0; x < 2; x++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }
}
