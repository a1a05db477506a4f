using System;
using UnityEngine;

public enum PacketProtocol : short
{

    //이곳을 수정하면 GameSvr, DBSvr에 추가로 수정해줘야 합니다.
    CS_PING = 1,
    CS_PONG,
    CS_LOGIN_REQUEST, //유저의 id,비밀번호. uuid를 서버에 보냄.
    CS_LOGIN_RESULT,
    CS_NOTICE_CREATE_NEW_ID, //신규 계정임을 알려준다. 클라이언트는 닉네임 입력창 출력.
    CS_LOGIN_REGISTER_REQUEST, //회원가입. 닉네임을 입력해서 보냄
    CS_LOGIN_REGISTER_RESULT,
    CS_PUSH_USER_INFO, //유저의 게임머니 정보, 레벨, 경험치, 덱정보(에이스 ID 리스트) 등을 보냄.
    CS_PUSH_USER_CARD, //유저 카드 정보를 보냄
    CS_PUSH_USER_DECKINFO,
    CS_PVE_SEARCH_USER_REQUEST,
    CS_PVE_SEARCH_USER_RESULT,
    CS_PVE_CHOICE_USER_REQUEST,
    CS_PVE_CHOICE_USER_RESULT,
    CS_PUSH_LOGIN_END, //로그인 끝
    CS_OPEN_DECK_REQUEST,
    CS_OPEN_DECK_RESULT,
    CS_SAVE_USER_DECK_REQUEST,
    CS_SAVE_USER_DECK_RESULT,
    CS_NOTICE_CHOICE_DECK, //보유한 덱 선택하기 
    CS_SHOP_MAKE_CARD_REQUEST, //카드 구매하기
    CS_SHOP_MAKE_CARD_RESULT,
    CS_PUSH_CHANGE_USER_GAMEMONEY, //유저의 게임머니 정보 바뀜.
    CS_PVP_MATCHING_REQUEST,
    CS_PVP_MATCHING_RESULT,
    CS_PUSH_PVP_MATCHING_INFO,
    CS_NOTICE_PVP_READY_TO_START, ///준비 완료되면 클라이언트에서 보냄.
    CS_PUSH_PVP_START, //시작
    CS_PUSH_PVP_TURN_START, //초기에 딱 한번, 우선권을 갖는 유저에게 서버에서 보냄(아니어도 양쪽에게 보내기 때문에 나여부도 포함됨.)
    CS_PVP_USE_CARD_REQUEST,
    CS_PVP_USE_CARD_RESULT,
    CS_PVP_TURN_READY_REQUEST, //턴 넘기기
    CS_PVP_TURN_READY_RESULT,
    CS_PUSH_PVP_SCENE_START, //씬 진행 시작
    CS_NOTICE_PVP_SCENE_END, // 씬 끝
    CS_PUSH_UPDATE_PVP_INFO, //업뎃된 게임 정보 보냄(BattleScene에서 서버에 게임 정보를 직접 업데이트하고, 클라에는 하나의 BattleScene이 끝나면 보냄.)
    CS_NOTICE_PVP_END, //게임 끝
    CS_PUSH_PVP_RESULT, //승패결과 알려줌.
    CS_SHOP_SELL_CARD_REQUEST,
    CS_SHOP_SELL_CARD_RESULT,
    CS_SET_USER_NICKNAME_REQUEST,
    CS_SET_USER_NICKNAME_RESULT,

    /* 전 패킷은 2016년 4월 11일 이전 배포 버전과 기능이 호환됨. */

    //유료캐쉬 관련
    CS_SHOP_BUY_HERO_REQUEST,
    CS_SHOP_BUY_HERO_RESULT,
    CS_SHOP_BUY_BOOSTER_PACK_REQUEST,
    CS_SHOP_BUY_BOOSTER_PACK_RESULT,
    CS_PUSH_CHANGE_USER_CASHMONEY, //유저의 유료캐쉬 정보(캐시) 바뀜.

    //아레나

