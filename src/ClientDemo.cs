using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// Test client that answers the server callbacks declared by ConnectServer. Most handlers only log.
/// The "Request" handlers run when the server reports a missing record, and each uploads a default
/// record for it.
/// </summary>
public class ClientDemo : ConnectServer {
	
	public InputField YourID;
	public Button Login;
	public GameObject LoginPanel;
	public GameObject LobbyPanel;

	/// <summary>
	/// Holds the account id used in every request. Start replaces it with the saved value, and
	/// StartServer replaces it with whatever is typed in the field.
	/// </summary>
	private string googleid = "g20000001";
	/// <summary>
	/// Mail received during the current login. OnGetUserInfo clears it before asking for the
	/// mailbox, and OnOpenMailItem removes entries as they are claimed.
	/// </summary>
	private List<S_MailBox> MailList = new List<S_MailBox>();

	// Use this for initialization
	void Start () 
	{
		// The id saved by the last StartServer takes precedence over the field's initial default.
		googleid = PlayerPrefs.GetString("YOURID");
		YourID.text = googleid;

		Debug.Log(System.Environment.TickCount);
	}

	/// <summary>
	/// Login entry point for the Login button. The typed id is saved first so the next launch shows
	/// it again, and the version request goes out ahead of the user-info request.
	/// </summary>
	public void StartServer()
	{
		PlayerPrefs.SetString("YOURID", YourID.text);
		googleid = YourID.text;
		PersistData.GetInstance().googleId = googleid;

		SendGetVersion();

		S_UserData myinfo = new S_UserData();
		myinfo.uid = SystemInfo.deviceUniqueIdentifier;
		myinfo.google = googleid;
		myinfo.heroName = "히어로이름"; 
	    myinfo.intro = 0; 
	    myinfo.curStageNo = 0; 
	    myinfo.timeAmpliLevel = 0; 
	    myinfo.goblinHunter = 0; 
	    myinfo.autoPosion = 0; 
	    myinfo.curMagicType = 0; 
	    myinfo.rebirthNum = 0; 
	    myinfo.magicKey = 0; 
	    myinfo.freeBox = 0; 
	    myinfo.ticket = 0; 
	    myinfo.gold = 0; 
	    myinfo.stone = 0; 
	   	myinfo.key = 0; 
	   	myinfo.posion = 0; 
	   	myinfo.soul = 0; 
	   	myinfo.killNum = 0; 
	   	// This literal is larger than int.MaxValue, so playTime has to be a 64-bit field for this
	   	// line to compile.
	   	myinfo.playTime = 12345678912;  
	   	myinfo.ether = 1000;  
	   	myinfo.blueStone = 0; 
	   	myinfo.orangeStone = 0; 
	   	myinfo.purpleStone = 0; 
	   	myinfo.awStone = 0; 
		myinfo.level = 0;
		myinfo.maxLevel = 0;
		myinfo.exp = 0;
		myinfo.country = "KR";
		myinfo.platform = "ANDROID";

		// The reply arrives either in OnGetUserInfo, or in OnServerError with code 1 when the
		// account does not exist yet.
		SendGetUserInfo(googleid);
		
	}

	/// <summary>
	/// Runs once the profile exists on the server and starts every other fetch for the session. The
	/// mailbox request here is what later produces code 14, which opens the lobby.
	/// </summary>
	public override void OnGetUserInfo(S_UserData result)
	{
		Debug.Log ("서버에 저장된 데이터를 받습니다.");

		Debug.Log (result.heroName + " playTime = " + result.playTime);

		this.heroName = result.heroName;

		// Passing -1 asks for every companion in one call. Completion is reported as code 3.
		SendGetFriend(googleid, -1); // 동료를 한명씩 요청하는 방법과, -1을 전송해서 모든 동료를 요청하는 2가지 방법이 있습니다.
		SendGetEquip(googleid, -1);	// 장비를 한개씩 요청하는 방법과, -1을 전송해서 모든 장비를 요청하는 2가지 방법이 있습니다.
		SendGetAvatar(googleid, "0");
		SendGetOption(googleid);
		SendGetBox(googleid, -1);
		// The list is emptied before the mailbox request so a second login does not add the same
		// mail twice.
		MailList.Clear();
		SendGetMailBox(googleid, "아바타");
		SendGetDungeon (googleid, "1005");
		SendGetEvent (googleid);
	}

