using UnityEngine;

/// <summary>
/// Turns its transform about z at rotateSpeed degrees a second while isRotating is set.
/// </summary>
public class RotateConstantly : MonoBehaviour
{
    public bool isRotating = true;
    public float rotateSpeed = 30f;

    private void Update()
    {
        if (isRotating)
        {
            transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
        }
    }
}
