/*
 * Declares every packet body as a fixed-size struct that ByteUtil.ToBytes and ByteUtil.FromBytes
 * turn to and from bytes. Text goes in fixed byte arrays that ByteUtil.BytesToString reads. Lists
 * go in fixed arrays whose full length is always sent, whatever count field sits beside them.
 * Structs with array fields that a client fills expose Init, which allocates each array at its
 * declared length. The iOS receipt struct also splits one receipt token into as many fixed-size
 * pieces as needed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

// Packet bodies: sequential, packed, little-endian; bool is one byte; strings are zero-padded UTF-8.
// The game server stand-in compiles this same file.

//---- login
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_CLIENT_VERSION_CHECK_REQUEST
{
    /// <summary>
    /// Three ints give a 12-byte body with no padding, and the result uses the same offsets.
    /// </summary>
    public int MajorVersion;
    public int MinorVersion;
    public int Revision;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_CLIENT_VERSION_CHECK_RESULT
{
    public int MajorVersion;
    public int MinorVersion;
    public int Revision;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_LOGIN_REQUEST
{
    /// <summary>
    /// A name that fills every byte has no zero terminator, so BytesToString then decodes the whole
    /// array.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_ID_LENGTH)]
    public byte[] UserID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.HASH_PASSWORD_LENGTH)]
    public byte[] UserPW;

    /// <summary>
    /// A default struct holds null arrays, so writing into UserID before calling Init throws
    /// NullReferenceException.
    /// </summary>
    public void Init()
    {
        UserID = new byte[Define.MAX_ID_LENGTH];
        UserPW = new byte[Define.HASH_PASSWORD_LENGTH];
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_LOGIN_RESULT
{
    /// <summary>
    /// With Pack = 1, UserIndex starts right after the last byte of RetCode, whatever size the enum
    /// has.
    /// </summary>
    public eGameError RetCode;
    public long UserIndex;
}

// answer to CS_LOGIN_REGISTER_REQUEST (account make, no body): the new account's ID
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_LOGIN_REGISTER_RESULT
{
    public eGameError RetCode;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_ID_LENGTH)]
    public byte[] UserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_USER_INFO
{
    public long UserIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_NICKNAME_LENGTH)]
    public byte[] NickName;
    public int GameMoney;
    public int CashMoney;
    public int ShiningGameMoney;
    public long ArenaRank;
    public int ArenaPoint;
    public int ArenaMaxPoint;
    public int TodayArenaCount;
    /// <summary>
    /// Default bool marshalling uses a 4-byte Win32 BOOL, so U1 is what keeps this field at one
    /// byte.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool FreeBoosterPackUsed;   // 오늘 무료 카드팩 사용
    public uint UserFlag;              // Define.USER_BIT1_*
    public int ScenarioBit;            // 마지막으로 클리어한 챕터 (0 = 없음)
    public long SelectDeckIndex;
}

// owned card indices (heroes included), sent as many times as needed
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_USER_CARD
{
    /// <summary>
    /// CardIndex always takes MAX_SEND_CARD_COUNT_AT_ONCE ints whatever Count holds, so the body is
    /// 4 + 4 × that constant bytes.
    /// </summary>
    public int Count;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_SEND_CARD_COUNT_AT_ONCE)]
    public int[] CardIndex;
}

// one per deck slot
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_USER_DECKINFO
{
    /// <summary>
    /// DeckSlot fills bytes 0 to 3 and DeckIndex bytes 4 to 11; default packing would have aligned
    /// the long at byte 8.
    /// </summary>
    public int DeckSlot;
    public long DeckIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_NAME_LENGTH)]
    public byte[] DeckName;
    public int HeroCardIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_CARD_COUNT)]
    public int[] CardList;
}

//---- deck, shop
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SAVE_USER_DECK_REQUEST
{
    public long DeckIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_NAME_LENGTH)]
    public byte[] DeckName;
    public int HeroCardIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_CARD_COUNT)]
    public int[] CardList;

    /// <summary>
    /// CardList entries left unfilled stay 0, and so does every DeckName byte after the name.
    /// </summary>
    public void Init()
    {
        DeckName = new byte[Define.MAX_DECK_NAME_LENGTH];
        CardList = new int[Define.MAX_DECK_CARD_COUNT];
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SAVE_USER_DECK_RESULT
{
    public eGameError RetCode;
    public long DeckIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_NOTICE_CHOICE_DECK
{
    public long DeckIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_MAKE_CARD_REQUEST
{
    public int CardIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_MAKE_CARD_RESULT
{
    public eGameError RetCode;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_SELL_CARD_REQUEST
{
    public int CardIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_SELL_CARD_RESULT
{
    public eGameError RetCode;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_BUY_HERO_REQUEST
{
    public int HeroCardIndex;
    public eMoneyType BuyMoneyType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_BUY_HERO_RESULT
{
    public eGameError RetCode;
    public int HeroCardIndex;
}

// CS_SHOP_BUY_BOOSTER_PACK_REQUEST / _RESULT
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_BOOSTER_PACK_REQUEST
{
    public int BoosterPackIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SHOP_BOOSTER_PACK_RESULT
{
    public eGameError RetCode;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_CARD_COUNT_PER_BOOSTER_PACK)]
    public int[] CardIndex;
    /// <summary>
    /// Each bool element marshals as one byte because of ArraySubType U1. Added[i] belongs to
    /// CardIndex[i], since both arrays have the same length.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_CARD_COUNT_PER_BOOSTER_PACK, ArraySubType = UnmanagedType.U1)]
    public bool[] Added;               // false: 보유 한도 초과, 재화로 전환됨
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_ADD_CARD
{
    [MarshalAs(UnmanagedType.U1)]
    public bool bAdded;
    public int CardIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SET_USER_NICKNAME_REQUEST
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_NICKNAME_LENGTH)]
    public byte[] NickName;

    public void Init()
    {
        NickName = new byte[Define.MAX_NICKNAME_LENGTH];
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SET_USER_NICKNAME_RESULT
{
    public eGameError RetCode;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SET_PASSWORD_REQUEST
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.HASH_PASSWORD_LENGTH)]
    public byte[] Password;

    public void Init()
    {
        Password = new byte[Define.HASH_PASSWORD_LENGTH];
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SET_PASSWORD_RESULT
{
    public eGameError RetCode;
}

//---- money pushes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_CHANGE_USER_GAMEMONEY
{
    public int GameMoney;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_CHANGE_USER_CASHMONEY
{
    public int CashMoney;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_CHANGE_USER_SHINING_GAME_MONEY
{
    public int ShiningGameMoney;
}

//---- arena pushes
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_UPDATE_ARENA_RANKING
{
    public long ArenaRank;             // Define.RANK_0_TEMP_NUMBER = 순위 없음
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_CHANGE_TODAY_ARENA_COUNT
{
    public int TodayArenaCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_CHANGE_ARENA_SCORE
{
    public int ArenaPoint;
    public int ArenaMaxPoint;
}

//---- arena PvE
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sPVE_SEARCH_USER
{
    public long UserIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_NICKNAME_LENGTH)]
    public byte[] NickName;
    public int HeroCardIndex;
    public int Rank;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVE_SEARCH_USER_RESULT
{
    public eGameError RetCode;
    public int Count;
    /// <summary>
    /// Each user is laid out inline, taking 8 + MAX_NICKNAME_LENGTH + 4 + 4 bytes. All
    /// MAX_ARENA_USER_SEARCH_COUNT slots are always present, whatever Count holds.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_ARENA_USER_SEARCH_COUNT)]
    public sPVE_SEARCH_USER[] Users;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVE_CHOICE_USER_REQUEST
{
    public long UserIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVE_CHOICE_USER_RESULT
{
    public eGameError RetCode;
    public long UserIndex;
    public int HeroCardIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_CARD_COUNT)]
    public int[] CardList;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVE_END_REQUEST
{
    public long UserIndex;
    public long RivalIndex;
    [MarshalAs(UnmanagedType.U1)]
    public bool IsVictory;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVE_END_RESULT
{
    public eGameError RetCode;
    public int EarnGameMoney;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVE_SURRENDER_RESULT
{
    public eGameError RetCode;
}

//---- PvP matching
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS
{
    [MarshalAs(UnmanagedType.U1)]
    public bool PVPMatchingEnable;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVP_MATCHING_RESULT
{
    public eGameError RetCode;
}

// 서버 -> 신청 받은 유저
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVP_OFFER_REQUEST
{
    public long RivalIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_NICKNAME_LENGTH)]
    public byte[] RivalNickName;
}

// 신청 받은 유저 -> 서버
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVP_OFFER_RESULT
{
    /// <summary>
    /// Accept takes byte 0, so RivalIndex starts at byte 1 under Pack = 1.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool Accept;
    public long RivalIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_PVP_MATCHING_INFO
{
    public long RivalIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_NICKNAME_LENGTH)]
    public byte[] RivalNickName;
    public int RivalHeroCardIndex;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_DECK_CARD_COUNT)]
    public int[] RivalCardList;
}

//---- PvP battle
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_PVP_START
{
    /// <summary>
    /// Every PvP battle body from here to the surrender request starts with an int PVPGameIndex at
    /// offset 0; the surrender result starts with RetCode instead.
    /// </summary>
    public int PVPGameIndex;
    public long FirstStrikeUser;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_PVP_TURN_START
{
    public int PVPGameIndex;
    public int Turns;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVP_USE_CARD_REQUEST
{
    public int PVPGameIndex;
    public int UseCardIndex;
    public int CardPosition;           // 0~9 내 자리, 10~19 상대 자리
    public long UserIndex;
}

// 양쪽 유저에게 같은 값으로 보냄
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVP_USE_CARD_RESULT
{
    /// <summary>
    /// Field order and types match the request, so both bodies have the same layout.
    /// </summary>
    public int PVPGameIndex;
    public int UseCardIndex;
    public int CardPosition;
    public long UserIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVP_TURN_READY_REQUEST
{
    public int PVPGameIndex;
    public long UserIndex;
    public int Turns;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PVP_TURN_READY_RESULT
{
    public int PVPGameIndex;
    public long UserIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_PVP_SCENE_START
{
    public int PVPGameIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_NOTICE_PVP_SCENE_END
{
    public int PVPGameIndex;
    public long MyUserIndex;
    public int Turns;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_NOTICE_PVP_END
{
    public int PVPGameIndex;
    public long MyUserIndex;
    public long PVPWinnerUserIndex;    // 이겼으면 내 인덱스, 졌으면 0
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_PUSH_PVP_RESULT
{
    public int PVPGameIndex;
    public long PVPWinnerUserIndex;
    public int EarnGameMoney;
    public int EarnArenaPoint;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVP_SURRENDER_REQUEST
{
    public int PVPGameIndex;
    public long MyUserIndex;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_ARENA_PVP_SURRENDER_RESULT
{
    public eGameError RetCode;
}

//---- story
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SCENARIO_COMPLETE_REQUEST
{
    public int ScenarioBit;            // 챕터 번호
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_SCENARIO_COMPLETE_RESULT
{
    public eGameError RetCode;
    public int ScenarioBit;
}

//---- ads, billing
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_AD_WATCH_START_RESULT
{
    public eGameError RetCode;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_AD_WATCH_END_RESULT
{
    public eGameError RetCode;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_BILLING_CHECK_REQUEST
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_BILLING_TOKEN_LENGTH)]
    public byte[] BillingCode;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_PRODUCT_ID_LENGTH)]
    public byte[] ProductID;

    /// <summary>
    /// Without Init both arrays are null, so writing a token or product id into them throws.
    /// </summary>
    public void Init()
    {
        BillingCode = new byte[Define.MAX_BILLING_TOKEN_LENGTH];
        ProductID = new byte[Define.MAX_PRODUCT_ID_LENGTH];
    }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_BILLING_CHECK_RESULT
{
    public eGameError RetCode;
}

// iOS 영수증 조각 (CS_NOTICE_IOS_BILLCHECK_REQUEST_START, 조각들, _END 순서로 보냄)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct sCS_NOTICE_IOS_BILLCHECK_REQUEST
{
    /// <summary>
    /// DataSize comes first and says how many leading bytes of Data are real.
    /// </summary>
    public int DataSize;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Define.MAX_RECEIPT_SPLIT_DATA_SIZE)]
    public byte[] Data;

    // false: 비어 있거나 MAX_IOS_USERINFO_BUFFER_SIZE 보다 긴 영수증
    public static bool MakeSplitedData(string token, out List<sCS_NOTICE_IOS_BILLCHECK_REQUEST> list)
    {
        // The list is created before any check, so on false the caller still gets an empty list,
        // not null.
        list = new List<sCS_NOTICE_IOS_BILLCHECK_REQUEST>();
        if (string.IsNullOrEmpty(token))
            return false;

        // The limit is counted in UTF-8 bytes, not characters, and a multi-byte character can be
        // cut across two pieces.
        byte[] bytes = Encoding.UTF8.GetBytes(token);
        if (bytes.Length > Define.MAX_IOS_USERINFO_BUFFER_SIZE)
            return false;

        // With S = MAX_RECEIPT_SPLIT_DATA_SIZE, a token of 2S + 5 bytes gives three pieces with
        // DataSize S, S and 5.
        for (int offset = 0; offset < bytes.Length; offset += Define.MAX_RECEIPT_SPLIT_DATA_SIZE)
        {
            sCS_NOTICE_IOS_BILLCHECK_REQUEST part = new sCS_NOTICE_IOS_BILLCHECK_REQUEST();
            part.Data = new byte[Define.MAX_RECEIPT_SPLIT_DATA_SIZE];
            // The last piece keeps its full-size Data array, and bytes past DataSize stay zero.
            part.DataSize = Math.Min(Define.MAX_RECEIPT_SPLIT_DATA_SIZE, bytes.Length - offset);
            Array.Copy(bytes, offset, part.Data, 0, part.DataSize);
            list.Add(part);
        }
        return true;
    }
}
