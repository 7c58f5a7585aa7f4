/// <summary>
/// enemy_type values that AI tasks test, as the enemy table's types mean them: PEOPLE the civilian,
/// BOSSPEOPLE the fleeing civilian, whose death fails the level as the civilian's does
/// (BehaviorUtil.DeadHand), AIALWAYSAIM the sniper, which keeps its sight on the player.
/// </summary>
public enum AIType
{
    PEOPLE = (int)EnemyModel.E_ENEMY_TYPE.PEOPLE,
    BOSSPEOPLE = (int)EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE,
    AIALWAYSAIM = (int)EnemyModel.E_ENEMY_TYPE.SNIPE,
}
