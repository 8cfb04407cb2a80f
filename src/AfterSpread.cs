/*
 * Colors a spawned trail sprite through Init and, when isShrinking is set, shrinks it in five
 * steps and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfterSpread : MonoBehaviour
{
    private SpriteRenderer sr;
    public bool isShrinking;
    public float shrinkTime = .25f;

    private void Start()
    {
        if (isShrinking)
        {
            StartCoroutine("Shrink");
        }
    }

    private void Update()
    {
    }

    public void Init(Color color)
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = color;
    }

    private IEnumerator Shrink()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each step keeps 75% of x and y, so five steps leave 0.75^5 ≈ 0.237 of the size; with
            // shrinkTime .25 the object lives about 1.25 s.
            transform.localScale = new Vector3(transform.localScale.x * .75f, transform.localScale.y * .75f, transform.localScale.z);
            yield return new WaitForSeconds(shrinkTime);
        }
        Destroy(gameObject);
    }
}
