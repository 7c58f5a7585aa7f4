/// <summary>
/// 关卡奖励类型: SucessBoardManager reads 1 with the VIP gold bonus and 2 with the VIP exp bonus.
/// </summary>
public enum MissonAwardType
{
    MissonAwardCoin = 1,
    MissonAwardExp = 2,
}
