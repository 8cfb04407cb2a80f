using InControl;

// This is derived from the PlayerActionSet class - create the custom actions we want the player to have here

public class CromeActions : PlayerActionSet
{
  public PlayerAction fire;
  public PlayerAction fireAlt;
  public PlayerAction warpDash;
  public PlayerAction slowDown;
  public PlayerAction changeWeaponLeft;
  public PlayerAction changeWeaponRight;
  public PlayerAction specialShot;
  public PlayerAction accessReserveEnergy;
  public PlayerAction start;

  // Controls movement across an axis (move across an axis to press one direction somehow it the action)
  public PlayerOneAxisAction moveX;
  public PlayerOneAxisAction moveY;

  public PlayerAction left;
  public PlayerAction right;
  public PlayerAction up;
  public PlayerAction down;


  // In the constructor create and setup the PlayerActions to hook into the correct names above
  public CromeActions()
  {
    fire = CreatePlayerAction("Fire");
    fireAlt = CreatePlayerAction("FireAlt");
    warpDash = CreatePlayerAction("WarpDash");
    slowDown = CreatePlayerAction("SlowDown");
    changeWeaponLeft = CreatePlayerAction("ChangeWeaponLeft");
    changeWeaponRight = CreatePlayerAction("ChangeWeaponRight");
    specialShot = CreatePlayerAction("SpecialShot");
    accessReserveEnergy = CreatePlayerAction("AccessReserveEnergy");
    start = CreatePlayerAction("Start");

    // These four must be created before the axes below, which are built from them.
    left = CreatePlayerAction("Left");
    right = CreatePlayerAction("Right");
    up = CreatePlayerAction("Up");
    down = CreatePlayerAction("Down");

    // The first action is the negative side and the second the positive, so holding left reads
    // below zero and right above zero.
    moveX = CreateOneAxisPlayerAction(left, right);
    // Down is passed first so that up reads as positive, matching Unity's y-up screen axis.
    moveY = CreateOneAxisPlayerAction(down, up);
  }
}