    CS_PUSH_UPDATE_ARENA_RANKING, //아레나 씬에서 서버가 클라이언트에 랭킹정보를 넣어줌.

    CS_PUSH_CHANGE_TODAY_ARENA_COUNT, //오늘의 아레나 전투 횟수 정보 바뀜

    CS_PUSH_CHANGE_ARENA_SCORE, //아레나 점수 정보 바뀜

    CS_ARENA_PVE_END_REQUEST,

    CS_NOTICE_PVP_WAIT_CANCEL,

    CS_ARENA_PVE_END_RESULT,

    //클라이언트 버전에 따라 어떤 서비를 접속시킬지 결정하지 위해 추가
    CS_CLIENT_VERSION_CHECK_REQUEST,

    CS_CLIENT_VERSION_CHECK_RESULT,
    //끝

    CS_ARENA_PVE_SURRENDER_REQUEST,

    CS_ARENA_PVE_SURRENDER_RESULT,

    CS_ARENA_PVP_SURRENDER_REQUEST,

    CS_ARENA_PVP_SURRENDER_RESULT,

    CS_NOTICE_UPDATE_PVP_MATCHING_STATUS,


    //늦은 PVP대전 신청시 사용한 아르테라 삭감
    CS_ARENA_PVP_OFFER_REQUEST,
    CS_ARENA_PVP_OFFER_RESULT,

    //튜토리얼, 이야기를 완료하면 서버에 저장하고 보상을 지급
    CS_SCENARIO_COMPLETE_REQUEST,

    CS_SCENARIO_COMPLETE_RESULT,

    CS_PUSH_ADD_CARD,

    //PVE 퀘스트 도중 바로 PVP요청했을 때 결과
    CS_PUSH_PVP_MATCHING_INFO_PVE_MODE,

    //누구나 자유롭게 PW를 셋 할수있다. 게임존에서 PW셋 버튼 추가.
    CS_SET_PASSWORD_REQUEST,
    CS_SET_PASSWORD_RESULT,

    //광고 보기
    CS_AD_WATCH_START_REQUEST,
    CS_AD_WATCH_START_RESULT,
    CS_AD_WATCH_END_REQUEST,
    CS_AD_WATCH_END_RESULT,

    CS_BILLING_CHECK_REQUEST,
    CS_BILLING_CHECK_RESULT,

    //유저의 광고 포인트 보충 or 차감 정보 바뀜.
    CS_PUSH_CHANGE_USER_SHINING_GAME_MONEY,

    CS_PUSH_RESET_DAILY_ACTION_COUNT, //23:59에 리셋 할 거임.

    CS_NOTICE_IOS_BILLCHECK_REQUEST_START, //CS_BILLING_CHECK_REQUEST요청할때마다 보낸 값과 다르게 보내면 과도한 요청이라고 서버에서 판단됨. 중간에 추가.

    CS_NOTICE_IOS_BILLCHECK_REQUEST,

    CS_NOTICE_IOS_BILLCHECK_REQUEST_END, //CS_BILLING_CHECK_REQUEST요청할때마다 보낸 값과 다르게 보내면 과도한 요청이라고 서버에서 판단됨. 중간에 추가.

    CS_PUSH_EVENT_CARD_INFO, // 현재 이벤트중인 카드 리스트를 보낸다.

};

//에러코드를 이곳에 추가
public enum eGameError : short
{

