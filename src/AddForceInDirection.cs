/*
 * Pushes a 2D rigidbody once along a set direction as soon as the object wakes. If rotate is on,
 * it then turns the body every frame.
 */
using UnityEngine;

public class AddForceInDirection : MonoBehaviour
{
    private Rigidbody2D _rigidbody2D;
    private PauseManager _pauseManager;
    public float force = 4.0f;
    public Vector3 direction;
    public bool rotate;
    public float rotationSpeed;
    void Awake()
    {
       _rigidbody2D = GetComponent<Rigidbody2D>();
       
       // Force is applied a single time, scaled by force. For example, direction (0,1,0) with
       // force 4 gives an upward push of 4.
       _rigidbody2D.AddForce(direction * force);
       _pauseManager = FindObjectOfType<PauseManager>(); 
       
    }

    private void Spin() {
        
        // rotationSpeed is in degrees per second, because it is scaled by the frame time.
        _rigidbody2D.MoveRotation(_rigidbody2D.rotation + rotationSpeed * Time.deltaTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (rotate) {
            Spin();
        }
    }
}
