/// <summary>
/// Codes are specific to this SDK; Baidu uses different values for the same outcomes.
/// </summary>
class AnySdkStatusCode
{
	//init result code 
	public const int INIT_SUCCESS = 1; 
	public const int INIT_FAIL = -1;
	//login result code
	public const int LOGIN_SUCCESS = 1; 
	public const int LOGIN_FAIL = -1;
	//pay result code
	public const int PAY_SUCCESS = 1; 
	public const int PAY_FAIL = -1;
}