    ERR_NO_ERROR = 0, //정상
    ERR_EXIST_ID, //이메일(계정)이 존재함.
    ERR_EXIST_NICKNAME, //닉네임이 존재함.
    ERR_ID_TOO_SHORT, //이메일(아이디)이 너무 짧은 경우.
    ERR_PASSWORD_TOO_SHORT, //비밀번호가 너무 짧은 경우.
    ERR_NICKNAME_TOO_SHORT, //닉네임이 너무 짧은 경우.
    ERR_REGISTER_FAIL, //회원가입 실패.
    ERR_LOGIN_FAIL, //알 수 없는 이유로 실패.
    ERR_DB_PARAMETER_IS_NULL, //DB에 조건이 제대로 갖춰지지 않은 명령온 경우.
    ERR_USER_HAS_NO_DECK,
    ERR_USER_HAS_NO_DECK_CARD,
    ERR_ALREADY_OPENED_BASIC_DECK, //이미 기본덱을 받은 사람이 요청한 경우
    ERR_DECK_NOT_EXIST,
    ERR_DECK_CARD_NOT_EXIST,
    ERR_BASIC_DECK_OPEN_FAIL,
    ERR_ADD_USER_DECK_FAIL,
    ERR_SAVE_USER_DECK_FAIL,
    ERR_CANNOT_ADD_MORE_SAME_CARD, //같은 카드를 3개 넘게 넣을 수 없음.
    ERR_CARD_INFO_NOT_FOUND,
    ERR_NOT_ENOUGH_GAMEMONEY, //돈이 부족해서 카드, 히어로 구매를 못함. 
    ERR_CARD_NOT_EXIST_IN_STOCK, //재고에 없는 카드를 구매시도함.
    ERR_ALREADY_HAVE_HERO_CARD, //보유한 히어로를 또 구매함
    ERR_NOT_ENOUGH_CASHMONEY, //유료캐쉬가 부족함.
    ERR_INVALID_BOOSTER_PACK, //없는 카드팩을 구매함.
    ERR_USERINFO_NOT_EXIST, //유저인포가 존재하지 않아서 로그인 실패.
    ERR_PVP_CANNOT_USE_CARD,
    ERR_PVE_GAME_END_TOO_FAST,
    ERR_PVE_GAME_NOT_STARTED, //클라이언트에게 보낸 스타트 랜덤값이 없는 상태에서 게임 끝남.
    ERR_PVP_GAME_NOT_EXIST,
    ERR_PVP_GAME_NOT_JOINED_PLAYER,
    ERR_PVP_MATCHING_TIME_OVER,
    ERR_SCENARIO_ALREADY_COMPLETED, //시나리오 완료 요청을 했지만 이미 완료돼 있음.
    ERR_PVP_MATCHING_PVE_MODE, //PVE모드 중에 매칭요청을 보냄.

    //광고보기.
	ERR_ALREADY_ADS_WATCHING,
    ERR_NOT_ADS_WATCHING_MODE,
    ERR_ADS_WATCHING_COUNT_LIMITED,
    ERR_ADS_WATCHING_END_TIME_TOO_FAST,

    //빌링체크.
    ERR_INVALID_BILL,
    ERR_ALREADY_CHECK_BILL,

    //광고포인트를 사용하려는데 금액이 부족함
    ERR_NOT_ENOUGH_SHINING_GAMEMONEY,

    //무료 부스터를 사용 횟수를 초과함
    ERR_NO_MORE_FREE_BOOSTER_PACK,

    //완료하지 않은 카드 제작 요청 시
    ERR_CANNOT_MAKE_EVENT_CARD,

    ERR_UNKNOWN_ERROR
};

public enum eLan { English, Korean };
public enum eTextBoxMsg
{
	BTN_ATTACK_TIP,
	CARD_SUMMON_TIP,
	MANA_BASE_TIP,
	UNIT_POS_BUFF_TIP,
	SKILLBANE_TIP,
	ARMOREBREAK_TIP,
	RANGEATTACK_TIP,
	SUPPORTSKILL_TIP,
	GAME_EXIT,
	GAME_RESULT,
	OK,
	NO,
	NET_DISCONNECT,
	SETUP,
	PASSWORDINPUT,
	ACCOUNTINFO,
	ACCOUNTALERT,
	CHANGEDEVICE,
	ISEE,
	CHANGEDEVICENOTICE,
	CONNECT,
	ARENA_PVP_BTN_MSG,
	MAINTITLE_PVP_MSG2,
	HEROSHOP_GET_BTN_MSG,
	FIRST_PURCHASE_BONUS_MSG,
	REALTIME_DUAL_MSG, //RealTime Dual 최적화 중입니다. 잠시후 다시 접속해주세요.
	REWARD_MSG,
	TUTO_LAST_MSG,
	PVP_WAITING_ENEMY_USER,
	EVENTCARD_GET_MSG,
}

