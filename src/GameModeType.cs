/// <summary>
/// Game modes as ints, compared with GameModeManager.GameMode without a cast.
/// </summary>
public static class GameModeType
{
    public const int Defend = (int)GameModeManager.E_MODE.GUARD;
}
