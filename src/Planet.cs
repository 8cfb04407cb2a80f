using UnityEngine;

/// <summary>
/// A background planet drifting down the screen. Init gives its depth: a deeper planet falls more
/// slowly and is drawn further back. It removes itself once below the screen.
/// </summary>
public class Planet : MonoBehaviour
{
    public float fallSpeed = 0.51f;
    public float destroyHere = -3f;

    private int depth = 1;

    public void Init(int depth)
    {
        this.depth = Mathf.Max(1, depth);
        GetComponent<SpriteRenderer>().sortingOrder = -10 - this.depth;
    }

    private void Update()
    {
        // fallSpeed is in tenths of a unit a second at depth one.
        transform.Translate(0f, -fallSpeed * 0.1f / depth * Time.deltaTime, 0f);
        if (transform.position.y < destroyHere)
        {
            Destroy(gameObject);
        }
    }
}