public enum eMagicType
{
    NONE = 0, 
    PHYSICAL_DAMAGE_UNIT_1 = 1,
    PHYSICAL_DAMAGE_UNIT_HROW_ALL = 2,
    PHYSICAL_DAMAGE_UNIT_VROW_ALL = 3,
    PHYSICAL_DAMAGE_UNIT_ALL = 4,
    PHYSICAL_DAMAGE_ALL = 5,
    PHYSICAL_DAMAGE_EHERO = 6,

    STAT_APPLY_UNIT_1 = 11,
    STAT_APPLY_UNIT_HROW_ALL = 12,
    STAT_APPLY_UNIT_VROW_ALL = 13,
    STAT_APPLY_UNIT_ALL = 14,

    STAT_APPLY_UNIT_HP_UP_1 = 21,
    STAT_APPLY_UNIT_HP_UP_HROW_ALL = 22,
    STAT_APPLY_UNIT_HP_UP_VROW_ALL = 23,
    STAT_APPLY_UNIT_HP_UP_ALL = 24,

    STAT_APPLY_EUNIT_1 = 31,
    STAT_APPLY_EUNIT_HROW_ALL = 32,
    STAT_APPLY_EUNIT_VROW_ALL = 33,
    STAT_APPLY_EUNIT_ALL = 34,

    STAT_APPLY_ALL = 41,

    EQUAL_STAT_APPLY_UNIT_1 = 51,
    EQUAL_STAT_APPLY_UNIT_HROW_ALL = 52,
    EQUAL_STAT_APPLY_UNIT_VROW_ALL = 53,
    EQUAL_STAT_APPLY_UNIT_ALL = 54,

    EQUAL_STAT_APPLY_EUNIT_1 = 61,
    EQUAL_STAT_APPLY_EUNIT_HROW_ALL = 62,
    EQUAL_STAT_APPLY_EUNIT_VROW_ALL = 63,
    EQUAL_STAT_APPLY_EUNIT_ALL = 64,

	EQUAL_STAT_APPLY_ALL_ONLY_UNIT = 65,

    STAT_APPLY_HERO = 71,
    STAT_APPLY_EHERO = 81,

    SKILL_APPLY_UNIT_1 = 91,
    SKILL_APPLY_UNIT_ALL = 92,

	ROCK_SPIRIT = 1000,
	INNER_FIRE = 1001,
	MIND_BLAST = 1002,
	ARMOR_MATERIAL = 1003,
	AT_SPG = 1004,
	REPENTANCE = 1005,
	BURNT_OFFERING = 1006,
	SHOUT_FROM_ABOVE = 1007,
	ECLIPSE = 1008,
	DEVASTATE = 1009,
	SURVIVORS_HATE = 1010,
	MASS_OVERRUN = 1011,
	RETURN_TO_HELL = 1012,
	BOTTOMS = 1013,
	ENERGY_RESERVE = 1014,
	OVER_EVOLVE = 1015,
	FALLOW = 1016,
	CLUSTER = 1017,
	DEADLY_POISON = 1018,
	GRAND_WITCH = 1019,
	SACRED_BEAST = 1020,
}
public enum eMoneyType
{
    MONEY_TYPE_NONE = 0,
    MONEY_TYPE_GAMEMONEY = 1,
    MONEY_TYPE_CASHMONEY = 2,
}
public enum eOSType : byte
{
    OS_TYPE_NONE = 0,
    OS_TYPE_ANDROID,
    OS_TYPE_IOS,
    OS_TYPE_WINDOWS_PHONE,
    OS_TYPE_TAIZEN,
    OS_TYPE_ETC = 127,
}
public enum eCardGrade
{
    NORMAL = 0,
    RARE = 1,
    SRARE,
    URARE,
    FREE,
    EVENT,

}
public enum eCardType
{
    NONE = 0,
    UNIT = 1,
    MAGIC = 2,
    ITEM = 3,
}
public enum eCardRace
{
    NORMAL = 0x00,
    MACHINA = 0x01,
    ANGEL = 0x02,
    DEVIL = 0x04,
    ODIN = 0x08,
    TIAMAT = 0x10,
}

