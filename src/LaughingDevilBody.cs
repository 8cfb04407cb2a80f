/*
 * Bobs the devil's body on its own sine path once it is unparented from the head, pausing with the
 * game and stopping when marked dead.
 */
using UnityEngine;

public class LaughingDevilBody : MonoBehaviour
{
    public bool isDead, isDisconnected;

    private PauseManager pauseManager;
    
    bool GameIsPaused()
    {
        if (pauseManager == null)
            pauseManager = FindObjectOfType<PauseManager>();

        return pauseManager.isPaused;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isDead && isDisconnected && !GameIsPaused()) {
           SineMovement();
        }
    }

    private void SineMovement() {
        transform.Translate(new Vector3(0, 0.0022f*Mathf.Sin(2*Time.time), 0));
    }
}
