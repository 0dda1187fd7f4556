// Why the game server cannot be used: a failed connect (ConnectServer.StartConnect) or the type
// byte of SC_SERVER_NOT_WORKING.
public enum ServerNotWorkingType
{
	Connect,	// 접속 실패
	ConnectLogin,	// 로그인 중 접속 실패
}