public enum eEFFApplyType
{
	NONE = 0,
	DAM_SLASH,
	DAM_BLOW,
	DAM_BOMB,
	HP_UP,
	STAT_UP,
	STAT_DOWN,
	ATOMIC_STRIKE,
	DAM_DOUBLESLASH,
	DAM_SCRATCH,
	DAM_ARROW,
	DAM_LASER,
	DAM_GUN,
	DAM_BURN,
	DAM_LIGHT_L,
	DAM_LIGHT_M,
	DAM_LIGHT_H,
	DAM_Inspirel,
	DAM_Guest,
	DAM_Drachel,
	DAM_Geirgriz,
	ALLCANNONSFIRE,
	BIZZARDM,
	EXCUTION,
	GRANDWITCH,
	NETHERLORDSSTAFF,
	OBRITALSTRIKE,
	ORGANICBATTERY,
	SHOUTFROMABOVE,
	WELCOMETOHELL,
	SACREDBEAST,
	DAM_BURNICE,
}
public enum eEFFWeaponType
{
	NONE = 0,
	SLASH,
	SWORD,
	DSWORD,
	SCRATCH,
	BLOW,
	RANGE_WEAPON = 1000,
	ARROW,
	GUN,
	LASER,
	MAGIC,
	MISSILE,
	WEAPON_Xebia = 10000,
	WEAPON_Drachel,
	WEAPON_F14D,
}
public enum eEFFBulletType
{
	NONE = 0,
	SWORD,
	DSWORD,
	SCRATCH,
	BLOW,
	MAGIC,
	MISSILE,
	BOMB,
	MAGICICE,
	HERO = 10000,
	BULLET_Inspirel,
	BULLET_Guest,
	BULLET_Geirgriz,
}
public enum eEFFCastingType
{
	NONE = 0,
	DAMAGED,
	BUFF,
	DEBUFF,
}

public enum eUIMsg
{
    //네트워크에서 사용하는 메시지.
    NET_CLIENT_UPDATE_MSG,
	NET_WAITING_MSG,
	GOD_PVPCALL_BOX_MSG,
	GOD_PVPCALL_OK_MSG,
	GOD_PVPCALL_NO_MSG,

    //로비에서 사용하는 메시지.
	LOGIN_0STEP_MSG,	//"환영합니다.", "Welcome",
	LOGIN_1STEP_MSG,//"ESWAT PVP의 모든 소식,이벤트 소식을 받아보실 수 있는 이메일을 입력하시거나\n혹은 PW를 입력하세요.\n기존 유저의 경우 기기,단말기 변경시 필요합니다.          E-Mail 및 PW는 기기,단말기  변경시의 기존 계정 확인에  필요합니다.", "Please enter the E-mail to which you would like to receive\n news and updates or\nenter your password.        634f62Note: \nEmail and password is neccessary to transfer and recover\n account when device(s) changed."
	LOGIN_2STEP_MSG,//"이메일로 임시비밀번호를 받으실 수 있습니다.\n사용하실 닉네임을 입력해 주세요", "You can receive temporary the password through e-mail.\nPlease enter your nickname."
	LOGIN_3STEP_MSG,//"회원가입 정보로 로그인 합니다.", "Login with the registration information."
    LOGIN_4STEP_MSG,//"입력하신 이메일 주소로 계정과 임시 비밀번호를 보내 드렸습니다\n가입 정보로 로그인 하세요.\n로그인 QR코드는 등록 해 놓으시면\n로그인이 더욱 쉬워요!", "Email with temporary password will be sent to your e-mail account.\nPlease login with the registration details.\nPlease register your login QR code  to sign in later!"
	LOGIN_5STEP_MSG, //로그인 QR코드가 발급 되었습니다.\n동봉된 QR코드를 등록 해 놓으시면\n로그인이 더욱 쉬워요!, "login QR code is issued.\nPlease register your login QR code to sign in later!"
    MAINTITLE_PRACTICS_BTN_MSG,
    MAINTITLE_STORY_BTN_MSG,
    MAINTITLE_BATTLE_BTN_MSG,
    MAINTITLE_SHOP_BTN_MSG,
    MAINTITLE_HEROSHOP_BTN_MSG,
    MAINTITLE_EDITDECK_BTN_MSG,
	MAINTITLE_TUTO_BTN_MSG,
	MAINTITLE_MIRROR_BTN_MSG,

