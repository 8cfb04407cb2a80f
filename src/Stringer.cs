/*
 * A healable enemy with ten health and empty Start and Update methods.
 */
using UnityEngine;

public class Stringer : Enemy {

  public Stringer () {
    health = 10;
    isDead = false;
    healable = true;
  }

  void Start () {
  }

  void Update () {
  }
}