	/// <summary>
	/// Central status handler. Codes mark both errors and "all records received" points. A code
	/// that is not listed, such as 5, 26 or anything above 27, is silently ignored.
	/// </summary>
	public override void OnServerError(int code)
	{
		if (code == 0) {
			Debug.Log ("서버 접속 성공.");
		} else if (code == 25) {
			// Code 25 is the only status that closes the connection from this side.
			Disconnect();
		} else if (code == 2) {
			Debug.Log ("버전이 다릅니다.");
		} else if (code == 1) {
			// New account. The default profile is uploaded; ConnectServer's MYINFO answer then requests
			// the profile again, which returns through OnGetUserInfo and continues the normal login chain.
			Debug.Log ("계정이 없습니다. 여기서 기존 데이터를 모두 서버로 보내줍니다.");
			S_UserData myinfo = new S_UserData();
			myinfo.uid = SystemInfo.deviceUniqueIdentifier;
			myinfo.google = googleid;
			myinfo.heroName = "히어로이름";
		    myinfo.intro = 0; 
		    myinfo.curStageNo = 0; 
		    myinfo.timeAmpliLevel = 0; 
		    myinfo.goblinHunter = 0; 
		    myinfo.autoPosion = 0; 
		    myinfo.curMagicType = 0; 
		    myinfo.rebirthNum = 0; 
		    myinfo.magicKey = 0; 
		    myinfo.freeBox = 0; 
		    myinfo.ticket = 0; 
		    myinfo.gold = 0; 
		    myinfo.stone = 0; 
		   	myinfo.key = 0; 
		   	myinfo.posion = 0; 
		   	myinfo.soul = 0; 
		   	myinfo.killNum = 0; 
		   	// A new account starts with zero play time and 1000 ether.
		   	myinfo.playTime = 0;  
		   	myinfo.ether = 1000;  
		   	myinfo.blueStone = 0; 
		   	myinfo.orangeStone = 0; 
		   	myinfo.purpleStone = 0; 
		   	myinfo.awStone = 0; 
			myinfo.level = 0;
			myinfo.maxLevel = 0;
			myinfo.exp = 0;
			myinfo.country = "KR";
			myinfo.platform = "ANDROID";
			
			SendMyInfo(myinfo);

		} else if (code == 3) {
			Debug.Log ("동료 정보를 모두 받았습니다.");
		} else if (code == 4) {
			Debug.Log ("장비 정보를 모두 받았습니다.");
		} else if (code == 6) {
			Debug.Log ("결제 정보 오류입니다.");
		} else if (code == 7) {
			Debug.Log ("다른 기기에서 접속된 계정입니다.");
		} else if (code == 8) {
			Debug.Log ("창고 인벤토리 정보를 모두 받았습니다.");
		} else if (code == 9) {
			Debug.Log ("장비 컬렉션 정보를 모두 받았습니다.");
		} else if (code == 22) {
			Debug.Log ("유물 정보를 모두 받았습니다.");
		} else if (code == 10) {
			Debug.Log ("블럭된 계정입니다.");
		} else if (code == 11) {
			Debug.Log ("이미 다른 유저가 사용 중인 이름입니다.");
		} else if (code == 12) {
			Debug.Log ("사용 가능한 이름입니다.");
		} else if (code == 13) {
			Debug.Log ("영웅 이름을 저장했습니다.");
		} else if (code == 14) {
			// The lobby is shown only after the whole mailbox has arrived, so MailList is complete
			// by the time the player can open mail.
			Debug.Log ("메일함을 모두 가져왔습니다.");
			LoginPanel.SetActive(false);
			LobbyPanel.SetActive(true);
			
		} else if (code == 15) {
			Debug.Log ("대사 컬렉션을 모두 받았습니다.");
		} else if (code == 16) {
			Debug.Log ("동료 컬렉션을 모두 받았습니다.");
		} else if (code == 17) {
			Debug.Log ("bufTime을 업데이트 했습니다.");
		} else if (code == 18) {
			Debug.Log ("heroSkillList를 업데이트 했습니다.");
		} else if (code == 19) {
			Debug.Log ("potionTime를 업데이트 했습니다.");
		} else if (code == 20) {
			Debug.Log ("relicList를 업데이트 했습니다.");

		} else if (code == 21) {
			Debug.Log ("경험치 이벤트 정보를 모두 받았습니다.");
			// Login duration is measured from ConnectServer.Instance.ConnTimer to the moment the
			// event data finishes. For example, a timer of 2.0 read at Time.time 5.5 logs 3.5
			// seconds.
			Debug.Log("로그인까지 걸린 시간 : " + (Time.time - ConnectServer.Instance.ConnTimer));

		} else if (code == 23) {
			Debug.Log ("아바타옵션 정보를 모두 받았습니다.");
		} else if (code == 24) {
			Debug.Log ("다른 디바이스가 이미 접속된 상태입니다. 잠시후에 다시 시도해주세요.");
		} else if (code == 27) {
			Debug.Log ("리셋 횟수 정보가 없습니다.");
		} 
	}