	MAINTITLE_NICK_INPUT_DESC_MSG, //처음 게임 시작하면 닉네임 입력하는 창 뜸.
	MAINTITLE_NICK_INPUT_BTN_MSG, //닉네임 입력하는 창 갱신하는 버튼.

	MAINTITLE_CARDPACK_TUTO_MSG,
	MAINTITLE_DECKEDIT_TUTO_MSG,
	MAINTITLE_ARENA_TUTO_MSG, //아레나 튜토리얼
	MAINTITLE_HEROSHOP_TUTO_MSG,

    //카드팩구매 씬에서 사용하는 메시지
    CARDPACK_TITLE_MSG, //"카드팩 구입", "Card Pack Buy"

    //영웅구매 씬에서 사용하는 메시지
    HEROSHOP_TITLE_MSG, //"영웅덱 구입", "Hero Deck Buy"
    HEROSHOP_GET_BTN_MSG, //"구입", "BUY"

    //덱편집 씬에서 사용하는 메시지
    EDITDECK_SAVE_BTN_MSG, //"덱 저장", "Save Deck"
    EDITDECK_RESET_BTN_MSG, //"덱 초기화", "Reset Deck"
    EDITDECK_EXIT_BTN_MSG, //"나가기", "Quit"
	EDITDECK_HEROSELECT_BTN_MSG, //영웅선택
	EDITDECK_DEFAULT_DECK_BTN_MSG,
	EDITDECK_DECKINFO_MSG,
	EDITDECK_TAKENCARDINFO_MSG, //보유 카드
	EDITDECK_CREATECARD_BTN_MSG, //제작
	EDITDECK_CARDSHOW_BTN_MSG, //판매
	EDITDECK_DECK1_BTN_MSG,
	EDITDECK_DECK2_BTN_MSG,
	EDITDECK_CARDIN_TUTO_MSG,
	EDITDECK_CARDOUT_TUTO_MSG,

	EDITDECK_HEROSELECT_TITLE_MSG, //영웅선택
	EDITDECK_CREATECARD_TITLE_MSG, //카드제작
	EDITDECK_CREATECARD_PRICE_MSG, //카드제작, 가격
	EDITDECK_CREATECARD_COUNT_MSG, //카드제작, 보유중 수량
	EDITDECK_CREATECARD_CREATE_BTN_MSG, //카드제작 제작버튼
	EDITDECK_CARDSHOW_TITLE_MSG, //카드판매
	EDITDECK_CARDSHOW_PRICE_MSG, //카드판매, 가격
	EDITDECK_CARDSHOW_COUNT_MSG, //카드판매, 몇장 가지고 있는지
	EDITDECK_CARDSHOW_SELL_BTN_MSG, //카드판매 판매버튼
	EDITDECK_DECKSAVE_ERR_MSG, //0마나와 1마나를 최소 하나씩 넣으세요.
	EDITDECK_DECKINSERT_ERR_MSG, //카드 셋
	EDITDECK_DECKINSERT_30OVER_ERR_MSG, // 30장 이상의 카드를 셋 할 수 없습니다.
	EDITDECK_DECK_NOT_FULLCARD_ERR_MSG,
	
	//전투 씬에서 사용하는 메시지
	BATTLE_ACTINGCARD_MSG, // "카드를 냅니다.", "card appears."
	BATTLE_MANALACK_MSG, //"마나가 부족합니다"
	BATTLE_GAME_WIN_MSG, // "승리!", "Win!
	BATTLE_GAME_LOSE_MSG, // "패배", "Lose!
	BATTLE_UNITSKILL_MSG, //"유닛 스킬"
	BATTLE_UNITATTACK_MSG, // "유닛 공격"
	BATTLE_MAGIC_MSG, // "매직"

