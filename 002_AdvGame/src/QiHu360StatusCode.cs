/// <summary>
/// Success is 1 and failure is -1 alike for init, login and pay.
/// </summary>
class QiHu360StatusCode
{
    public const int INIT_SUCCESS = 1;
    public const int INIT_FAIL = -1;
    public const int LOGIN_SUCCESS = 1;
    public const int LOGIN_FAIL = -1;
    public const int PAY_SUCCESS = 1;
    public const int PAY_FAIL = -1;
}
