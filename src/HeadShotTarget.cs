using UnityEngine;

/// <summary>
/// Bobs vertically each frame and also drifts 0.5 along Z per frame.
/// </summary>
public class HeadShotTarget : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        SineMovement();
    }

    void SineMovement()
    {
        transform.Translate(new Vector3(0, 50 * .001f * Mathf.Sin(2 * Time.time), .5f));
    }
}