    BATTLE_READY_TUTO_MSG, //튜토리얼 메시지
    BATTLE_READY_TUTO2_MSG,
    BATTLE_ACTINGSUMMON_TUTO_MSG,
    BATTLE_ATTACK_TUTO_MSG,
    BATTLE_ACTINGSUMMON_TUTO2_MSG,
    BATTLE_ATTACK_TUTO2_MSG,
    BATTLE_STAGEFIN_TUTO_MSG,
	BATTLE_MANABASE_TUTO_MSG,
	BATTLE_MANAUSE_TUTO_MSG,
	BATTLE_MANAFILL_TUTO_MSG,
	BATTLE_MANAEMPTY_TUTO_MSG,
	BATTLE_DEFSUMMON_TUTO_MSG,

	BATTLE_SURRENDER_BOX_MSG,
	BATTLE_SURRENDER_OK_MSG,
	BATTLE_SURRENDER_NO_MSG,
	BATTLE_STORY_ALREAY_CLEAR_MSG,
	BATTLE_STORY_REWARD_CARD_MSG,

	ARENA_TITLE_MSG, //아레나
	ARENA_DAILYREWARD_MSG, //배틀보상
	ARENA_ARENASEASON_MSG, //사수대결
	ARENA_ARENASEASON_MAXPOINT_MSG, //사수대결-최고점수
	ARENA_ARENASEASON_POINT_MSG, //사수대결 - 이번주 점수
	ARENA_ARENASEASON_RANK_MSG, //사수대결 - 이번 랭킹
	ARENA_ARENASEASON_RANK_TUTO_MSG, //사수대결 과거 사수 랭크. 1등(명예의 전당)~5등(청동) 마다 텍스트가 다름.

	ARENA_ARENASEASON_NAME1_TUTO_MSG,
	ARENA_ARENASEASON_NAME2_TUTO_MSG,
	ARENA_ARENASEASON_NAME3_TUTO_MSG,
	ARENA_ARENASEASON_NAME4_TUTO_MSG,
	ARENA_ARENASEASON_NAME5_TUTO_MSG,


	ARENA_ARENASEASON_NOT_RANK_MSG, //사수대결 - 최하랭킹(unknwon)
	
	//아레나 1대1 대전 시작 버튼 글자
	ARENA_PVP_BTN_MSG,
	ARENA_PVP_BTN_PUSHED_MSG,
	ARENA_PVP_TIP_MSG,

	ARENA_ARENASEASON_TITLE_MSG,
	ARENA_ARENASEASON_RANKTITLE_MSG,
	ARENA_ARENASEASON_POINTTITLE_MSG,

	ARENA_ARENASEASON_RANKREWARD1_MSG,
	ARENA_ARENASEASON_RANKREWARD2_MSG,
	ARENA_ARENASEASON_RANKREWARD3_MSG,

	ARENA_ARENASEASON_POINTREWARD1_MSG,
	ARENA_ARENASEASON_POINTREWARD2_MSG,
	ARENA_ARENASEASON_POINTREWARD3_MSG,

	ARENA_PVE_HERO_BUFF_MSG, //현재 보유한 재산에 따른 APC증가량

	//게임 끝났을 때 출력
	ARENA_ARENAPOINT_PVE_WIN,
	ARENA_ARENAPOINT_PVE_LOSE,
	ARENA_ARENAPOINT_PVP_WIN,
	ARENA_ARENAPOINT_PVP_LOSE,
	ARENA_NOBODY_MATCHIING_FAIL_MSG,

    INRTO_MSG1,
    INRTO_MSG2,
    INRTO_MSG3,
    INRTO_MSG4,
    BTN_BUY_MSG,
    FIRST_BUY_0_CASH_MSG,

	PACK_BUY_DAILY_FREE_MSG,
	MANA_MSG,

