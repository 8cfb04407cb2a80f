using UnityEngine;

/// <summary>
/// Shakes the camera it sits on. A priority shake runs to its end: lesser shakes that arrive
/// meanwhile are ignored. Enemies also ask for shakes by message (BeginShortestShake to
/// BeginBigShake), giving only the magnitude.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public float shortestShakeDuration = 0.1f;
    public float shortShakeDuration = 0.2f;
    public float medShakeDuration = 0.4f;
    public float bigShakeDuration = 0.8f;

    private Vector3 originalPosition;
    private float shakeTimeLeft;
    private float shakeMagnitude;
    private bool isPriorityShake;

    private void Awake()
    {
        originalPosition = transform.localPosition;
    }

    public void TriggerShake(float duration, float magnitude)
    {
        if (isPriorityShake)
        {
            return;
        }
        shakeTimeLeft = duration;
        shakeMagnitude = magnitude;
    }

    public void TriggerPriorityShake(float duration, float magnitude)
    {
        isPriorityShake = true;
        shakeTimeLeft = duration;
        shakeMagnitude = magnitude;
    }

    public void BeginShortestShake(float magnitude)
    {
        TriggerShake(shortestShakeDuration, magnitude);
    }

    public void BeginShortShake(float magnitude)
    {
        TriggerShake(shortShakeDuration, magnitude);
    }

    public void BeginMedShake(float magnitude)
    {
        TriggerShake(medShakeDuration, magnitude);
    }

    public void BeginBigShake(float magnitude)
    {
        TriggerShake(bigShakeDuration, magnitude);
    }

    private void Update()
    {
        if (shakeTimeLeft > 0f)
        {
            transform.localPosition = originalPosition + (Vector3)(Random.insideUnitCircle * shakeMagnitude);
            shakeTimeLeft -= Time.deltaTime;
        }
        else
        {
            transform.localPosition = originalPosition;
            isPriorityShake = false;
        }
    }
}
