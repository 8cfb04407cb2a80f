/*
 * Base for menu elements: holds the enabled flag and an input-ready timer, and forwards button and
 * axis queries to the GuppyMenuController set by GetGuppyMenuController, which must run before any
 * Player method is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuppyObject : MonoBehaviour
{
    public bool isEnabled;
    public float inputReadyTimer = 0.2f;
    private float inputReadyFloat;
    public bool inputReady;
    public bool isPaused;

    public GuppyMenuController guppyMenuController;

    private void Start()
    {
        inputReadyFloat = inputReadyTimer;
    }

    private void Update()
    {
        if(isEnabled)
        {
            HandleInputReadyReset();
        }
    }

    public void HandleInputReadyReset()
    {
        
        if(!inputReady && !isPaused)
        {
            // Unscaled time keeps the timer running while Time.timeScale is 0; nothing advances
            // while isPaused is set.
            inputReadyFloat += Time.unscaledDeltaTime;
            if(inputReadyFloat >= inputReadyTimer) inputReady = true;
        }
    }

    public void StartInputReadyReset()
    {
        inputReady = false;
        inputReadyFloat = 0f;
    }

    public virtual void EnableGuppyObject()
    {
        isEnabled = true;
        StartInputReadyReset();
    }

    public virtual void DisableGuppyObject()
    {
        isEnabled = false;
        // Puts the count past the limit so a later HandleInputReadyReset marks input ready at
        // once, unless EnableGuppyObject restarts it from zero first.
        inputReadyFloat = inputReadyTimer + 1;
        inputReady = false;
    }
    
    public void GetGuppyMenuController()
    {
        guppyMenuController = GetComponentInParent<GuppyMenuController>();
    }

    public bool PlayerPressedAccept()
    {
        return guppyMenuController.PlayerPressedAccept();
    }

    public bool PlayerPressedCancel()
    {
        return guppyMenuController.PlayerPressedCancel();
    }

    public bool PlayerPressedStart()
    {
        return guppyMenuController.PlayerPressedStart();
    }

    public float PlayerVertical()
    {
        return guppyMenuController.PlayerVertical();
    }

    public float PlayerHorizontal()
    {
        return guppyMenuController.PlayerHorizontal();
    }

    public bool PlayerPressedAnyButton()
    {
        return guppyMenuController.PlayerPressedStart() || guppyMenuController.PlayerPressedCancel() || guppyMenuController.PlayerPressedAccept();
    }

    /// <summary>
    /// Subclasses override this for what happens when the option is accepted; the base only logs.
    /// </summary>
    public virtual void ActivateGuppyOption()
    {
        Debug.Log("This is the default Option.");
    }
}
