using UnityEngine;
using InControl;

public class GuppyMenuController : MonoBehaviour
{

  // A PlayerActionSet that we will associate with player 1
  GuppyMenuActions guppyMenuActions;

  /// <summary>
  /// The action set exists only after Start runs, so the query methods below need Start to have run
  /// first.
  /// </summary>
  void Start()
  {
    // Create a PlayerActionSet to define the desired controls to use for player 1
    guppyMenuActions = new GuppyMenuActions();

    // Set up the Accept key
    guppyMenuActions.accept.AddDefaultBinding(Key.Space);
    guppyMenuActions.accept.AddDefaultBinding(Key.Z);
    // Return is also bound to Start below, so one Enter press reports true from both
    // PlayerPressedAccept and PlayerPressedStart.
    guppyMenuActions.accept.AddDefaultBinding(Key.Return); //Enter key
    guppyMenuActions.accept.AddDefaultBinding(InputControlType.Action1);

    // Set up the Cancel key
    guppyMenuActions.cancel.AddDefaultBinding(Key.Escape);
    guppyMenuActions.cancel.AddDefaultBinding(InputControlType.Action2);

    // Set up the Start key/button
    guppyMenuActions.start.AddDefaultBinding(Key.Return);
    guppyMenuActions.start.AddDefaultBinding(InputControlType.Command);

    // Set up our axis bindings. You can see we've enumerated different key types.
    guppyMenuActions.left.AddDefaultBinding(Key.A);
    guppyMenuActions.left.AddDefaultBinding(Key.LeftArrow);//Arrow key
    guppyMenuActions.left.AddDefaultBinding(InputControlType.DPadLeft);
    guppyMenuActions.left.AddDefaultBinding(InputControlType.LeftStickLeft);
    guppyMenuActions.right.AddDefaultBinding(Key.D);
    guppyMenuActions.right.AddDefaultBinding(Key.RightArrow);//Arrow key
    guppyMenuActions.right.AddDefaultBinding(InputControlType.DPadRight);
    guppyMenuActions.right.AddDefaultBinding(InputControlType.LeftStickRight);
    guppyMenuActions.up.AddDefaultBinding(Key.W);
    guppyMenuActions.up.AddDefaultBinding(Key.UpArrow);//Arrow key
    guppyMenuActions.up.AddDefaultBinding(InputControlType.DPadUp);
    guppyMenuActions.up.AddDefaultBinding(InputControlType.LeftStickUp);
    guppyMenuActions.down.AddDefaultBinding(Key.S);
    guppyMenuActions.down.AddDefaultBinding(Key.DownArrow);//Arrow key
    guppyMenuActions.down.AddDefaultBinding(InputControlType.DPadDown);
    guppyMenuActions.down.AddDefaultBinding(InputControlType.LeftStickDown);
  }

  /// <summary>
  /// IsPressed stays true on every frame the button is held, not only on the frame it goes down.
  /// </summary>
  public bool PlayerPressedStart()
  {
    return guppyMenuActions.start.IsPressed;
  }

  public bool PlayerPressedAccept()
  {
    return guppyMenuActions.accept.IsPressed;
  }

  public bool PlayerPressedCancel()
  {
    return guppyMenuActions.cancel.IsPressed;
  }
  /// <summary>
  /// Ranges from -1 to 1, with left negative and right positive.
  /// </summary>
  public float PlayerHorizontal()
  {
    return guppyMenuActions.moveX.Value;
  }

  public float PlayerVertical()
  {
    return guppyMenuActions.moveY.Value;
  }
}
