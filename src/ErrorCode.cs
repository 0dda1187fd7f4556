/// <summary>
/// Result codes of SC_ERRORACK that are cast to this enum; the values are the server's numbers.
/// </summary>
public enum ErrorCode
{
	E_NOTNICK = 11,		// 이미 사용 중인 이름
	E_NICKOK = 12,		// 사용 가능한 이름
	E_DONESAVE = 13,	// 이름 저장 완료
}
