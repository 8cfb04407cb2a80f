using InControl;

public class GuppyMenuActions : PlayerActionSet
{
  public PlayerAction accept;
  public PlayerAction cancel;
  public PlayerAction start;

  // Controls movement across an axis (move across an axis to press one direction somehow it the action)
  public PlayerOneAxisAction moveX;
  public PlayerOneAxisAction moveY;

  public PlayerAction left;
  public PlayerAction right;
  public PlayerAction up;
  public PlayerAction down;

  // In the constructor create and setup the PlayerActions to hook into the correct names above
  public GuppyMenuActions()
  {
    accept = CreatePlayerAction("Accept");
    cancel = CreatePlayerAction("Cancel");

    start = CreatePlayerAction("Start");
    // The direction actions must exist before the axes below are built from them.
    left = CreatePlayerAction("Left");
    right = CreatePlayerAction("Right");
    up = CreatePlayerAction("Up");
    down = CreatePlayerAction("Down");

    // Left and down are the negative sides, so right and up read as positive values.
    moveX = CreateOneAxisPlayerAction(left, right);
    moveY = CreateOneAxisPlayerAction(down, up);
  }
}
