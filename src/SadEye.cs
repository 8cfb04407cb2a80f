/*
 * Bobs the object up and down each frame by the same sine step the Eye enemy uses.
 */
using UnityEngine;

public class SadEye : MonoBehaviour {

    float speed = 0.001f;
    float range = 6f;

    private void Start() {

    }

    private void Update() {
        SineFloat();
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, speed * Mathf.Sin(range * (Time.time / 4)), 0f));
    }
}
