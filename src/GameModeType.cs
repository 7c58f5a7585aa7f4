/// <summary>
/// Game modes as ints, compared with GameModeManager.GameMode.
/// </summary>
public static class GameModeType
{
    public const int Defend = (int)GameModeManager.E_MODE.GUARD;
}
