/*
 * Spawns a chain of leg segments at the foot's start point, moves the foot to a target, and runs
 * volleys of shots that ripple along the chain one segment at a time. Stretch must run first. Its
 * Initialize step creates the pool object and the first segment, and every shooting coroutine and
 * DestroyLegs reads segments from that pool. Each pattern walks the segment list, starting each
 * segment's shot 0.1 seconds apart, then reverses the list and walks back. Update watches the
 * owning fel and, once it is null or dead, tears down the segments, the pool and the foot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FelFoot : MonoBehaviour { 
    public FelLeg felLeg;
    public GameObject felBlank;
    
    [HideInInspector] public Fel fel;
    private bool felIsDead = false;
    
    private Vector3 origin;
    private bool isAttacking = false;
    private bool isFacingRight = false;
    
    private Animator animator;
    private GameObject legObjectPool;

    /// <summary>
    /// Handed to the first segment. Each segment spawns the next until segmentNumber reaches this
    /// value, so the chain holds at most 22 segments, counting the one made in Initialize.
    /// </summary>
    private int maxSegments = 22;
    
    /// <summary>
    /// Runs only through Stretch, before any other coroutine here. It records the origin that every
    /// segment measures its distance from, leaves a felBlank effect there, and creates the pool
    /// that the shooting and teardown coroutines read. Only segment 1 is made here; the rest grow
    /// from it as the foot moves away.
    /// </summary>
    private IEnumerator Initialize(bool isFacingRight) {
        animator = GetComponent<Animator>();

        this.isFacingRight = isFacingRight;
        origin = transform.position;
       
        Instantiate(felBlank, transform.position, Quaternion.identity);
       
        legObjectPool = new GameObject("FelLegObjectPool");
 
        FelLeg felLegObj = Instantiate(felLeg, transform.position, Quaternion.identity);
        felLegObj.parent = gameObject;
        felLegObj.segmentNumber = 1;
        felLegObj.maxSegments = maxSegments;
        felLegObj.Initialize(origin, legObjectPool.transform);
        felLegObj.GetComponent<FelLeg>().fel = fel;
        
        yield return null;
    }
    
    public IEnumerator Stretch(Vector3 destination) {
        // A destination left of x = 0 sets isFacingRight. For example, x = -3 gives true, which
        // later selects the rightward shot patterns.
        yield return StartCoroutine(Initialize(destination.x < 0));
        isAttacking = true;
        
        transform.LookAt2D(destination);
        // Waits for the whole move, so the closed animation plays only once the foot is within
        // 0.05 of the destination.
        yield return StartCoroutine(MoveToNewPositon(destination, 0.003f));

        animator.SetBool("isClosed", true);
    }

    /// <summary>
    /// The list is reversed in place between the two passes, so the last segment of the first pass
    /// fires again 0.1 seconds later to start the return pass.
    /// </summary>
    public IEnumerator ShootLeftOrRight() {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        if (isFacingRight) {
            yield return StartCoroutine(TraverseAndShootRight(legs));
            legs.Reverse();
            yield return StartCoroutine(TraverseAndShootRight(legs));
        } else {
            yield return StartCoroutine(TraverseAndShootLeft(legs));
            legs.Reverse();
            yield return StartCoroutine(TraverseAndShootLeft(legs));
        }
    }

    /// <summary>
    /// The in-place reverse carries over between rounds. With n = 2 and segments A..Z, the passes
    /// run A→Z, Z→A, Z→A, A→Z, so each pass starts where the last one ended.
    /// </summary>
    public IEnumerator ShootAtPlayer(int n) {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        for (int i = 0; i < n; i++) {
            yield return StartCoroutine(TraverseAndShootAtPlayer(legs));
            legs.Reverse();  
            yield return StartCoroutine(TraverseAndShootAtPlayer(legs));
        }
    }
    
    public IEnumerator ShootRandomLeftOrRight(int n) {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();

        for (int i = 0; i < n; i++) {
            if (isFacingRight) {
                yield return StartCoroutine(TraverseAndShootRandomShotRight(legs));
                legs.Reverse();
                yield return StartCoroutine(TraverseAndShootRandomShotRight(legs));
            } else {
                yield return StartCoroutine(TraverseAndShootRandomShotLeft(legs));
                legs.Reverse();
                yield return StartCoroutine(TraverseAndShootRandomShotLeft(legs));
            }
        }
    }

    /// <summary>
    /// Each segment's shot starts 0.1 seconds after the previous one, without waiting for it to
    /// finish. With 22 segments, a pass takes about 2.2 seconds to start them all, and each fires
    /// 0.875 seconds after its own start. The four traversals below use the same timing.
    /// </summary>
    private IEnumerator TraverseAndShootRight(List<FelLeg> legs) {
        foreach (FelLeg leg in legs) {
            StartCoroutine(leg.StartShootingRight());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private IEnumerator TraverseAndShootLeft(List<FelLeg> legs) {
        foreach (FelLeg leg in legs) {
            StartCoroutine(leg.StartShootingLeft());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private IEnumerator TraverseAndShootAtPlayer(List<FelLeg> legs) {
        foreach (FelLeg leg in legs) {
            StartCoroutine(leg.StartShootingAtPlayer());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private IEnumerator TraverseAndShootRandomShotRight(List<FelLeg> legs) {
        foreach (FelLeg leg in legs) {
            StartCoroutine(leg.StartRandomShotRight());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private IEnumerator TraverseAndShootRandomShotLeft(List<FelLeg> legs) {
        foreach (FelLeg leg in legs) {
            StartCoroutine(leg.StartRandomShotLeft());
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StopAttacking() {
        isAttacking = false;
    }

    /// <summary>
    /// Adds increment to i on each unpaused frame and passes i to the straight-line move until the
    /// foot is within 0.05 of the destination. Paused frames change neither the position nor i. The
    /// loop has no other exit.
    /// </summary>
    private IEnumerator MoveToNewPositon(Vector3 destination, float increment) {
        for (float i = 0; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f; i += increment) {
            
            while (SuperCromeUtils.GameIsPaused()) { yield return null; }
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            yield return null; 
        }
    }

    /// <summary>
    /// Replaces every segment with a felBlank effect, yielding a frame after indices 0, 10 and 20,
    /// so 22 segments are spread over three frames. It then removes the pool and the foot itself.
    /// </summary>
    public IEnumerator DestroyLegs() {
        List<FelLeg> legs = legObjectPool.GetComponentsInChildren<FelLeg>().ToList();
    
        for (int i = 0; i < legs.Count; i++) {
            Instantiate(felBlank, legs[i].transform.position, Quaternion.identity);
            Destroy(legs[i].gameObject);

            if (i % 10 == 0) {
                yield return null;
            }
        }

        Instantiate(felBlank, transform.position, Quaternion.identity);
        Destroy(legObjectPool);
        Destroy(gameObject);
    }

    /// <summary>
    /// Each call nudges the foot vertically by at most 0.0025 units, following sin(2t), which
    /// repeats every π seconds.
    /// </summary>
    private void SineMovement() {
        Debug.Log("hello i am moving now");
        transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }

    /// <summary>
    /// Same per-call step size as SineMovement, but on both axes, with cosine for x and sine for y,
    /// tracing a small loop every π seconds.
    /// </summary>
    private void CircleMovement() {
        transform.Translate(new Vector3(.0025f * Mathf.Cos(2.0f * Time.time), .0025f * Mathf.Sin(2.0f * Time.time), 0.0f));
    }

    /// <summary>
    /// felIsDead latches, so DestroyLegs starts only once. The null test uses Unity's overloaded
    /// equality, so a destroyed Fel also counts as gone.
    /// </summary>
    private void Update() {
        if (!felIsDead) {
            if (fel == null || fel.isDead == true) {
                felIsDead = true;
                StartCoroutine(DestroyLegs());
            }
        }
    }
}
