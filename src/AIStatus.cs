/// <summary>
/// m_aiState of a hostage: 1 surrendered (held under the kidnapper's countdown), 2 kidnapped.
/// </summary>
public enum AIStatus
{
    SURRENDER = 1,
    KIDNAP = 2,
}
