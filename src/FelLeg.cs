/*
 * One link of a chain of enemy segments. Initialize parents the link under a shared pool and
 * starts a watcher. Once this link is 0.35 or more from the shared origin, the watcher spawns the
 * next link at this link's position with segmentNumber one higher. FixedUpdate holds each link
 * 0.15 from its parent, so links trail the object in front of them. The shot methods play an
 * animation and then fire one of five shot controllers. Touching a Player or Ally sends it Damage,
 * while hits on the link itself do nothing.
 */
using System.Collections;
using UnityEngine;

public class FelLeg : Enemy {
    public GameObject parent;
    
    /// <summary>
    /// Prefab cloned for the next link.
    /// </summary>
    public FelLeg felLeg;

    public UbhShotCtrl shootRight;
    public UbhShotCtrl shootLeft;
    public UbhShotCtrl shootRandomRight;
    public UbhShotCtrl shootRandomLeft;
    public UbhShotCtrl shootAtPlayer;

    [HideInInspector] public Vector3 origin;
    [HideInInspector] public int segmentNumber;
    [HideInInspector] public int maxSegments;
    [HideInInspector] public Fel fel;
    
    private Transform legObjectPool;
    private Animator animator; 
  
    public void Initialize(Vector3 origin, Transform legObjectPool) {
        this.origin = origin;
        this.legObjectPool = legObjectPool;
        animator = GetComponent<Animator>();

        // Parenting under the shared pool lets FelFoot find every link with
        // GetComponentsInChildren.
        transform.parent = legObjectPool;
        
        StartCoroutine(WatchDistanceBetweenOrigin());
    }

    private FelLeg SpawnNewFelLeg() {
        FelLeg leg = Instantiate(felLeg, transform.position, Quaternion.identity);
        leg.parent = gameObject;
        leg.segmentNumber = segmentNumber + 1;
        leg.maxSegments = maxSegments;
        leg.Initialize(origin, legObjectPool);

        return leg;
    }

    private float GetDistanceFromOrigin() {
        return Vector3.Distance(transform.position, origin);
    }

    /// <summary>
    /// Spawns at most one follower. Segment numbers grow by one per link, so starting from 1 with
    /// maxSegments 22, the chain ends at link 22.
    /// </summary>
    private IEnumerator WatchDistanceBetweenOrigin() {
        yield return new WaitWhile(() => GetDistanceFromOrigin() < 0.35f);

        if (segmentNumber < maxSegments) {
            SpawnNewFelLeg();
        }
    }

    /// <summary>
    /// Every shot method has the same shape: trigger the shooting animation, wait 0.875 seconds,
    /// then start one shot controller.
    /// </summary>
    public IEnumerator StartShootingAtPlayer() {
        animator.SetTrigger("isShooting");
        yield return new WaitForSeconds(0.875f);
        shootAtPlayer.StartShotRoutine();
    }
    
    public IEnumerator StartShootingRight() {
        animator.SetTrigger("isShooting");
        yield return new WaitForSeconds(0.875f);
        shootRight.StartShotRoutine();
    }

    public IEnumerator StartShootingLeft() {
        animator.SetTrigger("isShooting");
        yield return new WaitForSeconds(0.875f);
        shootLeft.StartShotRoutine();
    }
       
    public IEnumerator StartRandomShotRight() {
        animator.SetTrigger("isShooting");
        yield return new WaitForSeconds(0.875f);
        shootRandomRight.StartShotRoutine();
    }

    public IEnumerator StartRandomShotLeft() {
        animator.SetTrigger("isShooting");
        yield return new WaitForSeconds(0.875f);
        shootRandomLeft.StartShotRoutine();
    }

    private const float maxDist = 0.15f;

    private void FixedUpdate() {
        if (transform != null && gameObject != null && parent != null) {
            // Moves the link to 0.15 from its parent along their current direction. For example, a
            // parent at (0,0) and a link at (0.3,0.4) put the link at (0.09,0.12). A link sitting
            // exactly on its parent gets a zero direction and stays on top of it.
            transform.position = (transform.position - parent.transform.position).normalized * maxDist + parent.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            // Only objects tagged Player or Ally are hurt, through a parameterless Damage message.
            collision.gameObject.SendMessage("Damage");
        }
    }

    /// <summary>
    /// Empty override, so hits leave links untouched.
    /// </summary>
    public override void Damage(float damage) {
    }

}
