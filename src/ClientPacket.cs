/// <summary>
/// Request numbers are implicit and start at C_LOGIN = 0. Inserting, removing or reordering a
/// member renumbers every request type after it. New types go just before C_MAX.
/// </summary>
internal enum ClientPacket
{
  C_LOGIN, CS_USERDATA = C_LOGIN,
  C_MYINFO, CS_MYINFO = C_MYINFO,         // 내정보
  C_GETFRIEND, CS_FRENDREQ = C_GETFRIEND,    // 친구 리스트
  C_REQFRIEND, CS_FRIENDDATA = C_REQFRIEND,    //친구 장착
  C_DELFRIEND, CS_FRIENDDEL = C_DELFRIEND,    //친구 해제
  C_GETEQUIP, CS_EQUIPREQ = C_GETEQUIP,     // 장비 리스트
  C_REQEQUIP, CS_EQUIPDATA = C_REQEQUIP,     // 장비 장착   
  C_DELEQUIP, CS_EQUIPDEL = C_DELEQUIP,     // 장비 해제
  C_GETAVATAR, CS_AVATARREQ = C_GETAVATAR,    // 의상 리스트
  C_REQAVATAR, CS_AVATARDATA = C_REQAVATAR,    //의상 장착
  C_GETVER, CS_VERSION = C_GETVER,       //버전 체크
  C_PURCHASE, CS_PURCHASE = C_PURCHASE,     //결재
  C_UPDATE, CS_UPDATEREQ = C_UPDATE,       //업데이트
  C_GETOPTION, CS_OPTION = C_GETOPTION,    // 강화 리스트
  C_REQOPTION, CS_REQOPTIONACK = C_REQOPTION,    //강화 장착
  C_GETBOX, CS_REQBOX = C_GETBOX,       // 상자 리스트
  C_REQBOX, CS_BOXDATA = C_REQBOX,       // 상자 장착
  C_DELBOX, CS_BOXDEL = C_DELBOX,       // 상자 제거
  C_GETCOLEQUIP, CS_COLEQUIPREQ = C_GETCOLEQUIP,   // 장비도감 리스트
  C_REQCOLEQUIP, CS_COLEQUIPDATA = C_REQCOLEQUIP,   // 장비도감 장착
  C_DELCOLEQUIP, CS_COLEQUIPDEL = C_DELCOLEQUIP,    // 장비도감 제거
  C_BUYLOG, CS_BUYLOG = C_BUYLOG, 	//로그
  C_CHKNICK, CS_NICKCHECK = C_CHKNICK,    //닉네임 중복체크
  C_SAVENICK, CS_NICKSAVE = C_SAVENICK,   //닉네임 저장
  C_GETMAILBOX, CS_REQMAILITEM = C_GETMAILBOX, //쪽지 확인하기
  C_OPENMAILBOX, CS_OPENMAIL = C_OPENMAILBOX,    //쪽지 확인 카드번호 저장
  C_GETSPEECH, CS_REQSPEECH = C_GETSPEECH,  //말풍선 대사 가져오기
  C_GETPARTY, CS_REQPARTY = C_GETPARTY,   //파티 정보 가져오기
  C_ADDSPEECH, CS_ADDSPEECH = C_ADDSPEECH, //말풍선 정보 추가해서 9개넘으면오래된거 하나삭제
  C_ADDPARTY, CS_ADDPARTY = C_ADDPARTY,    //파티 정보 넣기
  C_BUFTIME, CS_UPDATE_BUFTIME = C_BUFTIME,    //버프시간 서버 저장
  C_HEROSKILL, CS_UPDATE_HERO_SKILL = C_HEROSKILL,  //기술번호,갯수 서버저장 30개까지
  C_KILLNUM, CS_KILLNUM = C_KILLNUM,    //누적 몬스터 처치갯수 서버저장
  C_POTIONTIME, CS_UPDATE_POTION_TIME = C_POTIONTIME, //포션버프 시간 저장
  C_RELICLIST, CS_UPDATE_RELIC_LIST = C_RELICLIST,  //유물리스트
  C_DUNGEON, CS_DUNGEON = C_DUNGEON,    //1시간 던전 합계 입장티켓갯수
  C_EVENTLIST, CS_EVENT = C_EVENTLIST,  //스미스 이벤트 존재유무
  C_QUERY, CS_QUERYDIRECT = C_QUERY,      //복구 코드
  C_REQRELIC, CS_RELICDATA = C_REQRELIC,   //유물 장착
  C_GETRELIC, CS_RELICREQ = C_GETRELIC,   //유물 보상받기
  C_USECOUPON, CS_INPUT_COUPON = C_USECOUPON,  //쿠폰 사용
  C_COMMAND, CS_COMMAND = C_COMMAND,    //강화 폼정보 저장
  C_LIVE, CS_LIVE = C_LIVE,       //부활부스터 보상 보기
  C_PAUSE, CS_PAUSE = C_PAUSE,      //자동화 값 저장하기
  C_GETAVOPT, CS_AVOPTREQ = C_GETAVOPT,     // 강화 리스트
  C_REQAVOPT, CS_AVOPTDATA = C_REQAVOPT,     //강화 장착
  C_DELAVOPT, CS_AVOPTDEL = C_DELAVOPT,    // 강화해제
  C_REFUNDVIP, CS_REFUNDVIP = C_REFUNDVIP,    //결제 환급
  C_RESETDUNGEON, CS_COUNTUSE = C_RESETDUNGEON,   //던전 어려움 리셋
  C_JEWEL, CS_JEWELDATA = C_JEWEL,          //보석

  /// <summary>
  /// C_MAX equals the number of C_ members before it, currently 50, so it moves up by one for each
  /// request type added.
  /// </summary>
  C_MAX,
}
