/*
 * Menu option that runs its select events, then quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuppyQuit : GuppyOption
{
    public override void ActivateGuppyOption()
    {
        eventsOnSelect.Invoke();
        Application.Quit();
    }
}
