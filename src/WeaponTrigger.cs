public static class WeaponTrigger
{
    /// <summary>
    /// The point GameModeManager.GetEnemyTarget aims at: 3 is the target's root, on the ground.
    /// </summary>
    public enum TARGET_TYPE
    {
        EFFICIENT = 3,
    }
}
