/// <summary>
/// Guide lock thresholds for LevelLockManager.GetInterfaceIsLock: the joystick opens with the
/// fire button (1), the left button with the right one (3).
/// </summary>
public enum LevelLockType
{
    E_rightButton = 1,
    E_leftButton = 3,
}