	public override void OnGetFriend(S_FriendData result)
	{ 
		Debug.Log (string.Format("{0}번 인덱스의 동료 정보를 받았습니다.", result.Index));
	}

	/// <summary>
	/// A negative index means the player has no companions. Any other value names a slot the server
	/// has no data for, and a default record is uploaded for that slot.
	/// </summary>
	public override void OnRequestFriend(int index)
	{ 
		if (index < 0) {
			
			Debug.Log ("동료를 1명도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}번 인덱스의 동료 정보가 없어 서버에 저장합니다.", index));

			S_FriendData data = new S_FriendData();

			data.google = googleid;                  // 구글계정 ( 이 정보는 보내지 마시고 ConnectServer.cs 파일의 myInfo.google 정보를 사용하세요. 
			// The cast to short holds only for indexes up to 32767. Anything larger wraps around.
			data.Index = (short)index;               // 동료 인덱스
			data.UnitId = "유닛아이디";			    // 동료 아이템 고유번호		
			data.Name = "이름";					    // 동료명
			data.HealthPoint = 0;                    // 생명력
			data.MaxHealthPoint = 0;                 // 최대 생명력
			data.AttackPoint = 0;                    // 공격력
			data.DefensePoint = 0;                   // 방어력
			// The only non-zero stat in the default companion is an attack speed of 3.5.
			data.AttackSpeed = 3.5f;                 // 공격속도
			data.MoveSpeed = 0;                      // 이동속도
			data.AttackDelay = 0;                    // 공격주기
			data.CriticalRate = 0;                   // 치명타확률
			data.CriticalPoint = 0;                  // 치명타배수
			data.AvoidRate = 0;                      // 회피율
			data.MaxLevel = 0;                       // 최대 레벨	
			data.Level = 0;						    // 레벨		
			data.Grade = 0;						    // 등급
			data.EquipedIdx = 0;                     // 착용 중인 장비 인벤 인덱스
			data.SlotIdx = 0;                        // 슬롯 인덱스
			data.IsLock = false;                     // 잠금 여부
			data.Rank = 0;                           // 랭킹

			SendReqFriend(data);
			
		}
	}

	public override void OnDeleteFriend(int index)
	{
		Debug.Log (string.Format("{0}번 동료 삭제 완료", index));
	}
	 
	 
	 
	 
	 
	public override void OnGetEquip(S_EquipData result)
	{ 
		Debug.Log (string.Format("{0}번 고유번호의 장비 정보를 받았습니다.", result.unum));
	}

	/// <summary>
	/// Same contract as OnRequestFriend, keyed by the unique item number. A negative unum means no
	/// gear at all.
	/// </summary>
	public override void OnRequestEquipUnum(long unum)
	{ 
		if (unum < 0) {
			
			Debug.Log ("장비를 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}번 인덱스의 장비 정보가 없어 서버에 저장합니다.", unum));

			S_EquipData data = new S_EquipData();

			data.google = googleid;             // 구글계정 ( 이 정보는 보내지 마시고 ConnectServer.cs 파일의 myInfo.google 정보를 사용하세요. 
			data.unum = unum;                   // 유니크 아이템 고유번호 
			data.EquipId = "장비아이디";           // 장비 아이템 고유번호		
			data.Name = "이름";                 // 장비명
			data.Grade = 0;                     // 등급
			data.Level = 0;                     // 레벨	
			data.DropLevel = 0;                 // 필요 드랍레벨
			data.AttackSpeed = 0;               // 공격속도(무기만)
			data.AttackDelay = 0;               // 공격주기
			data.AttackPoint = 0;               // 공격력
			data.DefensePoint = 0;              // 방어력
			data.HealthPoint = 0;               // 생명력
			data.Type = 0;                      // 0: 무기, 1:방어구, 2: 악세서리
			data.PairType = 0;                  // 0: 없음 , 1: 반지, 2: 이어링
			data.EquipSetId = "세트아이디";		// 세트ID
			data.EquipedIdx = 0;                // 착용 인덱스
			// Equipment records carry five option slots, indexes 0 to 4. Avatar and avatar-option
			// records carry four.
			data.OptionIdx[0] = 0;              // 옵션 인덱스
			data.OptionIdx[1] = 0;              // 옵션 인덱스
			data.OptionIdx[2] = 0;              // 옵션 인덱스
			data.OptionIdx[3] = 0;              // 옵션 인덱스
			data.OptionIdx[4] = 0;              // 옵션 인덱스
			data.OptionValue[0] = 0;            // 옵션 값
			data.OptionValue[1] = 0;            // 옵션 값
			data.OptionValue[2] = 0;            // 옵션 값
			data.OptionValue[3] = 0;            // 옵션 값
			data.OptionValue[4] = 0;            // 옵션 값
			data.InitValue = 0;                 // 0: 가변, 1: 고정
			data.IsLock = true;					// 잠금 여부
			data.fallPoint = 0;					// 강하 강화 수치
			data.enhancePoint = 0;				// 상승 강화 수치
			
			SendReqEquip(data);
			
		}
	}

	public override void OnDeleteEquipUnum(long unum)
	{ 
		Debug.Log (string.Format("{0}번 장비 삭제 완료", unum));
	}

	/// <summary>
	/// Index-keyed variant of OnRequestEquipUnum. A negative index means no gear at all.
	/// </summary>
	public override void OnRequestEquip(int index)
	{
		if (index < 0) {
			
			Debug.Log ("장비를 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}번 인덱스의 장비 정보가 없어 서버에 저장합니다.", index));

			S_EquipData data = new S_EquipData();

			data.google = googleid;				// 구글ID, 이 정보는 이제 보내지 않으셔도 됩니다. 
			data.index = (short)index;			// 인벤토리 인덱스 
			data.EquipId = "장비아이디";			// 장비 ID
			data.Name = "이름";					// 장비명
			data.Grade = 0;						// 등급
			data.Level = 0;						// 레벨	
			data.DropLevel = 0;					// 필요 드랍레벨
			data.AttackSpeed = 0;				// 공격속도(무기만)
			data.AttackDelay = 0;				// 공격주기
			data.AttackPoint = 0;				// 공격력
			data.DefensePoint = 0;				// 방어력
			data.HealthPoint = 0;				// 생명력
			data.Type = 0;						// 0: 무기, 1:방어구, 2: 악세서리
			data.PairType = 0;					// 0: 없음 , 1: 반지, 2: 이어링
			data.EquipSetId = "세트아이디";		// 세트ID
			data.EquipedIdx = 0;				// 착용 인덱스
			data.OptionIdx[0] = 0;				// 옵션 인덱스
			data.OptionIdx[1] = 0;				// 옵션 인덱스
			data.OptionIdx[2] = 0;				// 옵션 인덱스
			data.OptionIdx[3] = 0;				// 옵션 인덱스
			data.OptionIdx[4] = 0;				// 옵션 인덱스
			data.OptionValue[0] = 0;			// 옵션 값
			data.OptionValue[1] = 0;			// 옵션 값
			data.OptionValue[2] = 0;			// 옵션 값
			data.OptionValue[3] = 0;			// 옵션 값
			data.OptionValue[4] = 0;			// 옵션 값
			data.InitValue = 0;					// 0: 가변, 1: 고정
			data.IsLock = true;					// 잠금 여부
			data.fallPoint = 0;					// 강하 강화 수치
			data.enhancePoint = 0;				// 상승 강화 수치
			data.jewel = data.OptionTrans = string.Empty;
			
			SendReqEquip(data);
		}
	}

	public override void OnDeleteEquip(int index)
	{ 
		Debug.Log (string.Format("{0}번 장비 삭제 완료", index));
	}

	public override void OnGetAvatar(S_AvatarData result)
	{ 
		Debug.Log (string.Format("{0}의 장비 정보를 받았습니다.", result.AvatarId));
	}

	/// <summary>
	/// For avatars, an empty id means none are owned. A null id would throw here, because Length is
	/// read before any other check.
	/// </summary>
	public override void OnRequestAvatar(string AvatarId)
	{ 
		if (AvatarId.Length <= 0) {
			
			Debug.Log ("아바타를 1명도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}의 아바타 정보가 없어 서버에 저장합니다.", AvatarId));

			S_AvatarData data = new S_AvatarData();

			data.google = googleid;				// 구글ID, 이 정보는 이제 보내지 않으셔도 됩니다. 
			data.AvatarId = AvatarId;			// 아바타 ID
			data.Name = "이름";					// 아바타명
			data.Grade = 0;						// 등급
			data.PieceNum = 0;					// 피스 개수
			data.Type = 0;						// 0: 무기, 1:방어구, 2: 악세서리
			data.PairType = 0;					// 0: 없음 , 1: 반지, 2: 이어링
			data.EquipedIdx = 0;				// 착용 인덱스
			data.OptionIdx[0] = 0;				// 옵션 인덱스
			data.OptionIdx[1] = 0;				// 옵션 인덱스
			data.OptionIdx[2] = 0;				// 옵션 인덱스
			data.OptionIdx[3] = 0;				// 옵션 인덱스
			data.OptionValue[0] = 0;			// 옵션 값
			data.OptionValue[1] = 0;			// 옵션 값
			data.OptionValue[2] = 0;			// 옵션 값
			data.OptionValue[3] = 0;			// 옵션 값

			SendReqAvatar(data);
		}
	}
	 
	 
	 
	 
	 
	public override void OnGetBox(S_BoxData result) 
	{ 
		Debug.Log (string.Format("{0}번 인덱스의 창고 인벤아이템 정보를 받았습니다.", result.rewardID));
	}

	/// <summary>
	/// A negative index means storage is empty. Otherwise a default storage record is uploaded.
	/// </summary>
	public override void OnRequestBox(int index)
	{ 
		if (index < 0) {
			
			Debug.Log ("창고 인벤아이템을 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}번 인덱스의 창고 인벤아이템 정보가 없어 서버에 저장합니다.", index));

			S_BoxData data = new S_BoxData();

			data.google = googleid;           // 구글계정 ( 이 정보는 보내지 마시고 ConnectServer.cs 파일의 myInfo.google 정보를 사용하세요. 
			data.index = (short)index;                     // 인벤 인덱스
			data.rewardID = string.Empty;        // 아이템 고유번호	
			data.EquipIndex = string.Empty;      // 장비고유번호
			data.EquipOptionIndex = string.Empty; // 장비 옵션 고유번호
			data.isEquiReforged = 0;             // 재련부여 여부
			data.FriendIndex = string.Empty;     // 동료 고유번호
			data.moneyType = string.Empty;       // 재화 고유번호
			data.moneyCount = 0;                // 재화 개수
			
			SendReqBox(data);
			
		}
	}

	public override void OnDeleteBox(int index)
	{ 
		Debug.Log (string.Format("{0}번 창고 인벤아이템 삭제 완료", index));
	}

	public override void OnGetVersion(int version)
	{
		// The server's version is compared against the client's ConnectServer.ServerVersion. A
		// mismatch is only logged and does not stop the login chain.
		if (ConnectServer.ServerVersion != version) {
			Debug.Log (string.Format("버전 코드 ({0}) 버전이 다릅니다. 마켓으로 이동해주세요.", version));
		} else {
			Debug.Log (string.Format("현재 서버 버전은 {0} 입니다", version));
		}
	}

	public override void OnPurchase(string productid, string orderid)
	{ 	
		Debug.Log (productid + " 아이템 구매를 성공했습니다.");
	}

	public override void OnUpdateMoney(int type, int value)
	{ 
		// The int is cast without a range check. A value that matches no MoneyType member falls
		// through every case and does nothing.
		switch ((MoneyType)type) {
			case MoneyType.M_AMPLILEVEL:
				break;
			case MoneyType.M_AUTOPOSION:
				break;
			case MoneyType.M_AWSTONE:
				break;
			case MoneyType.M_BLUESTONE:
				break;
			case MoneyType.M_ETHER:
				break;
			case MoneyType.M_FREEBOX:
				break;
			case MoneyType.M_GOBLIN:
				break;
			case MoneyType.M_GOLD:
				break;
			case MoneyType.M_MAGICKEY:
				break;
			case MoneyType.M_KEY:
				break;
			case MoneyType.M_ORANGESTONE:
				break;
			case MoneyType.M_POSION:
				break;
			case MoneyType.M_PURPLESTONE:
				break;
			case MoneyType.M_SOUL:
				break;
			case MoneyType.M_STONE:
				break;
			case MoneyType.M_TICKET:
				break;
			case MoneyType.M_CURSTAGENO:
				break;
			case MoneyType.M_OPENEQINVNUM:
				break;
			case MoneyType.M_OPENFRINVNUM:
				break;
			case MoneyType.M_OPENBOXINVNUM:
				break;
			case MoneyType.M_CURFRSLOTIDX:
				break;
			case MoneyType.M_REBIRTHNUM:
				break;
			case MoneyType.M_BOSSKINGCLEAR:
				break;
			case MoneyType.M_AMPLITIME:
				break;
		}
	}

	public override void OnGetOption(S_Option result)
	{ 
		Debug.Log ("옵션 정보들을 받았습니다.");
	}

	public override void OnRequestOption()
	{ 
		Debug.Log ("옵션 정보들을 저장합니다.");

		S_Option option = new S_Option ();

		option.google = googleid;				// 구글 ID, 이 값은 자동으로 채워지는 값이라 반드시 입력하지 않아도 됩니다.
	    option.curEquipSlotIdx = 0;			// 현재 장비 슬롯 인덱스
	    option.openEquipInvenNum = 0;		// 현재 오픈 중인 장비 인벤 슬롯 개수
	    option.openBoxInvenNum = 0;			// 현재 오픈 중인 상자 인벤 슬롯 개수
	    option.isEffectMode = false;		    // 이펙트 표시 여부 
	    option.isBurnInMode = false;		    // 번인 방지 여부 
	    option.openAnotherWorldNo = 0;		// 어둠의 문스테이지 오픈 정보
	    option.isBossKingClear = false;		// 보스킹 클리어 여부
	    // The team-slot string holds one character per slot, ten in all.
	    option.openPartySlot =  "0000000000";	// 팀 슬롯 오픈 정보
	    // Buff timers are sent as nine slash-separated values, each 1.0 by default.
	    option.buffTime =  "1.0/1.0/1.0/1.0/1.0/1.0/1.0/1.0/1.0"; // 버프 아이템 정보
		option.ampliTime = 1.0f;  			// 시간 증폭 정보
	    option.openFriendInvenNum = 0;      // 현재 오픈 중인 슬롯 개수
		option.curFriendSlotIdx = 0;		// 현재 동료 슬롯 인덱스
		option.heroSkillList = string.Empty;	// 영웅 스킬 리스트
		option.dieCount = 0;				// 죽은 횟수
		option.potionTime = string.Empty;			// 포션 시간
		option.relicList = string.Empty;// 유물 리스트
													
		SendRequestOption (option);
	}

	public override void OnGetCollectEquip(S_ColEquipData result)
	{ 
		Debug.Log (string.Format("{0}키의 장비컬렉션 정보를 받았습니다.", result.indexKey));
	}

	/// <summary>
	/// The key "all" means no equipment collection exists. For any other key, the uploaded record
	/// uses the fixed key "test", whatever was requested.
	/// </summary>
	public override void OnRequestCollectEquip(string key)
	{ 
		if (key.Equals("all")) {
			
			Debug.Log ("장비컬렉션을 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}키의 장비컬렉션 정보가 없어 서버에 저장합니다.", key));

			S_ColEquipData data = new S_ColEquipData();

			data.google = googleid;       // 구글ID, 이 정보는 이제 보내지 않으셔도 됩니다. 
			data.indexKey = "test";       // 키
			data.collected = "0000";      // 수집한 등급 
			data.reward = 0;              // 보상 지급 여부

			SendReqCollectEquip(data);
			
		}
	}

	public override void OnDeleteCollectEquip(string key)
	{ 
		Debug.Log (string.Format("{0}키의 장비컬렉션 삭제 완료", key));
	}

	public override void OnGetMailItem(S_MailBox result)
	{  
		// Mail is collected here and taken out again in OnOpenMailItem.
		MailList.Add (result);
	}

	/// <summary>
	/// Only the first mail with a matching number is logged and removed. The loop stops right after
	/// RemoveAt, so the shifted indexes are never walked. A number that is not in the list changes
	/// nothing.
	/// </summary>
	public override void OnOpenMailItem(string number)
	{
		for (int i=0; i<MailList.Count; i++) {
			if (MailList[i].number.Equals(number)) {
				Debug.Log(string.Format("메일함에서 {0} 아이템 {1}개를 받았습니다.", MailList[i].itemType, MailList[i].amount));
				MailList.RemoveAt(i);
				break;
			}
		}
	}

	public override void OnGetSpeech(string key)
	{ 
		Debug.Log (string.Format("대사 컬렉션 받아옴 : {0}", key));
	}

	public override void OnGetParty(string key)
	{ 
		Debug.Log (string.Format("동료 컬렉션 받아옴 : {0}", key));
	}
	 

	public override void OnAddEquipUnum(S_EquipData data, string costType, int cost)
	{
		Debug.Log (string.Format("{0}번 장비 신규 저장", data.unum));
	}
	
	public override void OnUpdateEquipUnum(S_EquipData data, string costType, int cost)
	{
		Debug.Log (string.Format("{0}번 장비 업데이트", data.unum));
	}



	public override void OnAddEquip(int index)
	{
		Debug.Log (string.Format("{0}번 장비 신규 저장", index));
	}
	
	public override void OnUpdateEquip(int index)
	{
		Debug.Log (string.Format("{0}번 장비 업데이트", index));
	}
	 


	public override void OnAddFriend(int index)
	{
		Debug.Log (string.Format("{0}번 동료 신규 저장", index));
	}

	public override void OnUpdateFriend(int index)
	{
		Debug.Log (string.Format("{0}번 동료 업데이트", index));
	}

	/// <summary>
	/// When the server is down or under maintenance, control passes to StartNoticeServer.
	/// </summary>
	public override void OnServerNotWorking(int type)
	{
		Debug.Log ("서버 점검 중이거나 접속할 수 없는 상태입니다. type = " + type);
		StartNoticeServer();
	}

	public override void OnDungeonEvent(S_Dungeon result)
	{
		Debug.Log (string.Format("{0} 던전 이벤트 남은 시간 : {1}초, 남은 입장 횟수 : {2}회, 최대 횟수 : {3}회, 리셋 횟수 : {4}회, 상태 : {5}", 
		                          result.dungeonName, result.remainSec, result.enterCount, result.maxCount, result.resetCount, result.isEnter.ToString()));
	}

	public override void OnResetDungeonCount(S_Dungeon result)
	{
		Debug.Log (string.Format("{0} 던전 : 리셋 횟수 : {1}회", 
		                          result.dungeonName, result.resetCount));
	}

	public override void OnGameEvent(S_Event result)
	{
		Debug.Log (string.Format("이벤트 진행중 : Type = {0}, Title = {1}, RemainSec = {2}", 
		                          result.eventType, result.title, result.remainSeconds));
	}	

	public override void OnGetRelic(S_Relic result)
	{ 
		Debug.Log ("유물 정보 : " + result.relicId + " : " + result.relicLv + " : " + result.relicVal);
	}

	/// <summary>
	/// As with equipment collections, "all" means no relics are owned. Any other id uploads a
	/// record under the fixed id "test".
	/// </summary>
	public override void OnRequestRelic(string relicId)
	{ 
		if (relicId.Equals("all")) {
			
			Debug.Log ("유물 정보를 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0} 아이디의 유물 정보가 없어 서버에 저장합니다.", relicId));

			S_Relic data = new S_Relic();

			data.google = googleid;       // 구글ID, 이 정보는 이제 보내지 않으셔도 됩니다. 
			data.relicId = "test";       // 유물ID
			data.relicLv = 0;              // 레벨
			data.relicVal = "test";

			SendRequestRelic(data);
			
		}
	}
	
	public override void OnAddAvatar(string AvatarId)
	{
		Debug.Log (string.Format("{0} 아바타 신규 저장", AvatarId));
	}
	
	public override void OnUpdateAvatar(string AvatarId)
	{
		Debug.Log (string.Format("{0} 아바타 업데이트", AvatarId));
	}

	public override void OnQueryDirect(string screenName, string query)
	{
	}

	public override void OnAddRelic(string relidId)
	{
		Debug.Log (string.Format("{0}번 유물 신규 저장", relidId));
	}
	
	public override void OnUpdateRelic(string relidId)
	{
		Debug.Log (string.Format("{0}번 유물 업데이트", relidId));
	}

	/// <summary>
	/// Result 0 means the coupon is unknown, 1 means it was used now, and 2 means it was already
	/// used. Any other value produces no log.
	/// </summary>
	public override void OnCouponResult(string couponCode, string reward, byte result)
	{
		if (result == 0) {
			Debug.Log("존재하지 않는 쿠폰 번호입니다.");

		} else if (result == 1) {

			Debug.Log("정상적으로 사용됐습니다.");

		} else if (result == 2) {
			
			Debug.Log("이미 사용된 쿠폰입니다.");
			
		}
	}
	
	public override void OnLiveCallback()
	{ 
	}

	public override void OnReservedShutDown(int timer)
	{
		Debug.Log (string.Format("{0}초 후에 서버가 종료됩니다.", timer));
	}

	public override void OnGetAvopt(S_AvoptData result) 
	{ 
		Debug.Log (string.Format("{0}번 인덱스의 아바타옵션 정보를 받았습니다.", result.Index));
	}


	/// <summary>
	/// A negative index means no avatar options exist. Otherwise a default record with four option
	/// slots is uploaded.
	/// </summary>
	public override void OnRequestAvopt(int index)
	{ 
		if (index < 0) {
			
			Debug.Log ("아바타옵션을 1개도 보유하고 있지 않습니다.");

		} else {

			Debug.Log (string.Format("{0}번 인덱스의 아바타옵션 정보가 없어 서버에 저장합니다.", index));

			S_AvoptData data = new S_AvoptData();
			
			data.google = googleid;           // 구글계정 ( 이 정보는 보내지 마시고 ConnectServer.cs 파일의 myInfo.google 정보를 사용하세요. 
			// As with companions, the short cast only holds for indexes up to 32767.
			data.Index = (short)index;                   // 인벤 인덱스
			data.Type = 0;                      // 0: 무기, 1:방어구, 2: 악세서리
			data.OptionIdx[0] = 0;              // 옵션 인덱스
			data.OptionIdx[1] = 0;              // 옵션 인덱스
			data.OptionIdx[2] = 0;              // 옵션 인덱스
			data.OptionIdx[3] = 0;              // 옵션 인덱스
			data.OptionValue[0] = 0;            // 옵션 값
			data.OptionValue[1] = 0;            // 옵션 값
			data.OptionValue[2] = 0;            // 옵션 값
			data.OptionValue[3] = 0;            // 옵션 값
			
			SendReqAvopt(data);
			
		}
	}

	public override void OnDeleteAvopt(int index)
	{ 
		Debug.Log (string.Format("{0}번 아바타옵션 삭제 완료", index));
	}


	public override void OnAddAvopt(int index)
	{
		Debug.Log (string.Format("{0}번 아바타옵션 신규 저장", index));
	}
	
	public override void OnUpdateAvopt(int index)
	{
		Debug.Log (string.Format("{0}번 아바타옵션 업데이트", index));
	}

	public override void OnGetRefundVip(int refundVip)
	{
		Debug.Log (string.Format("refundVip {0}", refundVip));
	}

	public override void OnGetJewelInfo(string list)
	{
		Debug.Log (list);
	}

}
