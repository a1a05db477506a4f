public class Define
{
    public const int    MAX_ID_LENGTH                       = 12;
    public const int    HASH_PASSWORD_LENGTH                = 32;          // 해싱된 패스워드 길이(32Byte)
    public const int    MAX_PASSWORD_LENGTH                 = 8;
    public const int    MIN_PASSWORD_LENGTH                 = 4;
    public const int    MAX_NICKNAME_LENGTH                 = 20;
    public const int    MIN_NICKNAME_LENGTH                 = 2;

    public const int    MAX_USER_HAS_SAME_CARD              = 3;
    public const int    MAX_USER_HAS_SAME_EVENT_CARD        = 1;

    public const int    MAX_DECK_CARD_COUNT                 = 30;
    public const int    MAX_SEND_CARD_COUNT_AT_ONCE         = 30;
    public const int    MAX_DECK_NAME_LENGTH                = 20;
    public const int    MIN_DECK_NAME_LENGTH                = 2;
    public const int    MAX_ARENA_USER_SEARCH_COUNT         = 5;            // 아레나 매칭 후보
    public const int    MAX_ARENA_USER_SEARCH_LV_GAP        = 3;

    public const int    MAX_BATTLEGROUND_POSITION           = 10;

    public const int    MAX_CARD_COUNT_PER_BOOSTER_PACK     = 5;

    public const int    ARENA_PVE_MATCHING_RATE             = 10;

    public const int    ARENA_PVE_TOP_RANKER                = 50;
    public const int    ARENA_PVE_TOP_RANKER_MATCHING_GAP   = 5;            // Top랭커에 대해서는 0~5 차이가 나는 유저에게만 매칭

    public const uint   USER_BIT1_TUTORIAL_COMPLETE         = 0x00000001;           // 튜토리얼 완료 비트 (비트다운 완료여부)
    public const uint   USER_BIT1_FIRST_BOOSTER_PACK_OPEN   = 0x00000002;           // 최초 부스터 팩 오픈 여부
    public const uint   USER_BIT1_FIRST_HERO_BUY            = 0x00000004;           // 최초 히어로 구매 여부
    public const uint   USER_BIT1_FIRST_CASH_BUY            = 0x00000008;           // 최초의 캐시결제

    public const int    TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX = 50102004;

    public const int    MIN_PVE_PLAYTIME_MILLISECOND        = 30 * 1000;        // 최소 PVE게임 플레이 시간
    public const int    ARENA_PVE_PLAY_GP_PER_GAME          = 30;

    public const int    HERO_CARD_CP_BUY_PRICE              = 900;
    public const int    HERO_CARD_GP_BUY_PRICE              = 60000;

    public const int    MAX_PVP_MATCHING_WAIT_TIME          = 30000;  // 징계 시간 체크: 클라이언트 30초, 서버 30.5초 => PVE로 넘어감
    public const int    MAX_PVP_OFFER_WAIT_TIME             = 10000;  // 징계 시간 체크: 10초 안에 YES가 안 오면 또한 PVE로 넘어감

    public const int    ARENA_HERO_CARD_GP_REWARD           = 20;
    public const float  ARENA_PVP_BONUS_GP_RATE             = 3.0f;   // Arena PVP승리 보너스 (보상 GP: * PVE일때)

    public const int    ARENA_PVE_WIN_ADD_SCORE             = 3;    // PVE승리시 랭킹점수
    public const int    ARENA_PVE_LOSE_ADD_SCORE            = -6;   // PVE패배시 랭킹점수
    public const int    ARENA_PVE_LOSE_RIVAL_ADD_SCORE      = 1;    // PVE패배시 상대는 랭킹점수
    public const int    ARENA_PVP_WIN_ADD_SCORE             = 9;    // PVP승리시 랭킹점수
    public const int    ARENA_PVP_LOSE_ADD_SCORE            = -3;   // PVP패배시 랭킹점수
    public const int    ARENA_PVP_PVE_MODE_TURN_LIMIT        = 30;    // PVE PVP모드에서 30턴 넘어가면 무승부

    public const int    RANK_0_TEMP_NUMBER                  = 999999999;

    public const int    MAX_BILLING_TOKEN_LENGTH            = 200;
    public const int    MAX_PRODUCT_ID_LENGTH               = 30;
    public const int    MAX_RECEIPT_SPLIT_DATA_SIZE         = 1000;
    public const int    MAX_IOS_USERINFO_BUFFER_SIZE        = 5000;

    public const int    AD_MIN_CHECK_TIME                   = 13;   // 광고 시청 최소시간
    public const int    AD_REWATCH_TIME                     = 120;  // 광고 재시청 시간
    public const int    AD_MAX_WATCH_PER_DAY                = 25;   // 하루 최대 광고시청수

    //PING
    public const int    MAX_IP_ADDRESS_SIZE                 = 18;
    public const int    DEFAULT_MESSAGE_SIZE                = 200;
    public const int    DEFAULT_PING_SEND_TIME              = 3;
    public const int    ON_PING_INCREASE_TIME               = 5;
    public const int    MAX_PING_DELAY_TIME                 = 25;

    public const int    DEFAULT_PING_SEND_TIME_MS           = 3000;     //3초
    public const int    ON_PING_INCREASE_TIME_MS            = 5000;     // 5초
    public const int    MAX_PING_DELAY_TIME_MS              = 25000;        // 25초
}
