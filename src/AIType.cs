/// <summary>
/// enemy_type values that AI tasks test. PEOPLE is EnemyModel.E_ENEMY_TYPE.PEOPLE; the other two
/// have no E_ENEMY_TYPE counterpart, so they lie outside its range.
/// </summary>
public enum AIType
{
    PEOPLE = 8,
    BOSSPEOPLE = 100,
    AIALWAYSAIM = 101,
}
