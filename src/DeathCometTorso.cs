/*
 * Bobs the torso up and down each frame, but only once it is marked disconnected and only while it
 * is not dead.
 */
using UnityEngine;

public class DeathCometTorso : MonoBehaviour
{
    public bool isDead;
    public bool isDisconnected;
    
    // Update is called once per frame
    void Update()
    {
        if (!isDead && isDisconnected)
        {
            SineMovement();
        }
    }

    void SineMovement ()
    {
        transform.Translate(new Vector3(0, 2.5f * .001f * Mathf.Sin(2f * Time.time), 0));
    }
}
