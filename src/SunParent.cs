/*
 * Moves this object along its local y axis by force on every physics step. The default negative
 * value carries it downward.
 */
using UnityEngine;

public class SunParent : MonoBehaviour
{
    public float force = -0.5f;

    private void FixedUpdate()
    {
        transform.Translate(new Vector3(0, force, 0));
    }

    void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.0005f * Mathf.Sin(1 * (Time.time / 2)), 0));
    }

}
