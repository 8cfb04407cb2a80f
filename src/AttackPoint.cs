/*
 * Component exposing a parameterless Damage method whose body is empty.
 */
using UnityEngine;

public class AttackPoint : MonoBehaviour
{
    public AttackPoint() { }

    public void Damage()
    {

    }
}
