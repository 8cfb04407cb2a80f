/*
 * A target dummy that never dies. Each hit adds to running totals of hits and damage, shows both
 * on two TextMesh labels and flashes the sprite. For example, hits of 2 and 3.5 display 2 hits and
 * 5.5 damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageCalculator : Enemy
{
    public TextMesh hitsMesh;
    public TextMesh damageMesh;

    public float hitsTaken;
    public float damageTaken;

    private SpriteRenderer sr;
    private BoxCollider2D box;

    public DamageCalculator()
    {
        health = 0f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
    }

    public override void Damage(float damage)
    {
        // Health is never reduced or checked, so the dummy accepts any number of hits.
        damageTaken += damage;
        hitsTaken++;
        hitsMesh.text = hitsTaken.ToString();
        damageMesh.text = damageTaken.ToString();
        StartCoroutine("Flash");
    }

    // flashes 2x for damage indicator
    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }
}
