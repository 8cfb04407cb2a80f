/*
 * Blinking prompt that, once its input timer elapses, reacts to any start, cancel or accept press
 * by invoking onEnable, enabling objectToEnable and deactivating itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GuppyPressStart : GuppyObject
{
    public float blinkRate = 1f;
    private Text text;

    public GuppyObject objectToEnable;

    public UnityEvent onEnable;

    private GuppyPressStart()
    {
        isEnabled = true;
        inputReady = false;
    }

    private void Start()
    {
        GetGuppyMenuController();
        text = GetComponent<Text>();
        StartCoroutine("Flash");
        // Restarting the timer here ignores presses during the first inputReadyTimer seconds after
        // load.
        StartInputReadyReset();
    }

    IEnumerator Flash()
    {
        // Each loop is one full blink: blinkRate seconds visible, then blinkRate seconds hidden.
        while(isEnabled)
        {
            yield return new WaitForSeconds(blinkRate);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
            yield return new WaitForSeconds(blinkRate);
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        }
    }

    private void Update()
    {
        text.enabled = isEnabled;
        // Called here because this class's Update replaces GuppyObject's.
        HandleInputReadyReset();
        if(PlayerPressedAnyButton() && inputReady)
        {
            onEnable.Invoke();
            objectToEnable.EnableGuppyObject();
            isEnabled = false;
            gameObject.SetActive(false);
        }
    }
}
