/*
 * Moves and destroys a tentacle built from a chain of nodes. The leader picks a random side,
 * places the parent there and heads toward a point across the screen, wobbling and facing its
 * path; once within 0.2 of that point it destroys the parent object. Each follower stays exactly
 * distance from its own leader node, so the chain trails behind. Damage to a follower is sent to
 * headNode. When a node's health runs out, nodes explode one after another along previousNode
 * links until headNode is reached, and the parent is then destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TentacleNode : Enemy 
{
    private Vector3 nextPos;
   
    CircleCollider2D circle;
    Animator animator;
    new AudioSource audio;
    SpriteRenderer sr;

    public Transform parent;
    
    public bool isLeader;
    public TentacleNode leader;
    public TentacleNode previousNode;
    public TentacleNode headNode;
    public SpriteRenderer childSR;

    public float distance = 0.1f;
    public float speed = 0.6f;
    public float radius = 1f;
    public int startPositionInt = -1; 

    public TentacleNode()
    {
        health = 0;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        sr = GetComponent<SpriteRenderer>();

        if (isLeader)
        {
            // A preset startPositionInt is kept; otherwise the integer range gives 0 to 3, so both
            // 2 and 3 enter from the top.
            startPositionInt = startPositionInt > -1 ? startPositionInt : Random.Range(0, 4);
            speed = Random.Range(0.6f, 1f);
            if (startPositionInt == 0)
            {
                parent.position = new Vector3(Random.Range(6f, 8.5f), Random.Range(-2f, 2f), 0f);
                // The target mirrors the start height; for example, a start at y 1.5 heads for
                // (-5, -1.5).
                nextPos = new Vector3(-5f, -parent.position.y, 0f);
            } else if (startPositionInt == 1)
            {
                parent.position = new Vector3(Random.Range(-6f, -8.5f), Random.Range(-2f, 2f), 0f);
                nextPos = new Vector3(5f, -parent.position.y, 0f);
            } else
            {
                parent.position = new Vector3(Random.Range(-1f, 4.25f), Random.Range(3f, 5f), 0f);
                nextPos = GetVector3WithinRangeOfPlayer(FindObjectOfType<Player>().transform.position);
                // Only the x picked near the player is kept, with y set to -4; for example, a
                // player at x 1 with radius 1 gives an x between 0 and 2.
                nextPos = new Vector3(nextPos.x, -4f, 0f);
            }
           
        }
    }

    private Vector3 GetVector3WithinRangeOfPlayer(Vector3 playerPosition)
    {
        return FindObjectOfType<Player>().transform.position + (Vector3)Random.insideUnitCircle * radius;
    }

    private void FixedUpdate()
    {
        if (!isDead)
        {
            if (!isLeader && leader != null)
            {
                // Puts the follower on the line from its leader toward itself, exactly distance
                // away, so it is dragged along as the leader moves.
                transform.position = (transform.position - leader.transform.position).normalized * distance + leader.transform.position;
                transform.Translate(new Vector3(0, 0.5f * .005f * Mathf.Cos(10 * transform.position.x), 0));
            }  else
            {
                transform.position = Vector3.MoveTowards(transform.position, nextPos, speed * Time.deltaTime); 
                transform.Translate(new Vector3(0, 0.5f * .01f * Mathf.Cos(10 * transform.position.x), 0));
                // Points the node's local up axis at the target.
                transform.rotation = Quaternion.LookRotation(Vector3.forward, nextPos - transform.position);

                if (Vector3.Distance(nextPos, transform.position) < 0.2f)
                {
                    Destroy(parent.gameObject);
                }
            }
        }
    }

    public void DamageNoFlash(float damage)
    {
        health -= damage;

        if (health <= 0 && !isDead)
        {
            DestroyNode();
        }
    }

    public override void Damage(float damage)
    {
        if (isLeader)
        {
            health -= damage;

            if (health <= 0 && !isDead)
            {
               DestroyNode();
            }
        } else
        {
            // Followers pass the damage to headNode, but they still flash themselves below.
            headNode.DamageNoFlash(damage);
        }
        StartCoroutine("Flash");
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private void DestroyNode()
    {
        // A node with no previousNode does not start the explosion chain.
        if (null != previousNode)
        {
            StartCoroutine("SpawnExplosion");
        }
    }

    IEnumerator SpawnExplosion()
    {
        ExplosionManager explosionManager = FindObjectOfType<ExplosionManager>();

        explosionManager.SpawnExplosion(transform.position, 2, 0.05f, sr.material.GetColor("_FlashColor"));
        isDead = true;
        circle.enabled = false;

        yield return new WaitForSeconds(0.1f);

        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        if (null != particle)
        {
            particle.Stop();
        }
        sr.enabled = false;
        childSR.enabled = false;
   
        yield return new WaitForSeconds(0.1f);

        // Each link waits 0.2 s before handing on. For example, if a node two links from headNode
        // explodes, its predecessor explodes 0.2 s later, and the parent is destroyed 0.2 s after
        // that.
        if (previousNode == headNode)
        {
            headNode.DestroyParent();
        }
        else
        {
            previousNode.DestroyNode();
        }
    }

    private void DestroyParent()
    {
        Destroy(parent.gameObject);
    }
}
