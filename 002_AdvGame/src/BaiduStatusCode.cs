/*
 * Integer result codes found in the code field of Baidu callbacks; init and login succeed on 0
 * while pay succeeds on 1, so each check must use its matching constant.
 */
using UnityEngine;

public class BaiduStatusCode {
	public const int RESULT_OK = 0;
	public const int RESULT_NET_ERROR = -1;
	public const int RESULT_PARSE_ERROR = -2;

	//init result code 
	public const int INIT_SUCCESS = 0; 
	public const int INIT_FAIL = -10;
	//login result code
	public const int LOGIN_SUCCESS = 0; 
	public const int LOGIN_CANCEL = -20;
	public const int LOGIN_FAIL = -21;
	public const int SESSION_INVALID = 0;
	//pay result code
	public const int PAY_SUCCESS = 1; 
	public const int PAY_FAIL = -1;
	public const int PAY_SUBMIT_ORDER = -32;
}
