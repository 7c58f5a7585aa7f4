/// <summary>
/// m_aiState of a hostage: 2 kidnapped, as SurrenderInit numbers it. SURRENDER (held under the
/// kidnapper's countdown) isn't pinned by the code; 1 is the free value below it.
/// </summary>
public enum AIStatus
{
    SURRENDER = 1,
    KIDNAP = 2,
}
