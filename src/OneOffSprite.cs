using UnityEngine;

/// <summary>
/// A sprite animation that plays once, tinted, then removes itself (explosions and the like).
/// </summary>
public class OneOffSprite : MonoBehaviour
{
    public float lifetime = 0.5f;

    private SpriteRenderer sr;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        Destroy(gameObject, lifetime);
    }

    public void SetColor(Color color)
    {
        sr.color = color;
    }
}
