/// <summary>
/// Zero means success. Codes 8 to 10 have no member here, so the numbering has gaps.
/// </summary>
internal enum ResultCode
{
	ErrorCodeOkay = 0,
	ErrorCodeName = 1,
	ErrorCodeVersion = 2,
	ErrorCodeRoom = 3,
	ErrorCodeDb = 4,
	ErrorCodePass = 5,
	ErrorCodeParam = 6,
	ErrorCodeSession = 7,
	ErrorCodeNotExist = 11,
	ErrorCodeOffline = 12,
	ErrorCodeIsFull = 13,
	ErrorCodeUnPlay = 14,
	ErrorCodeFollow = 15,
	ErrorCodeSelf = 16,
	ErrorCodeVerify = 17,
	ErrorCodeTooQuick = 18,
}