	//서버 에러 메시지
	ERR_NOT_ENOUGH_CASH_MSG,
	ERR_NOT_ENOUGH_GAMEMONEY_MSG,

	ERR_LOGIN_IDPW,
	MAINTITLE_ACCOUNT_BTN_MSG,

	// 광고보기
	MAINTITLE_AD_BTN_MSG,

	//유료캐쉬
	MAINTITLE_CASH_BTN_MSG,
	MAINTITLE_CASH_BUY_SUCCESS_MSG1,
	MAINTITLE_CASH_BUY_SUCCESS_MSG2,
	MAINTITLE_CASH_BUY_FAIL_MSG,
	MAINTITLE_CASH_BUY_FAIL_OS_MSG,
	MAINTITLE_CASH_BUY_FAIL_OS_INIT_MSG,

	MAINTITLE_AD_SUCCESS_MSG1,
	MAINTITLE_AD_SUCCESS_MSG2,

	MAINTITLE_AD_DAILY_LIMIT_MSG,
	MAINTITLE_AD_FAIL_MSG,
    BATTLE_FACTION_BUFF_MSG,
};

//스킬
public enum eUnitSkill
{
    NONE = 0,
    //일반
    VisionBane = 1,
    Range = 2,
    Regeneration = 3,
    Drain = 4,

    ArmorBane = 5,
    ArmorShatter = 6,
    ArmorBreak = 7,

    MindBane = 8,
    EquipBane = 9,
    Provoke = 10,
    VorpalStrike = 11,
    Petrificator = 12,
    Charge = 13,
    WeaponBane = 14,
    BraveBene = 15,
    Bravery = 16,
    SkillBane = 17, // 스킬붕괴(미구현)
    ArmorUp = 18, // 모든 유닛 방어력 * 2 (보스카드 아름아름)

    Rage = 19, //폭주 : 자신이 받는 대미지의 합 * 2만큼 즉시 대미지를 입힌다. 이 파괴력은 원거리공격으로 합산 됨.
    SelfBomb = 20, //자폭 : 소멸 직전에 자기 파괴력 X 2만큼 즉시 대미지를 입힌다.
    
    MuthmachSkill = 21,
    LustlanceSkill = 22,
    EphicielSkill = 23,
    WaltgrizSkill = 24,
    F14DSkill = 25,

    OnceInvincible, //최대체력 반을 잃지 않는 이상 무적

    ReadySummon, //어떤 공격이던 공격을 받지 않고 자신이 파괴한 유닛의 숫자만큼 소환

    Drain2, //드레인2 : 근접한 유닛이 받는 대미지, 회복량의 절반을 회복


    PhyInvincible, //물리외 공격으로 파괴 불가


    HeroHpRecovery1, //피해야 50%회복
    HeroHpRecovery2, //생명력 상관없이 매턴 체력 1 회복
    HeroHpRecovery3, //생명력 상관없이 매턴 체력 2 회복

    //의례
    DefenceSkillStartNum = 10000,

    Recycle, //유닛 파괴시 4마나/5마나 공짜 소환
    SoulGain, //유닛 파괴시 덱에 카드 추가
    Ascetic, //영웅HP만 아군카드로 1턴 보호
    PerdurableDef, //영구 인챈트
    ChangeHPUp, //HP UP으로 바꾸기
    ChangeDPUp, //적을 DEF UP으로 바꾸기

    //서폿
    SupportSkillStartNum = 20000,

    LikeHydra, //히드라처럼 체력 절반일때 강해짐
    NeedBlood, //초급보너스 적들이 멀리건이 있는상황에서 카드 뽑을 때마다 ATK 상승(중급 이상은 불가능)
    ArmorCoatSpray, //아머코팅 스프레이(초중급 공통), 계속 뿌리니까 실드에 영향. 중급은 약화시킴, 초급은 강화
    AsceticBody, //상대 계속 덱 리필, 우리는 피로도 때문에 덱 리필 못함.(초급 전용)
    FirstAid, //응급처치 2 (초급 전용)
	ManaUp,
}
