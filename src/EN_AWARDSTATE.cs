/// <summary>
/// 奖励状态 of ST_POWERSTAGE and ST_RANKAWARD; a new save starts at 0. SaveManager also writes 3,
/// for a rank without a reward, which none of these shows.
/// </summary>
public enum EN_AWARDSTATE
{
    e_UnComplete = 0,
    e_Complete = 1,
    e_GetAward = 2,
}
