using UnityEngine;

/// <summary>
/// Camera ripple effect: while enabled, a ripple spreads from ripplePosition, given in viewport
/// coordinates. The drawing itself is the camera's shader.
/// </summary>
public class RippleEffect : MonoBehaviour
{
    public Vector2 ripplePosition = new Vector2(0.5f, 0.5f);
}
