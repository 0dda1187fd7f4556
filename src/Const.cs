/// <summary>
/// Several of these values name stored data, so changing a save key leaves data written under the
/// old key unread. maxInt sits about 147 million below int.MaxValue (2,147,483,647), which leaves
/// room to add before a value wraps negative.
/// </summary>
public static class Const {
    /// <summary>
    /// Key for the main save. The keys from here down are distinct strings, so each kind of data is
    /// stored under its own key.
    /// </summary>
    public const string GAME_SAVE = "og8ElRn2zDc=";
    public const string FRIEND_ITEM_SAVE = "aGJJha4n46idmfJcVHvfxQ==";
    public const string PUB_SLOT_SAVE = "WULaLxA2gr+iwQ7Bt5Q9PQ==";
    public const string EQUIP_ITEM_SAVE = "SFVOCoTOfvA7+oaxLUZumg==";
    public const string AVATAR_ITEM_SAVE = "0cMuWejcZO9QxjAZwtL1Ug==";
    public const string BOX_ITEM_SAVE = "p6orbIt5IOxG7Nf8bE3cxQ==";
    public const string COLLECT_ITEM_SAVE = "MdQHQA22zKP1RBEsv1YuUg==";
    public const string SPEECH_CLEAR_SAVE = "MtCElXD/9jLS0mpGVv5/jA==";
    public const string COLLECT_FRIEND_SAVE = "MdQHQA22zKMsp4oDTCeSjw==";
    public const string COLLECT_AVATAR_SAVE = "MdQHQA22zKMWcc3oguHExw==";
    /// <summary>
    /// Short keys for the random option pools, one for each avatar part: weapon, sub, helm and
    /// armor.
    /// </summary>
    public const string RANDOM_OPTION_WEAPON_AVATAR_POOL_SAVE = "rowap";
    public const string RANDOM_OPTION_SUB_AVATAR_POOL_SAVE = "rosap";
    public const string RANDOM_OPTION_HELM_AVATAR_POOL_SAVE = "rohap";
    public const string RANDOM_OPTION_ARMOR_AVATAR_POOL_SAVE = "roaap";

    /// <summary>
    /// friendSlot고정 갯수
    /// </summary>
    public const int friendSlotNum = 4;
    /// <summary>
    /// 친구 인벤 기본=100
    /// </summary>
    public const int openFriendInvenNum = 100;
    /// <summary>
    /// 장비 인벤 기본=100
    /// </summary>
    public const int openEquipInvenNum = 100; //100
    /// <summary>
    /// 뽑기 장비 작업을 하면서[보이는] 장비 베이스 갯수임
    /// 여기서 부터 늘어남
    /// </summary>
    public const int showInvenSlot = 100;
    /// <summary>
    /// 장비 인벤 갯수제한
    /// </summary>
    public const int maxInvenSlotNum = 300;
    /// <summary>
    /// 상자인벤 기본=6
    /// </summary>
    public const int openBoxInvenNum = 6; //6

    /// <summary>
    /// 상자 인벤 갯수제한
    /// </summary>
    public const int maxBoxInvenSlot = 180;
    /// <summary>
    /// 장비 장착슬롯 갯수(QUICK)
    /// </summary>
    public const int equipSlotSetNum = 3;

    /// <summary>
    /// 볼 수 있는 티켓 
    /// </summary>
    public const int maxTicket = 20;
    /// <summary>
    /// 분해 덱 갯수제한
    /// </summary>
    public const int maxDisassembleDeckNum = 100;
    /// <summary>
    /// 제한 최대가
    /// </summary>
    public const int maxInt = 2000000000;
    /// <summary>
    /// 랜덤 풀 갯수
    /// </summary>
    public const int maxRandomPool = 30;
    /// <summary>
    /// 랜덤 작은풀 갯수
    /// </summary>
    public const int maxRandomSmallPool = 10;
    /// <summary>
    /// 악마상자 갯수
    /// </summary>
    public const int maxDevilBoxNum = 10;
    /// <summary>
    /// 스테이지 제한치
    /// </summary>
    public const int limitStage = 50001;
    /// <summary>
    /// 의상 종류 최대치
    /// </summary>
    public const int maxAvatarInvenSlotNum = 240;

    /// <summary>
    /// 레벨 최대치
    /// </summary>
    public const int limitLevel = 1000;
}
