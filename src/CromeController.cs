/*
 * Awake builds the single action set that other scripts read through GetCromeActions; Player and
 * PauseManager find this component and take its actions. Awake gives every action a keyboard key
 * and a pad control as defaults, and gives the four directions the D-pad and the left stick as
 * well. It then loads the string saved under BindingsKey over those defaults. Because this happens
 * in Awake, scripts that fetch the actions in their Start see them already set up. ResetToDefault
 * returns to the defaults and saves them under the same key.
 */
using UnityEngine;
using InControl;

/// <summary>
/// The ship's controls: a CromeActions set with its default keyboard and pad bindings, replaced by
/// the bindings the player saved from the controls menu (PlayerPrefs "CromeBindings").
/// </summary>
public class CromeController : MonoBehaviour
{
    /// <summary>
    /// Awake reads this PlayerPrefs key and ResetToDefault writes it.
    /// </summary>
    public const string BindingsKey = "CromeBindings";

    private CromeActions cromeActions;

    private void Awake()
    {
        cromeActions = new CromeActions();

        // InControl records bindings added with AddDefaultBinding as defaults, and these are what
        // Reset later restores. They must be registered before Load runs in this method.
        cromeActions.fire.AddDefaultBinding(Key.Z);
        cromeActions.fire.AddDefaultBinding(InputControlType.Action3);
        cromeActions.fireAlt.AddDefaultBinding(Key.X);
        cromeActions.fireAlt.AddDefaultBinding(InputControlType.Action2);
        cromeActions.warpDash.AddDefaultBinding(Key.C);
        cromeActions.warpDash.AddDefaultBinding(InputControlType.Action1);
        cromeActions.slowDown.AddDefaultBinding(Key.LeftShift);
        cromeActions.slowDown.AddDefaultBinding(InputControlType.LeftTrigger);
        cromeActions.changeWeaponLeft.AddDefaultBinding(Key.A);
        cromeActions.changeWeaponLeft.AddDefaultBinding(InputControlType.LeftBumper);
        cromeActions.changeWeaponRight.AddDefaultBinding(Key.S);
        cromeActions.changeWeaponRight.AddDefaultBinding(InputControlType.RightBumper);
        cromeActions.specialShot.AddDefaultBinding(Key.D);
        cromeActions.specialShot.AddDefaultBinding(InputControlType.Action4);
        cromeActions.accessReserveEnergy.AddDefaultBinding(Key.F);
        cromeActions.accessReserveEnergy.AddDefaultBinding(InputControlType.RightTrigger);
        cromeActions.start.AddDefaultBinding(Key.Return);
        cromeActions.start.AddDefaultBinding(InputControlType.Command);

        // Each direction has three sources, so keys, D-pad and stick all move the ship.
        cromeActions.left.AddDefaultBinding(Key.LeftArrow);
        cromeActions.left.AddDefaultBinding(InputControlType.DPadLeft);
        cromeActions.left.AddDefaultBinding(InputControlType.LeftStickLeft);
        cromeActions.right.AddDefaultBinding(Key.RightArrow);
        cromeActions.right.AddDefaultBinding(InputControlType.DPadRight);
        cromeActions.right.AddDefaultBinding(InputControlType.LeftStickRight);
        cromeActions.up.AddDefaultBinding(Key.UpArrow);
        cromeActions.up.AddDefaultBinding(InputControlType.DPadUp);
        cromeActions.up.AddDefaultBinding(InputControlType.LeftStickUp);
        cromeActions.down.AddDefaultBinding(Key.DownArrow);
        cromeActions.down.AddDefaultBinding(InputControlType.DPadDown);
        cromeActions.down.AddDefaultBinding(InputControlType.LeftStickDown);

        // Load runs last, so the bindings it reads are applied on top of the defaults registered
        // above.
        cromeActions.Load(PlayerPrefs.GetString(BindingsKey));
    }

    public CromeActions GetCromeActions()
    {
        return cromeActions;
    }

    public bool PlayerPressedStart()
    {
        // IsPressed stays true every frame the button is held, unlike the single-frame WasPressed
        // that PauseManager uses to toggle.
        return cromeActions.start.IsPressed;
    }

    /// <summary>
    /// Every action back to its default bindings, and the saved bindings with them.
    /// </summary>
    public void ResetToDefault()
    {
        // Saving right after Reset stores the default bindings, so the next Awake loads the
        // defaults rather than the old custom set.
        cromeActions.Reset();
        PlayerPrefs.SetString(BindingsKey, cromeActions.Save());
    }
}
