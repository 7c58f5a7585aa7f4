public static class ErrorCode
{
    /// <summary>
    /// The gift-pop counter of the elite gift offered after the day's first failure
    /// (PopUiManager); EnergySystem clears it each new day.
    /// </summary>
    public const int ERR_STRENGTH_FAIL_GIFT = 43;
}
