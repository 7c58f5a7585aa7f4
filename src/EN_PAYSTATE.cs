/// <summary>
/// 支付结果, sent with SDKPAYHANDLE.
/// </summary>
public enum EN_PAYSTATE
{
    e_success,
    e_failed,
}
