/// <summary>
/// enemy_type values that AI tasks test; PEOPLE is EnemyModel.E_ENEMY_TYPE.PEOPLE.
/// </summary>
public enum AIType
{
    PEOPLE = 8,
    BOSSPEOPLE = 100,
    AIALWAYSAIM = 101,
}
