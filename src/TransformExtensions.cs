using UnityEngine;

/// <summary>
/// 2D helpers for transforms.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Turns the transform about z so that its right axis points at the target.
    /// </summary>
    public static void LookAt2D(this Transform transform, Vector3 target)
    {
        Vector3 difference = target - transform.position;
        float angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    public static void LookAt2D(this Transform transform, Vector2 target)
    {
        transform.LookAt2D((Vector3)target);
    }

    public static void LookAt2D(this Transform transform, Transform target)
    {
        transform.LookAt2D(target.position);
    }
}
