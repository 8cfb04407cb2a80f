/*
 * Sets the bar's x scale to its starting width times the given value, so 0.5 shows half.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
  float maxWidth;
  // Use this for initialization
  void Start()
  {
    maxWidth = transform.localScale.x;
  }

  public void UpdateHealth(float health)
  {
    transform.localScale = new Vector3(maxWidth * health, 0.5f, 0);
  }
}
