/// <summary>
/// Server-to-client packet ids (the cmd byte of a frame), in the order ConnectServer.TCPPacket
/// reads them, from 0. The server stand-in compiles this same file, so both sides agree.
/// </summary>
public enum ServerPacket : byte
{
	SC_PING,		// (none)
	SC_COMMAND,		// str "TOKEN[:a[:b]]"
	SC_USERDATA,		// str session key, then the S_UserData fields
	SC_FRENDACK,		// one friend row (S_FriendData)
	SC_REQFRIENDACK,	// i32 index (-1: no friends)
	SC_DELFRIENDACK,	// i32 index
	SC_QUERYDIRECTACK,	// str screenName, str query
	SC_RELICACK,		// str relicId, i32 relicLv, str relicVal
	SC_REQRELICACK,		// str relicId
	SC_EQUIPACK,		// one equipment row (S_EquipData)
	SC_REQEQUIPACK,		// i32 index (-1: no equipment)
	SC_COLEQUIPACK,		// str indexKey, str collected, i32 reward
	SC_REQCOLEQUIPACK,	// str indexKey ("all": none)
	SC_DELCOLEQUIPACK,	// str indexKey
	SC_BOXDATAACK,		// one box row (S_BoxData)
	SC_REQBOXACK,		// i32 index (-1: no boxes)
	SC_DELBOXACK,		// i32 index
	SC_REQAVATARACK,	// str AvatarId
	SC_AVATARACK,		// one avatar row (S_AvatarData)
	SC_VERSIONACK,		// i32 version, str notice url, str notice link
	SC_PURCHASEACK,		// str productid, str orderid
	SC_UPDATEACK,		// u8 MoneyType, i32 value
	SC_REFUNDVIPACK,	// i32
	SC_JEWELACK,		// str list
	SC_OPTIONACK,		// the S_Option fields
	SC_MAILITEM,		// one mail (S_MailBox)
	SC_OPENMAIL,		// str number
	SC_REQOPTIONACK,	// (none): no option saved
	SC_ERRORACK,		// u8 result code
	SC_SPEECHACK,		// str key
	SC_PARTYACK,		// str key
	SC_NEWRELICACK,		// u8 bnew, str relicId
	SC_NEWAVATARACK,	// u8 bnew, str AvatarId
	SC_NEWEQUIPACK,		// u8 bnew, i32 index
	SC_NEWFRIENDACK,	// u8 bnew, i32 index
	SC_DUNGEON_COUNT_ACK,	// str name, i32 resetCount, i32 maxReset, i32 enterCount
	SC_DUNGEONACK,		// str name, i32 remainSec, i32 maxCount, i32 enterCount, i32 maxReset, i32 resetCount, u8 isEnter
	SC_EVENTACK,		// i32 eventType, str title, i32 remainSeconds
	SC_INPUT_COUPON_RESULT,	// str title, str reward, u8 result
	SC_SERVER_NOT_WORKING,	// u8 ServerNotWorkingType
	SC_LIVE_ACK,		// i32 seconds
	SC_RESERVED_SHUT_DOWN,	// i32 seconds
	SC_AVOPTACK,		// one avatar option row (S_AvoptData)
	SC_REQAVOPTACK,		// i32 index
	SC_DELAVOPTACK,		// i32 index
	SC_NEWAVOPTACK,		// u8 bnew, i32 index
}
