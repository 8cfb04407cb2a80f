using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Script attached directly to trigger the shock
public class VakternLightning : MonoBehaviour
{
    int currentForm;
    Animator animator;
    VakternEye eye;

    public List<string> formShocks; // Currently Form 1, Form 2

    public float maxShockWaitTime = 2f;

    void Start()
    {
        eye = GetComponentInParent<VakternEye>();
        animator = GetComponent<Animator>();
    }

    public void StartShockRoutine()
    {
        StartCoroutine(Shock());
    }

    IEnumerator Shock()
    {
        // The wait is random between 0.1 s and maxShockWaitTime, and one trigger is picked at
        // random from formShocks.
        yield return new WaitForSeconds(Random.Range(0.1f, maxShockWaitTime));

        // The shock chain stops for good, with no last shock, once the eye dies or changingForms
        // is set; nothing shown restarts it.
        if (!eye.isDead && !eye.changingForms)
        {
            animator.SetTrigger(formShocks[Random.Range(0, formShocks.Count)]);
            StartCoroutine(Shock());
        }
    }

    void Update()
    {

    }
}
