/*
 * Runs one card battle scene as a per-frame state machine. Update handles, in a fixed order, the
 * PvP ping, the summon countdown, waits on the network, the early end of the summon phase, one
 * queued summon per second and queued PvP results, then calls Battle, RenderMana and
 * EnemyRenderMana. Battle moves battleState from the intro cinema and stage start into a READY
 * summon phase, then a battle phase where field units attack one at a time, and finally the stage
 * end, which reports or shows the result. Both sides draw from card lists into hand slots and
 * spend mana to place cards through CardSummon into position lists, with separate casting slots
 * for magic. The opponent is either a timer-driven local AI or, in pvpMode, server packets handled
 * by the NET_ methods, whose results PvPCardUse applies in order. Scene indices 5 to 8 add
 * scripted tutorial steps on top of the same flow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleLogic : MonoBehaviour {

    /// <summary>
    /// States that Battle switches on each frame. The usual path is STAGE_START,
    /// STAGE_START_CINEMA, READY, BATTLE_START_READY, BATTLE_START, BATTLE_START_CINEMA, then
    /// CHECK_WAITING_CARD, USING_ATT_UNIT_CARD, USING_ATT_UNIT_CARD_CINEMA and DESTROY for each
    /// attacking unit, until BattleEnd sends the flow back to READY. INTRO and OUTRO play scenario
    /// talk, and STAGE_END_CINEMA and STAGE_END close the game. Battle has no case for NONE, so
    /// NONE parks the flow while the game waits on the server or after the end.
    /// </summary>
    public enum eBattleState
    {
        NONE,

        INTRO,

        STAGE_START,
        STAGE_START_CINEMA,
        READY,
        BATTLE_START_READY,
        BATTLE_START,
        BATTLE_START_CINEMA,
        CHECK_WAITING_CARD,
        USING_ATT_UNIT_CARD,
        USING_ATT_UNIT_CARD_CINEMA,
        DESTROY,

        OUTRO,
        STAGE_END_CINEMA,
        STAGE_END


    }

    [HideInInspector] public GameObject GameOverUI;
    [HideInInspector] public Text gameoverText;


    /// <summary>
    /// Effect player found by object name in Start. It is used for one-shot effects such as
    /// hurry-up, shuffle and ready, and for button feedback.
    /// </summary>
    EffInfo cEffInfo;

    /// <summary>
    /// Localized text source taken from the God-tagged object in Start. It supplies hero talk
    /// lines, UI messages, card names and skill descriptions.
    /// </summary>
    [HideInInspector] public LocalDesc cLocalDesc;
    /// <summary>
    /// Set by SetPopView and BtnSurenderOK, cleared by ReleasePopView, and read by other code
    /// through GetPopViewing.
    /// </summary>
    [HideInInspector] public bool PopViewing;
    [HideInInspector] public GameObject popViewBG;

    GameData cGameData;

    #region 유저 마나 관련정보
    /// <summary>
    /// User's spendable mana for the current round. CardSummon subtracts card costs without
    /// checking them, so callers such as CheckSummon and the auto-play checks compare Cost against
    /// Mana first. The tutorial branches in Battle read exact values of Mana and MaxMana to decide
    /// which hint to show.
    /// </summary>
    public int Mana;
    /// <summary>
    /// Round mana cap. It starts at 0 and grows by one in each MaxManaUp, so the first round has 1,
    /// the second 2, and so on up to 10 plus extraMaxMana.
    /// </summary>
    [HideInInspector] public int MaxMana;
    /// <summary>
    /// One-shot bonus that MaxManaUp adds on top of the refill and then sets back to 0. Apart from
    /// that it is only shown, by ChangeRenderMana.
    /// </summary>
    [HideInInspector] public int extraMana;
    /// <summary>
    /// Raises the cap in MaxManaUp. With extraMaxMana 2, MaxMana can keep growing up to 12.
    /// </summary>
    [HideInInspector] public int extraMaxMana;
    [HideInInspector] public Text ManaText;
    [HideInInspector] public GameObject effManaUP;
    [HideInInspector] public GameObject effManaUse;
    /// <summary>
    /// Summon-phase timer that RenderMana compares with increaseManaTime. Once ManaETime reaches it
    /// during READY outside pvpMode, the battle phase is forced. Within this class it is only reset
    /// by MaxManaUp and jumped to the limit by Update once both sides are ready, so outside PvP
    /// that jump is what ends READY.
    /// </summary>
    [HideInInspector] public float ManaETime;
    [HideInInspector] public float increaseManaTime = 10;

    /// <summary>
    /// Slider used as a summon-phase countdown in pvpMode and pvpInPvEing. It is refilled to
    /// pvpSummonLimitMaxTime at each turn start, drained in Update during READY, capped at 10 once
    /// someone readies, and set to 0 when the server starts the battle scene.
    /// </summary>
    [HideInInspector] public Slider pvpSummonLimitTime;
    /// <summary>
    /// Full countdown length in seconds. Start also uses it as the slider's maxValue, so a refill
    /// shows as a full bar.
    /// </summary>
    [HideInInspector] private float pvpSummonLimitMaxTime = 45;

    [HideInInspector] public Text deckCntText;
    [HideInInspector] public Text hancCardCntText;
    [HideInInspector]
    public GameObject effHurryUp;
    [HideInInspector]
    public Image manaBarFillImage;
    #endregion
    #region AI 마나 관련정보
    /// <summary>
    /// Enemy's spendable mana, handled the same way as Mana. CardSummon subtracts enemy costs here
    /// when bEnemy is true, and the enemy AI checks it against card costs before summoning.
    /// </summary>
    public int EnemyMana;
    [HideInInspector]
    public int EnemyMaxMana;
    [HideInInspector]
    public int enemyExtraMana;
    [HideInInspector]
    public int enemyExtraMaxMana;
    [HideInInspector]
    public Text EnemyManaText;
    [HideInInspector]
    public GameObject effEnemyManaUP;
    [HideInInspector]
    public GameObject effEnemyManaUse;
    [HideInInspector]
    public float EnemyManaETime;
    /// <summary>
    /// EnemyManaETime is advanced every READY frame by EnemyRenderMana and pushed to
    /// EnemyIncreaseManaTime by EnemyReady and Update. MaxManaUp resets it to 0 each round.
    /// </summary>
    [HideInInspector]
    public float EnemyIncreaseManaTime = 30;

    [HideInInspector]
    public Text EnemyDeckCntText;
    [HideInInspector]
    public Text EnemyHancCardCntText;

    /// <summary>
    /// Behaviour of the local enemy AI for one READY phase, rolled by EnemyRenderMana while it is
    /// NONE. FAST summons after a 1 second wait and NORMAL after 3. USERSUMMON places nothing on
    /// its own timer and instead answers each user summon through EnemyDecideTypeUserSummonAI. PVP
    /// disables local summoning because the server sends the opponent's moves.
    /// </summary>
    public enum eEnemyDecideType
    {
        NONE,
        FAST,
        NORMAL,
        USERSUMMON,
        PVP
    }
    /// <summary>
    /// EnemyReady sets this back to NONE, except in PVP, so the next READY phase rolls a new
    /// behaviour.
    /// </summary>
    eEnemyDecideType enemyDecideType = eEnemyDecideType.NONE;

    /// <summary>
    /// Enemy summon interval. EnemyRenderMana calls EnemySummonAI each time enemyDecideETime passes
    /// enemyDecideTime and then restarts the count. FAST, NORMAL and UserReady overwrite the
    /// interval, and MaxManaUp resets the elapsed part each round.
    /// </summary>
    float enemyDecideETime;
    float enemyDecideTime = 3f;
    /// <summary>
    /// Auto-play interval for the user. While autoPlaying is on, RenderMana calls UserSummonAI
    /// every userDecideTime seconds, 2 by default.
    /// </summary>
    float userDecideETime;
    float userDecideTime = 2f;

    /// <summary>
    /// Idle chatter. When the enemy has been quiet for enemyBoringTalkTime seconds of READY,
    /// EnemyRenderMana shows a boring line. Both that line and TalkEnemyReady restart the count.
    /// </summary>
    float enemyBoringTalkETime;
    float enemyBoringTalkTime = 10f;
    #endregion

    [HideInInspector] public eBattleState battleState;
    [HideInInspector] public Text notice;

    /// <summary>
    /// Position whose unit attacks next. WaitingCardSelect sets it from fieldUnitList in the battle
    /// phase, and Update sets it from summonUnitList for a freshly summoned unit. UsingAttUnitCard
    /// and the two target choosers read it.
    /// </summary>
    GameObject attackPosSelectCard;

    /// <summary>
    /// Target position picked by UsingAttUnitCard. It is cleared at the start of every selection,
    /// so a stale target is never reused.
    /// </summary>
    [HideInInspector] public GameObject defPosSelectCard;

    /// <summary>
    /// Shared timer for several states. STAGE_START waits 0.1 of stageStartCinemaTime,
    /// STAGE_START_CINEMA and BATTLE_START_READY wait the full second, and BATTLE_START_CINEMA
    /// waits half of it. Each state resets it to 0 when it moves on, so only one of these states
    /// may use it at a time.
    /// </summary>
    float stageStartCinemaETime;
    float stageStartCinemaTime = 1f;

    /// <summary>
    /// Pause in USING_ATT_UNIT_CARD_CINEMA after an attack starts. Only after this pause does
    /// DESTROY remove the cards flagged as dead.
    /// </summary>
    float UsingUnitCinemaETime;
    float UsingUnitCinemaTime = 1.5f;

    /// <summary>
    /// Pause in STAGE_END before the result is sent to the server or shown.
    /// </summary>
    float endCinemaETime;
    float endCinemaTime = 3f;

    /// <summary>
    /// Hand slots for each side. Each slot holds a HandCard whose Card is null while the slot is
    /// empty. The draw, shuffle, AI and count code all test that null.
    /// </summary>
    [HideInInspector] public List<GameObject> userHandSlotList;
    [HideInInspector] public List<GameObject> enemyHandSlotList;
    [HideInInspector] public GameObject cardRenderInfo;
    [HideInInspector] public GameObject battleUnitCard;
    [HideInInspector] public GameObject battleMagicCard;
    /// <summary>
    /// Card pool used by SetEnemyCardList for 30 random picks when no mode flag matches.
    /// </summary>
    [HideInInspector] public List<GameObject> CardInfoList;
    /// <summary>
    /// User draw pile. SetUserCardList fills it with 30 deck cards, SetCardHandSlot removes drawn
    /// cards, and Shuffle appends returned hand cards. Its Count is the deck number shown on
    /// screen.
    /// </summary>
    public List<GameObject> userCardInfoList;
    /// <summary>
    /// Enemy draw pile, built by SetEnemyCardList or copied from enemyDeckList in PvP and drawn by
    /// SetEnemyCardHandSlot. Its Count is shown as the enemy deck number.
    /// </summary>
    public List<GameObject> enemyCardInfoList;


    /// <summary>
    /// Time spent on the current talk line. After scenarioCinemaTime the next button appears, and
    /// once the button is up, 3 more seconds advance the line on their own.
    /// </summary>
    float scenarioCinemaETime;
    float scenarioCinemaTime = 0.2f;

    public bool pvpMode;
    /// <summary>
    /// Game id received in NET_CS_PUSH_PVP_START. The turn, card, ready and result handlers drop
    /// any message with a different id, and outgoing PvP requests carry this id.
    /// </summary>
    private int pvpGameIdx;
    /// <summary>
    /// Hand slot of the user's pending PvP card. CheckSummon stores it when sending the use-card
    /// request, and PvPCardUse plays that slot's card when the server echoes the request back, then
    /// clears it.
    /// </summary>
    private GameObject pvpSummonHandSlotReady;

    [HideInInspector] public Canvas recvNetUI;
    /// <summary>
    /// True unless the server names the other player as first striker. At each position index it
    /// decides whether the user's or the enemy's unit enters fieldUnitList first.
    /// </summary>
    bool lowestUser = true;
    /// <summary>
    /// Set once a PvP request has been pending longer than recvNetTime seconds. While it is set the
    /// waiting UI stays up, until a reply or the end of sending calls ResetPvPWaiting.
    /// </summary>
    bool longTimeRecvNet;
    float recvNetETime;
    float recvNetTime = 2;

    public bool heroWarMode;
    [HideInInspector] public Text heroWarLvText;
    public bool normalMode = true;
    public bool mirrorBattleMode;
    public bool scenarioPlay;
    public GameObject scenarioInfo;
    public GameObject outroScenarioInfo;

    /// <summary>
    /// Cards that the scene 5 tutorial places on enemy positions 0 to 6, 8 and 9 to end that stage.
    /// Entries 0 to 8 are read, so the list needs at least nine.
    /// </summary>
    [HideInInspector] public List<GameObject> tuto1FinSummonMonList;

    /// <summary>
    /// Hint timer reused by the tutorial READY branches. Each branch compares it with a multiple of
    /// tutoUIShowReadyTime, 1.5 seconds, and some branches reset it when they finish.
    /// </summary>
    float tutoUIShowReadyETime;
    float tutoUIShowReadyTime = 1.5f;
    /// <summary>
    /// Delay at the start of each tutorial READY phase. READY returns early until this passes 1.3
    /// seconds, and BattleEnd resets it for the next round.
    /// </summary>
    float tutoUIShowTermETime;
    float tutoUIShowTermTime = 1.3f;

    [HideInInspector] public GameObject battleBtnTuto;
    [HideInInspector] public Text battleBtnTutoText;

    [HideInInspector] public GameObject ActingSummonTuto;
    [HideInInspector] public Text actingSummonTutoText;

    [HideInInspector] public GameObject AttackTuto1;
    [HideInInspector] public Text attackTutoText;

    /// <summary>
    /// In scene 5, lets the ready-button hint show only once. After that the branch waits for the
    /// second round instead.
    /// </summary>
    bool checkBattleBtnTuto = true;

    [HideInInspector] public GameObject ActingSummonTuto2;
    [HideInInspector] public Text actingSummonTutoText2;

    [HideInInspector] public GameObject AttackTuto2;
    [HideInInspector] public Text attackTutoText2;

    [HideInInspector] public GameObject StageFinTuto;
    [HideInInspector] public Text stageFinTutoText;

    /// <summary>
    /// Gate for the per-round tutorial steps in scenes 6 to 8. A step clears it when done, so it
    /// does not replay in the same round, and BATTLE_START_READY sets it again for the next round.
    /// </summary>
    bool checkTutoTickTrue = true;

    [HideInInspector] public GameObject ManaBaseTuto;
    [HideInInspector] public GameObject ManaUseTuto;
    [HideInInspector] public GameObject ManaFillTuto;
    [HideInInspector] public GameObject ManaEmptyTuto;

    [HideInInspector] public Text ManaBaseTutoText;
    [HideInInspector] public Text ManaUseTutoText;
    [HideInInspector] public Text ManaFillTutoText;
    [HideInInspector] public Text ManaEmptyTutoText;

    [HideInInspector] public GameObject DefSummonTuto;
    [HideInInspector] public Text DefSummonTutoText;
    [HideInInspector] public GameObject PosTuto;

    [HideInInspector] public GameObject HeroAllAttackScenarioCinema;

    [HideInInspector] public List<GameObject> HeroAllAttackSummonCard;

    [HideInInspector] public GameObject FinTutoBossMagicReadyEff;
    [HideInInspector] public GameObject FinTutoBossMagicFireEff;
    [HideInInspector] public GameObject TutoFinCinema;
   
    [HideInInspector] public Button reTryBtn;
    [HideInInspector]public Button nextStageBtn;
    /// <summary>
    /// Cards placed before the first round, indexed by position. Outside scenarios SummonFTurn
    /// overwrites the heroPosNum entry with the hero of the selected deck.
    /// </summary>
    public List<GameObject> userFTurnSummonCard;
    /// <summary>
    /// Enemy opening cards indexed by position. Every entry is summoned only in the fallback mode,
    /// while heroWarMode reads just its hero entry.
    /// </summary>
    public List<GameObject> enemyFTurnSummonCard;

    [HideInInspector] public GameObject talk;
    [HideInInspector] public Text talkText;
    [HideInInspector] public GameObject enemyTalk;
    [HideInInspector] public Text enemyTalkText;
    [HideInInspector] public GameObject heroBG;
    [HideInInspector] public GameObject enemyHeroBG;
    GameObject heroAniBG;
    GameObject enemyHeroAniBG;

    [HideInInspector] public Button nextCinemaClickBtn;
    [HideInInspector] public GameObject helpBG;

    /// <summary>
    /// Slots where cast magic waits until it resolves. CardSummon takes the first free slot on the
    /// caster's side, and a magic play fails with false when every slot is in use.
    /// </summary>
    [HideInInspector] public List<GameObject> userCastingList;
    [HideInInspector] public List<GameObject> enemyCastingList;
    /// <summary>
    /// Field positions of each side, indexed by position number. The rest of the class relies on
    /// these roles: 0 to 2 defence, 3 onward attack, 7 hero and 9 support. userList and enemyList
    /// are walked with the same index in several loops, so they must have the same length.
    /// </summary>
    [HideInInspector] public List<GameObject> enemyList;
    [HideInInspector] public List<GameObject> userList;
    [HideInInspector] public List<GameObject> enemyUnitPosList;
    [HideInInspector] public List<GameObject> userUnitPosList;

    [HideInInspector] public Button readyBtn;
    [HideInInspector] public Button shuffleBtn;
    [HideInInspector] public Button autoBtn;
    /// <summary>
    /// Auto-play toggle set by BtnAuto. While it is on, RenderMana places user cards through
    /// UserSummonAI and presses ready once the field is full.
    /// </summary>
    [HideInInspector] private bool autoPlaying = false;
    [HideInInspector] public GameObject effAutoingBtn;
    [HideInInspector] public Button fastBtn;
    /// <summary>
    /// When true, Time.timeScale is fastSpeed. Start, BtnFast and ReleasePopView all apply it, and
    /// PvP modes force it on.
    /// </summary>
    [HideInInspector] public bool fastPlaying = false;
    [HideInInspector] public GameObject effFastingBtn;
    [HideInInspector] public GameObject hero;
    [HideInInspector] public GameObject enemyHero;

    /// <summary>
    /// Ready flags for the current summon phase. When both are true and no summon is queued, Update
    /// ends READY. RenderMana's forced transition and each PvP turn start clear them.
    /// </summary>
    [HideInInspector] bool userReadyOk = false;
    [HideInInspector] bool enemyReadyOk = false;

    /// <summary>
    /// After the user readies outside PvP, EnemyRenderMana forces the enemy ready once this exceeds
    /// userReadyWaitingTime, 7 seconds.
    /// </summary>
    float userReadyWaitingETime;
    float userReadyWaitingTime = 7f;

    [HideInInspector] public GameObject effUserReadyZone;
    [HideInInspector] public GameObject effEnemyReadyZone;

    [HideInInspector] public GameObject userReadyBG;
    [HideInInspector] public GameObject enemyReadyBG;

    /// <summary>
    /// When false, draws take index 0 of the pile instead of a random index, so hands come out in
    /// list order.
    /// </summary>
    public bool randomSetHandCard = true;
    public bool randomSetEnemyHandCard = true;

    float fastSpeed = 1.5f;
    /// <summary>
    /// Outcome set by GameOver or by the PvP result and surrender handlers. The end cinema,
    /// portraits and result screens read it.
    /// </summary>
    bool bWin;

    string userLoseText;
    string enemyLoseText;

    UserData userData;
    ALLCardInfo allCardData;


    /// <summary>
    /// Shown round number. STAGE_START_CINEMA and BattleEnd increment it, the PvP turn start
    /// overwrites it with the server's turn, and it is sent with turn and scene-end packets.
    /// </summary>
    int roundCnt;
    /// <summary>
    /// Spacing of queued summons. Update takes one entry from summonUnitList each time this passes
    /// summonAttackTime, which is 1 second.
    /// </summary>
    float summonAttackETime;
    float summonAttackTime = 1f;
    /// <summary>
    /// First-in, first-out queue of positions whose new unit or cast magic still has to act.
    /// CardSummon fills it and Update drains it. While it is not empty, READY is not ended early
    /// and PvP card results are held back.
    /// </summary>
    [HideInInspector] public List<GameObject> summonUnitList;
    /// <summary>
    /// Summon counter passed to each new unit. After the opening summons it goes back to 0, while
    /// the two heroes keep the fixed orders 90000 and 90001.
    /// </summary>
    int unitSummonOrderNum = 0;
    /// <summary>
    /// Attack order of the current battle phase. fieldUnitOrdering appends only positions above
    /// defencePosEndNum, and WaitingCardSelect consumes it from the front.
    /// </summary>
    List<GameObject> fieldUnitList;

    #region Pos

    [HideInInspector]
    public int defencePosStartNum = 0;
    [HideInInspector]
    public int defencePosEndNum = 2;
    [HideInInspector]
    public int attackPosStartNum = 3;
    [HideInInspector]
    public int supportPosNum = 9;
    [HideInInspector]
    public int heroPosNum = 7;
    /// <summary>
    /// Offset used in PvP to address the other side. A CardPosition of 10 or more means index
    /// CardPosition minus 10 in the opponent's list, so 13 means index 3 over there. CheckSummon
    /// sends i plus 10 for the same reason.
    /// </summary>
    [HideInInspector]
    int enemyPosPivot = 10;
    #endregion
     

    [HideInInspector] public Text rewardCPText;
    [HideInInspector] public Text rewardGPText;
    [HideInInspector] public Text rewardSGPText;
    [HideInInspector] public Text rewardArenaPointText;
    [HideInInspector] public Canvas rewardUI;
    [HideInInspector] public GameObject battleNoticeUI;

    public Image surenderBox;
    public Text surenderBoxText;
    public Text surenderOkText;
    public Text surenderNoText;

    Net cNet;
    [HideInInspector] public GameObject cutUser;
    [HideInInspector] public GameObject cutEnemy;

    [HideInInspector] public GameObject roundTextAni;

    [HideInInspector] public Image topCardInfoUnitSkill;
    [HideInInspector] public Image topCardInfoUnitSkillImage;
    [HideInInspector] public Text topCardInfoUnitSkillAP;
    [HideInInspector] public Text topCardInfoUnitSkillDP;
    [HideInInspector] public Text topCardInfoUnitSkillHP;
    [HideInInspector] public Image topCardInfoUnitSkillType;
    [HideInInspector] public Text topCardInfoUnitSkillNameText;
    [HideInInspector] public Text topCardInfoUnitSkillText;
    [HideInInspector] public Text topCardInfoUnitSkillDesc;
    [HideInInspector] public Image topCardInfoUnit;
    [HideInInspector] public Image topCardInfoUnitImage;
    [HideInInspector] public Text topCardInfoUnitAP;
    [HideInInspector] public Text topCardInfoUnitDP;
    [HideInInspector] public Text topCardInfoUnitHP;
    [HideInInspector] public Text topCardInfoUnitNameText;
    [HideInInspector] public Image topCardInfoMagic;
    [HideInInspector] public Image topCardInfoMagicImage;
    [HideInInspector] public Text topCardInfoMagicName;
    [HideInInspector] public Text topCardInfoMagicDesc;

    /// <summary>
    /// Counts down to the next keep-alive packet, which Update sends every 4 seconds in pvpMode.
    /// </summary>
    float pingTime = 0;
    /// <summary>
    /// Set when the server starts the battle scene while summons are still queued. Update moves to
    /// BATTLE_START_READY once both summonUnitList and pvpSummonCardList are empty.
    /// </summary>
    bool pvpModeReadyBattleStart;

    /// <summary>
    /// Server card results still to apply, oldest first. PvPCardUse handles only the first entry
    /// per call.
    /// </summary>
    List<sCS_PVP_USE_CARD_RESULT> pvpSummonCardList = null;

    /// <summary>
    /// When set, user units skip their attack in UsingAttUnitCard, and actForbidEUnit does the same
    /// for enemy units. MaxManaUp clears both each round, so a block lasts at most until the next
    /// round.
    /// </summary>
    [HideInInspector] public bool actForbidUnit;
    [HideInInspector] public bool actForbidEUnit;

    void Start () {
        // Time.timeScale carries over between scene loads, so it is reset here. Fast mode is
        // applied again at the end of Start.
        Time.timeScale = 1f;

        cEffInfo = GameObject.Find("EffInfo").GetComponent<EffInfo>();

        // Shared game services live on the object tagged God. Every lookup below uses that tag, so
        // the object must exist before this scene starts.
        userData = GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();
        cLocalDesc = GameObject.FindGameObjectWithTag("God").GetComponent<LocalDesc>();
        cGameData = GameObject.FindGameObjectWithTag("God").GetComponent<GameData>();
        allCardData = GameObject.FindGameObjectWithTag("God").GetComponent<ALLCardInfo>();
        cNet = GameObject.FindGameObjectWithTag("God").GetComponent<Net>();
        userData.SetPvPPossibleState(false);
        cGameData.SoundPlayBattleBGM();

        rewardGPText.text = "0";
        rewardCPText.text = "0";
        rewardSGPText.text = "0";
        readyBtn.gameObject.SetActive(false);
        shuffleBtn.gameObject.SetActive(false);

        // These lists must exist before SummonFTurn runs, because it calls CardSummon and
        // SortFieldUnitAttackOrder, which touch them.
        summonUnitList = new List<GameObject>();
        fieldUnitList = new List<GameObject>();
        pvpSummonCardList = new List<sCS_PVP_USE_CARD_RESULT>();
        // Places the heroes and opening cards and sets hero and enemyHero. The lose-text lookups
        // below read both references, so this call has to come first.
        SummonFTurn();

        // 마나 최초 하나 부여
        Mana = 1;
        // Both sides start showing 1/1 while MaxMana is still 0. The first MaxManaUp, in
        // STAGE_START_CINEMA or at the PvP turn start, raises MaxMana to 1 and refills Mana to 1.
        EnemyMana = 1;
        ManaText.text = Mana + "/" + Mana;
        EnemyManaText.text = EnemyMana + "/" + EnemyMana;

        // The enemy deck is built locally only outside PvP. In PvP it is copied from
        // userData.enemyDeckList further down.
        SetUserCardList();
        if (!pvpMode)
        {
            SetEnemyCardList();
        }
        // Lose texts are looked up once here by hero card index and reused by STAGE_END_CINEMA.
        userLoseText = cLocalDesc.GetLoseText(hero.GetComponent<UnitAI>().cCardInfo.CardIdx);
        enemyLoseText = cLocalDesc.GetLoseText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);

        fastPlaying = userData.GetFastBattle();

        // Exactly one starting state is chosen. Scenarios open with the INTRO cinema, PvP waits in
        // NONE until NET_CS_PUSH_PVP_START sets STAGE_START, and every other mode starts the stage
        // right away. Both PvP-style branches hide the auto and fast buttons, force fast play and
        // show the blue countdown bar.
        if (scenarioPlay)
        {
            battleState = eBattleState.INTRO;
            readyBtn.gameObject.SetActive(false);
            enemyDecideTime = 2f;
            autoBtn.gameObject.SetActive(false);
        }
        else if (pvpMode)
        {
            battleState = eBattleState.NONE;
            autoBtn.gameObject.SetActive(false);
            fastBtn.gameObject.SetActive(false);
            fastPlaying = true;
            pvpSummonLimitTime.maxValue = pvpSummonLimitMaxTime;
            manaBarFillImage.color = new Color(0f, 0f, 1f);
            pvpSummonLimitTime.gameObject.SetActive(true);

            userData.PvPCallBaxReset();
        }
        else if (userData.pvpInPvEing)
        {
            battleState = eBattleState.STAGE_START;
            autoBtn.gameObject.SetActive(false);
            fastBtn.gameObject.SetActive(false);
            fastPlaying = true;
            enemyDecideTime = 2f;
            pvpSummonLimitTime.maxValue = pvpSummonLimitMaxTime;
            manaBarFillImage.color = new Color(0f, 0f, 1f);
            pvpSummonLimitTime.gameObject.SetActive(true);
        }
        else
        {
            battleState = eBattleState.STAGE_START;
        }
        
        

        if (heroWarMode)
        {
            heroWarLvText.gameObject.SetActive(true);
            heroWarLvText.text = "HERO WAR LV " + userData.GetHeroWarModeLv();
        }
        // In PvP the enemy pile is exactly the first 30 entries of enemyDeckList, so that list
        // must hold at least 30 cards.
        if (pvpMode)
        {
            enemyDecideType = eEnemyDecideType.PVP;
            enemyCardInfoList.Clear();
            for (int i = 0; i < 30; i++)
            {
                enemyCardInfoList.Add(userData.enemyDeckList[i]);
            }
        }
        deckCntTextRender();
        // The fast-mode marker only shows in modes whose fast button is visible, but the speed-up
        // itself applies in every mode where fastPlaying is true.
        if (fastPlaying)
        {
            if (!pvpMode && !userData.pvpInPvEing)
            {
                effFastingBtn.gameObject.SetActive(true);
            }
            Time.timeScale = fastSpeed;
        }
    }












    /// <summary>
    /// Highlights where a dragged card may be dropped. For a unit card, every empty user position
    /// lights up with the card's skill. For buff magic, every targeted user position lights up. For
    /// any other magic, every targeted enemy position lights up. Magic with magicTargetHeroForbid
    /// skips positions holding a hero.
    /// </summary>
    public void EffHelpPosShow(CardInfo card)
    {
        if (card.cardType == eCardType.UNIT)
        {
            for (int _pos = 0; _pos < userList.Count; _pos++)
            {
                if (!userList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                {
                    userList[_pos].GetComponent<BattlePosInfo>().ShowHelpPos(true, card.unitSkill);
                }
            }
        }
        else if (card.cardType == eCardType.MAGIC && card.effCastingType == eEFFCastingType.BUFF)
        {
            for (int _pos = 0; _pos < userList.Count; _pos++)
            {
                if (userList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                {
                    if (userList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero)
                    {
                        if (card.magicTargetHeroForbid == true)
                        {
                            continue;
                        }
                    }

                    userList[_pos].GetComponent<BattlePosInfo>().ShowHelpPos(false, eUnitSkill.NONE);
                }
            }

        }
        else if (card.cardType == eCardType.MAGIC)
        {
            for (int _pos = 0; _pos < enemyList.Count; _pos++)
            {
                if (enemyList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                {

                    if (enemyList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero)
                    {
                        if (card.magicTargetHeroForbid == true)
                        {
                            continue;
                        }
                    }
                    enemyList[_pos].GetComponent<BattlePosInfo>().ShowHelpPos(false, eUnitSkill.NONE);
                }
            }
        }
    }

    /// <summary>
    /// Clears every highlight on both sides. The loop indexes enemyList with userList's count, so
    /// the two lists must have the same length.
    /// </summary>
    public void EffHelpPosReset()
    {
        for (int i = 0; i < userList.Count; i++)
        {
            userList[i].GetComponent<BattlePosInfo>().HideHelpPos();
            enemyList[i].GetComponent<BattlePosInfo>().HideHelpPos();
        }
    }

    /// <summary>
    /// Puts each unit still waiting to attack into its ready pose. bSelectWaiting is set by
    /// fieldUnitOrdering. Only indices above 2, outside the defence row, also get the position's
    /// ready marker.
    /// </summary>
    void EffReadyUnitShow(List<GameObject> list)
    {
        for (int _pos = 0; _pos < list.Count; _pos++)
        {
            if (list[_pos].GetComponent<BattlePosInfo>().bSelectWaiting)
            {
                list[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().BattleReady();
                if (_pos > 2)
                {
                    list[_pos].GetComponent<BattlePosInfo>().SetReadyState();
                }
            }
        }
    }
    /// <summary>
    /// Advances one talk line. It hides the button and both bubbles and deletes the current line.
    /// When no line and no help image remain, it leaves the cinema: from OUTRO to STAGE_END_CINEMA,
    /// and from any other state to STAGE_START, swapping in outroScenarioInfo so a later win plays
    /// the outro lines.
    /// </summary>
    public void NextCinemaBtnClick()
    {
        nextCinemaClickBtn.gameObject.SetActive(false);
        scenarioInfo.GetComponent<ScenarioCinemaInfo>().DeleteScenarioCinema();
        talk.SetActive(false);
        enemyTalk.SetActive(false);
        scenarioCinemaETime = 0;

        if (!scenarioInfo.GetComponent<ScenarioCinemaInfo>().CheckRemainCinema() && scenarioInfo.GetComponent<ScenarioCinemaInfo>().GetHelpBG() == null)
        {
            helpBG.GetComponent<SpriteRenderer>().sprite = null;
            helpBG.SetActive(false);
            popViewBG.SetActive(false);

            if (battleState == eBattleState.OUTRO)
            {
                battleState = eBattleState.STAGE_END_CINEMA;
            }
            else
            {
                battleState = eBattleState.STAGE_START;
                // 첫번째 히로인 전투 이후
                scenarioInfo = outroScenarioInfo;

                // Scene indices 5 to 8 form the tutorial range checked throughout this class.
                // There the tutorial steps in READY decide when the ready button appears.
                if (5 <= Application.loadedLevel && 8 >= Application.loadedLevel)
                {
                    //튜토리얼 씬 일 때
                    readyBtn.gameObject.SetActive(false);
                }
                else
                {
                    readyBtn.gameObject.SetActive(true);
                }
            }

        }

    }
    /// <summary>
    /// Runs every frame in INTRO and OUTRO. While the next button is visible it only counts toward
    /// a 3 second auto-advance. Otherwise it shows a help image once the lines run out, or puts the
    /// current line in the user's or the enemy's bubble, and reveals the next button after
    /// scenarioCinemaTime.
    /// </summary>
    void StartScenarioCinema()
    {
        if (nextCinemaClickBtn.IsActive())
        {
            scenarioCinemaETime += Time.deltaTime;
            if (scenarioCinemaETime > 3)
            {
                NextCinemaBtnClick();
            }
            return;
        }
        ScenarioCinemaInfo cScenarioCinemaInfo = scenarioInfo.GetComponent<ScenarioCinemaInfo>();

        // Specific talk numbers trigger scripted effects of the final tutorial sequence. This one
        // turns on the boss's magic-ready effect.
        if (cScenarioCinemaInfo.GetTalkNum() == 41010)
        {
            FinTutoBossMagicReadyEff.SetActive(true);
        }


        if (!cScenarioCinemaInfo.CheckRemainCinema())
        {
            // With no lines left but a help image pending, the image is shown and DeleteHelpBG is
            // called. That lets the closing check in NextCinemaBtnClick pass on the next click.
            if (cScenarioCinemaInfo.GetHelpBG() != null)
            {
                popViewBG.SetActive(true);
                helpBG.SetActive(true);
                helpBG.GetComponent<SpriteRenderer>().sprite = cScenarioCinemaInfo.GetHelpBG();
                cScenarioCinemaInfo.DeleteHelpBG();
                return;
            }
        }
        else
        {
            if (cScenarioCinemaInfo.GetUser())
            {
                // Hides the animated portrait created by HeroBGSet so the static talk sprite shows
                // during the cinema.
                if (heroAniBG && heroAniBG.activeSelf)
                {
                    heroAniBG.gameObject.SetActive(false);
                }
                heroBG.GetComponent<SpriteRenderer>().sprite = cScenarioCinemaInfo.GetTalkChr();
                talkText.text = cScenarioCinemaInfo.GetTalk();
                talk.SetActive(true);

                // This talk number switches to the final tutorial scene. It pushes the hero to the
                // right at speed 7, swaps the boss effects and sets scenarioCinemaTime so high
                // that the next button never appears in practice.
                if (cScenarioCinemaInfo.GetTalkNum() == 41040)
                {
                    TutoFinCinema.SetActive(true);
                    hero.GetComponent<UnitAI>().TutoFinSetHeroImage();
                    hero.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right * 7);
                    FinTutoBossMagicReadyEff.SetActive(false);
                    FinTutoBossMagicFireEff.SetActive(true);
                    scenarioCinemaTime = 100000000f;
                }
            }
            else
            {
                enemyHeroBG.GetComponent<SpriteRenderer>().sprite = cScenarioCinemaInfo.GetTalkChr();
                enemyTalkText.text = cScenarioCinemaInfo.GetTalk();
                enemyTalk.SetActive(true);
            }
        }

        // Time is counted only after a line is shown, so each line stays at least
        // scenarioCinemaTime before the button can appear.
        scenarioCinemaETime += Time.deltaTime;
        if (scenarioCinemaETime > scenarioCinemaTime)
        {
            nextCinemaClickBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Freezes the game with timeScale 0 while a popup is open. ReleasePopView later restores
    /// either 1 or fastSpeed.
    /// </summary>
    public void SetPopView()
    {
        PopViewing = true;
        popViewBG.SetActive(true);
        Time.timeScale = 0f;
    }
    public void ReleasePopView()
    {
        PopViewing = false;
        popViewBG.SetActive(false);
        Time.timeScale = fastPlaying ? fastSpeed : 1f;
    }

    public bool GetPopViewing()
    {
        return PopViewing;
    }

    /// <summary>
    /// Records the outcome and picks the ending path. A scenario win first plays the outro cinema,
    /// going through OUTRO and then to STAGE_END_CINEMA via NextCinemaBtnClick. Every other case
    /// goes straight to STAGE_END_CINEMA.
    /// </summary>
    public void GameOver(bool win)
    {
        bWin = win;
        if (scenarioPlay)
        {
            if (bWin)
            {
                battleState = eBattleState.OUTRO;
            }
            else
            {
                battleState = eBattleState.STAGE_END_CINEMA;
            }
        }
        else
        {
            battleState = eBattleState.STAGE_END_CINEMA;
        }
    }

    /// <summary>
    /// Clears the slow-network state and hides its UI if it was shown. Every NET_ handler in this
    /// class calls it first, so any reply ends the waiting display.
    /// </summary>
    void ResetPvPWaiting()
    {
        if (longTimeRecvNet)
        {
            recvNetUI.gameObject.SetActive(false);
        }
        recvNetETime = 0f;
        longTimeRecvNet = false;
    }

    /// <summary>
    /// Returns true while Update must stop for a pending PvP request. Once a request has waited
    /// more than recvNetTime, 2 seconds, the waiting UI appears and the check stays true until the
    /// request is no longer sending. At that point it resets and lets that frame run. Outside
    /// pvpMode it returns false unless the long-wait flag is already set.
    /// </summary>
    bool PvpNetCheck()
    {
        if (longTimeRecvNet == true)
        {
            if (pvpMode && !cNet.GetRequestSending())
            {
                ResetPvPWaiting();
                return false;
            }
            else
            {// 아직도 기다리는중임.
                return true;
            }
        }

        if (pvpMode && cNet.GetRequestSending())
        {
            recvNetETime += Time.deltaTime;
            if (recvNetETime > recvNetTime)
            {
                longTimeRecvNet = true;
                recvNetETime = 0f;
                recvNetUI.gameObject.SetActive(true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Per-frame driver. The countdown runs before the network check, so the summon timer keeps
    /// draining during a server stall while all game logic stops. The ready check, the summon queue
    /// and the PvP results all run before Battle, so state changes they make are handled in the
    /// same frame.
    /// </summary>
    void Update()
    {
        if (pvpMode)
        {// 핑알림
            pingTime -= Time.deltaTime;
            if (pingTime < 0f)
            {
                pingTime = 4f;
                cNet.SendPacket((short)1, false);
            }
        }
        // 준비단계에 머무르는 기다리는 시간 상한도 제한
        if (battleState == eBattleState.READY)
        {
            // The countdown runs only in pvpMode and pvpInPvEing. Below 10 seconds an unready user
            // gets the hurry-up effect and a red bar once, because the activeSelf check prevents a
            // repeat. At 0 the user is forced ready.
            if (pvpMode || userData.pvpInPvEing)
            {
                pvpSummonLimitTime.value -= Time.deltaTime;
                if (userReadyOk == false && pvpSummonLimitTime.value < 10f && !effHurryUp.activeSelf)
                {
                    effHurryUp.gameObject.SetActive(true);
                    manaBarFillImage.color = new Color(1f, 0f, 0f);
                    // 그와중에 준비가 안된유저면 경고
                    cEffInfo.PlayEffOnce(this.transform, cEffInfo.EFFManaHurryUp());
                }

                if (pvpSummonLimitTime.value <= 0f)
                {
                    // 강제 준비완료 시~
                    UserReady();
                }
            }
        }

        // 인피니트 딜레이
        if (PvpNetCheck())
        {
            // NET하는중인가.
            return;
        }

        // 양측 준비가 끝났으면  그리고 내려가는 유닛이 없을때 ~ 한턴 쉬어줌 !
        if (CheckAllReady())
        {
            // Both sides are ready and nothing is queued. Pushing both timers to their limits
            // makes RenderMana see ManaETime at the limit and leave READY in this same frame
            // outside PvP.
            if (summonUnitList.Count == 0)
            {
                ManaETime = increaseManaTime;
                EnemyManaETime = EnemyIncreaseManaTime;
            }
        }

        // Queued summons act one per summonAttackTime. A unit entry becomes the attacker and
        // attacks immediately, and a magic entry casts. An entry whose position was emptied
        // meanwhile is dropped without resetting the timer, so the next entry can act on the very
        // next frame.
        if (summonUnitList.Count > 0)
        {
            summonAttackETime += Time.deltaTime;

            if (summonAttackETime > summonAttackTime)
            {
                if (summonUnitList[0].GetComponent<BattlePosInfo>().bUsingPos)
                {
                    if (summonUnitList[0].GetComponent<BattlePosInfo>().cardType == eCardType.UNIT)
                    {
                        attackPosSelectCard = summonUnitList[0];
                        UsingAttUnitCard();
                        // The new unit becomes a valid target only after its own attack has
                        // started.
                        summonUnitList[0].GetComponent<BattlePosInfo>().bTargeted = true;
                    }
                    else if (summonUnitList[0].GetComponent<BattlePosInfo>().cardType == eCardType.MAGIC)
                    {
                        UsingMagicCard(summonUnitList[0]);
                    }

                    summonUnitList.RemoveAt(0);
                    summonAttackETime = 0;
                }
                else
                    summonUnitList.RemoveAt(0);
            }
        }

        // PvP card results are applied only when no local summon is waiting, so the results run in
        // server order after the earlier summons have acted.
        if (summonUnitList.Count == 0 && pvpMode)
        {
            PvPCardUse();
        }
        // 마지막 순서 연출이 수행됐다면 다시 
        if (pvpModeReadyBattleStart && summonUnitList.Count == 0 && pvpSummonCardList.Count == 0)
        {
            pvpModeReadyBattleStart = false;
            battleState = eBattleState.BATTLE_START_READY;
        }

        Battle();
        RenderMana();
        EnemyRenderMana();
    }
    // 항복
    public void BtnSurender()
    {
        // The dialog texts are filled from localization each time, just before the box is shown.
        surenderBoxText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_SURRENDER_BOX_MSG);
        surenderOkText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_SURRENDER_OK_MSG);
        surenderNoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_SURRENDER_NO_MSG);

        surenderBox.gameObject.SetActive(true);
    }
    /// <summary>
    /// Confirms surrender. The state goes to NONE and PopViewing is set. Before the arena tutorial
    /// is cleared, or in scene index 16 or above, it loads scene 2 at once. Otherwise normal PvP
    /// and PvE send a surrender request, whose reply shows the result, and other modes lose locally
    /// through GameOver.
    /// </summary>
    public void BtnSurenderOK()
    {
        battleState = eBattleState.NONE;
        PopViewing = true;

        if (userData.GetTutoArenaClear() == 0 || Application.loadedLevel >= 16)
        {
            Application.LoadLevel(2);
            return;
        }

        if (normalMode && pvpMode)
        {//(sCS_ARENA_PVP_SURRENDER_REQUEST)
            sCS_ARENA_PVP_SURRENDER_REQUEST req = new sCS_ARENA_PVP_SURRENDER_REQUEST();
            req.PVPGameIndex = pvpGameIdx;
            req.MyUserIndex = userData.userIdx;
            cNet.SendPacket(req, (short)PacketProtocol.CS_ARENA_PVP_SURRENDER_REQUEST);
        }
        else if (normalMode && !pvpMode)
        {
            cNet.SendPacket((short)PacketProtocol.CS_ARENA_PVE_SURRENDER_REQUEST);
        }
        else
        {
            GameOver(false);
        }
    }
    public void BtnSurenderNO()
    {
        surenderBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the result screen at normal speed with GP and CP rewards, and arena points reading 0.
    /// For PvP games while the arena play count is at most 10, the arena-point line becomes a
    /// localized win or loss message instead.
    /// </summary>
    void ArenaGameFinRewardRender(int rewardGP, int rewardCP, bool bPvP)
    {
        Time.timeScale = 1f;
        GameOverUI.SetActive(true);
        rewardUI.gameObject.SetActive(true);
        rewardGPText.text = rewardGP.ToString();
        rewardCPText.text = rewardCP.ToString();
        rewardArenaPointText.text = "0";

        if (bWin)
        {
            gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG);
            if (bPvP && 10 >= userData.GetArenaPlayCnt())
                rewardArenaPointText.text = cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENAPOINT_PVP_WIN);
        }
        else
        {
            gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG);
            if (bPvP && 10 >= userData.GetArenaPlayCnt())
                rewardArenaPointText.text = cLocalDesc.GetUIMsg(eUIMsg.ARENA_ARENAPOINT_PVP_LOSE);
        }
    }




    /// <summary>
    /// Reply to the PvE end request sent from STAGE_END. An error code is only logged, and the
    /// result screen still shows the earned game money with no CP.
    /// </summary>
    public void NET_CS_ARENA_PVE_END_RESULT(sCS_ARENA_PVE_END_RESULT msg)
    {
        ResetPvPWaiting();

        if ((eGameError)msg.RetCode != eGameError.ERR_NO_ERROR)
        {
            Debug.Log("NET_CS_ARENA_PVE_END_RESULT Error!! : " + msg.RetCode);
        }
        ArenaGameFinRewardRender(msg.EarnGameMoney, 0, false);
    }
    /// <summary>
    /// Reply to the PvE surrender request. It is always shown as a loss with no rewards, and a
    /// non-zero code is only logged.
    /// </summary>
    public void NET_CS_ARENA_PVE_SURRENDER_RESULT(sCS_ARENA_PVE_SURRENDER_RESULT msg)
    {
        ResetPvPWaiting();

        if ((eGameError)msg.RetCode != eGameError.ERR_NO_ERROR)
        {
            Debug.Log("NET_CS_ARENA_PVE_END_RESULT Error!! : " + msg.RetCode);
        }
        bWin = false;
        ArenaGameFinRewardRender(0, 0, false);
    }

    /// <summary>
    /// Starts a PvP game. It stores the game id, clears lowestUser when the server names the other
    /// player as first striker, and releases the NONE state that Start waited in.
    /// </summary>
    public void NET_CS_PUSH_PVP_START(sCS_PUSH_PVP_START msg)
    {
        ResetPvPWaiting();

        pvpGameIdx = msg.PVPGameIndex;
        if (userData.userIdx != msg.FirstStrikeUser)
        {
            lowestUser = false;
        }
        battleState = eBattleState.STAGE_START;
    }

    /// <summary>
    /// Server-driven round start in PvP, replacing the local setup that STAGE_START_CINEMA and
    /// BattleEnd do. It refills the countdown, renumbers units and clears penalties, raises mana,
    /// deals the hand, enters READY, applies support skills and clears both ready flags. The round
    /// number is taken from the server.
    /// </summary>
    public void NET_CS_PUSH_PVP_TURN_START(int gameIdx, int turn)
    {
        ResetPvPWaiting();

        if (gameIdx != pvpGameIdx)
        {
            return;
        }
        pvpSummonLimitTime.value = pvpSummonLimitMaxTime;
        manaBarFillImage.color = new Color(0f, 0f, 1f);

        SortFieldUnitAttackOrder();
        FieldUnitSummonPenaltyDelete();

        MaxManaUp();
        effManaUP.GetComponent<ParticleSystem>().Play();
        effManaUP.GetComponent<AudioSource>().Play();
        effEnemyManaUP.GetComponent<ParticleSystem>().Play();
        effEnemyManaUP.GetComponent<AudioSource>().Play();

        readyBtn.gameObject.SetActive(true);
        shuffleBtn.gameObject.SetActive(true);

        SetCardHand();
        battleState = eBattleState.READY;
        SupportSkillUse();

        roundCnt = turn;
        roundTextAni.SetActive(true);
        roundTextAni.GetComponentInChildren<Text>().text = "ROUND" + turn + "\nSUMMON PHASE";

        userReadyOk = false;
        enemyReadyOk = false;
        effUserReadyZone.gameObject.SetActive(false);
        effEnemyReadyZone.gameObject.SetActive(false);

        deckCntTextRender();
    }

    public void NET_CS_PVP_USE_CARD_RESULT(sCS_PVP_USE_CARD_RESULT msg)
    {
        ResetPvPWaiting();

        if (msg.PVPGameIndex != pvpGameIdx)
        {
            return;
        }
        // Queues a confirmed card use. The user's own plays also arrive here as echoes, and they
        // only reach the field when PvPCardUse handles them.
        pvpSummonCardList.Add(msg);
    }
    /// <summary>
    /// Applies the oldest queued PvP card result. Positions below enemyPosPivot are on the acting
    /// player's side and positions at or above it are on the opponent's side, at position minus 10.
    /// A unit result whose target slot is still occupied returns without dequeuing, so it is
    /// retried every frame until the slot frees.
    /// </summary>
    void PvPCardUse()
    {
        if (pvpSummonCardList.Count == 0)
        {
            return;
        }
        sCS_PVP_USE_CARD_RESULT res = pvpSummonCardList[0];
        if (res.UserIndex == userData.userIdx)
        {
            // The user's card comes from the hand slot saved in CheckSummon, not from the card
            // index in the packet.
            if (pvpSummonHandSlotReady.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
            {
                if (CheckUsingPos(userList, pvpSummonCardList[0].CardPosition))
                {// UNIT이고 UsingPos면..아무것도안함. 큐 지우지마.....
                    return;
                }
            }
            shuffleBtn.gameObject.SetActive(false);
            // For the user's own play, CardPosition 4 summons at userList[4] and CardPosition 14
            // casts on enemyList[4].
            if (enemyPosPivot > pvpSummonCardList[0].CardPosition)
            {
                if (CardSummon(userList[pvpSummonCardList[0].CardPosition],
                    pvpSummonCardList[0].CardPosition,
                    pvpSummonHandSlotReady.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(), false))
                {
                    // On success the hand slot is emptied, counts refresh and the pending slot is
                    // cleared for the next request.
                    pvpSummonHandSlotReady.GetComponentInChildren<HandCard>().SummonFin();
                    deckCntTextRender();
                    pvpSummonHandSlotReady = null;
                }

            }
            else
            {
                sCS_PVP_USE_CARD_RESULT res_1 = pvpSummonCardList[0];
                int tempPos = (res_1.CardPosition - enemyPosPivot);
                if (CardSummon(enemyList[tempPos],
                    tempPos,
                    pvpSummonHandSlotReady.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(), false))
                {
                    pvpSummonHandSlotReady.GetComponentInChildren<HandCard>().SummonFin();
                    deckCntTextRender();
                    pvpSummonHandSlotReady = null;
                }
            }
        }
        else
        {
            // The opponent's card is found by matching UseCardIndex against enemyDeckList, and the
            // first match is played. One filled enemy hand slot is then emptied so the shown hand
            // count drops. If no deck card matches, nothing is placed and the entry is still
            // dequeued below.
            for (int i = 0; i < userData.enemyDeckList.Count; i++)
            {// UNIT이고 UsingPos면..아무것도안함. 큐 지우지마.....
                if (enemyPosPivot > pvpSummonCardList[0].CardPosition)
                {
                    sCS_PVP_USE_CARD_RESULT res_2 = pvpSummonCardList[0];
                    if (res_2.UseCardIndex == userData.enemyDeckList[i].GetComponent<CardInfo>().CardIdx)
                    {
                        if (userData.enemyDeckList[i].GetComponent<CardInfo>().cardType == eCardType.UNIT)
                        {
                            if (CheckUsingPos(enemyList, pvpSummonCardList[0].CardPosition))
                            {
                                return;
                            }
                        }
                        CardSummon(enemyList[pvpSummonCardList[0].CardPosition],
                            pvpSummonCardList[0].CardPosition,
                            userData.enemyDeckList[i].GetComponent<CardInfo>(),
                            true);
                        PvPEnemyHandSlotSummonFin();
                        break;
                    }
                }
                else
                {
                    sCS_PVP_USE_CARD_RESULT res_3 = pvpSummonCardList[0];
                    if (res_3.UseCardIndex == userData.enemyDeckList[i].GetComponent<CardInfo>().CardIdx)
                    {
                        if (userData.enemyDeckList[i].GetComponent<CardInfo>().cardType == eCardType.UNIT)
                        {
                            if (CheckUsingPos(enemyList, pvpSummonCardList[0].CardPosition))
                            {
                                return;
                            }
                        }
                        int temp = pvpSummonCardList[0].CardPosition - enemyPosPivot;
                        CardSummon(userList[temp],
                            temp,
                            userData.enemyDeckList[i].GetComponent<CardInfo>(),
                            true);
                        PvPEnemyHandSlotSummonFin();
                        break;
                    }
                }

            }
        }
        pvpSummonCardList.RemoveAt(0);
    }

    /// <summary>
    /// The opponent's hand slots are not tied to real cards, so the first filled enemy slot is
    /// emptied to stand for the played card.
    /// </summary>
    void PvPEnemyHandSlotSummonFin()
    {
        ResetPvPWaiting();

        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponent<HandCard>().Card != null)
            {
                enemyHandSlotList[i].GetComponent<HandCard>().SummonFin();
                return;
            }
        }
    }

    /// <summary>
    /// Server signal that summoning is over. The countdown goes to 0, which also forces UserReady
    /// on a remaining READY frame. The battle phase then starts now if nothing is queued, or
    /// through pvpModeReadyBattleStart in Update once the queues drain.
    /// </summary>
    public void NET_CS_PUSH_PVP_SCENE_START()
    {
        ResetPvPWaiting();

        // 다내려간 후 다시한번 체크시
        pvpSummonLimitTime.value = 0f;

        if (readyBtn.isActiveAndEnabled)
        {
            readyBtn.gameObject.SetActive(false);
        }
        if (summonUnitList.Count == 0)
        {// 소환대기가 쌓이지 않았음. 다이렉트로 배틀로 진행
            battleState = eBattleState.BATTLE_START_READY;
        }
        else
        {// 소환대기가 쌓여있는건 다 해야함 (마지막 것은 넘어감)
            pvpModeReadyBattleStart = true;
        }
    }


    // 서버랑 클라의 동기화를 맞출 포인트는 총 3가지
    // A : 양측 SetReady가 끝나면 다음 로직을 수행한다. (턴 증가를 한턴 진행시마다)
    // B : 카드소환 후 ApplyPlay 시 sCS_PUSH_PVP_SCENE_START , sCS_NOTICE_PVP_SCENE_END 패킷을 기다린다.
    // C : 한턴 진행 후 다음 턴 MaxManaUP 시 sCS_PVP_TURN_READY_REQUEST 를 보낸 시점부터 기다린다. 
    public void NET_CS_PVP_TURN_READY_RESULT(sCS_PVP_TURN_READY_RESULT msg)
    {
        // Ready confirmation for either player. In PvP the user's own ready takes effect only
        // here, when the server answers, not when the button is pressed. Whoever readies, the
        // remaining countdown is capped at 10 seconds: 30 seconds left becomes 10, while 6 seconds
        // left stays 6.
        ResetPvPWaiting();

        if (msg.PVPGameIndex != pvpGameIdx)
        {
            return;
        }

        if (msg.UserIndex == userData.userIdx)
        {
            Debug.Log("me ready");
            readyBtn.gameObject.SetActive(false);
            UserReady();
        }
        else
        {
            Debug.Log("you ready");
            EnemyReady();
        }
        if (pvpSummonLimitTime.value > 10f)
        {// 상대가 준비끝냈는데 10초 이상 시간이 남았을 시
            pvpSummonLimitTime.value = 10f;
        }
    }

    /// <summary>
    /// Final PvP outcome. It is a win only when the winner index equals this user's index. The
    /// arena play count is raised before the result screen reads it, so the tenth game still shows
    /// arena points and the eleventh does not.
    /// </summary>
    public void NET_CS_PUSH_PVP_RESULT(sCS_PUSH_PVP_RESULT msg)
    {
        ResetPvPWaiting();

        if (msg.PVPGameIndex != pvpGameIdx)
        {
            return;
        }

        if (msg.PVPWinnerUserIndex == userData.userIdx)
        {
            bWin = true;
        }
        else
        {
            bWin = false;
        }

        int _playCard = userData.GetArenaPlayCnt() + 1;
        userData.SetArenaPlayCnt(_playCard);

        userData.TutoArenaClear();
        // msg.EarnArenaPoint 랭킹포인트
        // msg.EarnGameMoney 겜머니(전투머니)

        ArenaGameFinRewardRender(msg.EarnGameMoney, 0, true);

    }
    /// <summary>
    /// Reply to the PvP surrender request. It parks the state, records a loss and shows the PvP
    /// result screen with no rewards, even when the reply carries an error code.
    /// </summary>
    public void NET_CS_ARENA_PVP_SURRENDER_RESULT(sCS_ARENA_PVP_SURRENDER_RESULT msg)
    {
        ResetPvPWaiting();

        if ((eGameError)msg.RetCode != eGameError.ERR_NO_ERROR)
        {
            Debug.Log("NET_CS_ARENA_PVE_END_RESULT Error!! : " + msg.RetCode);
        }
        battleState = eBattleState.NONE;
        bWin = false;
        ArenaGameFinRewardRender(0, 0, true);
    }

    /// <summary>
    /// Result of the scenario completion request. The win screen is shown first. An
    /// already-completed scenario shows a notice with zero rewards, and other errors are only
    /// logged. On success, story progress becomes ScenarioBit + 1 and rewards are read at
    /// ScenarioBit − 1: for ScenarioBit 3, progress is set to 4 and reward index 2 is used.
    /// </summary>
    public void NET_CS_SCENARIO_COMPLETE_RESULT(sCS_SCENARIO_COMPLETE_RESULT msg)
    {
        ResetPvPWaiting();

        GameOverUI.SetActive(true);
        rewardUI.gameObject.SetActive(true);
        rewardSGPText.text = "0";
        rewardCPText.text = "0";
        nextStageBtn.gameObject.SetActive(true);
        gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG);

        if ((eGameError)msg.RetCode != eGameError.ERR_NO_ERROR)
        {
            if ((eGameError)msg.RetCode == eGameError.ERR_SCENARIO_ALREADY_COMPLETED)
            {// 이미 완료된 시나리오
                rewardArenaPointText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_STORY_ALREAY_CLEAR_MSG);  // 이미 완료된 시나리오 입니다의 현지화 텍스트
            }
            else
            {
                Debug.Log("NET_CS_SCENARIO_COMPLETE_RESULT Error!! : " + msg.RetCode);
            }
            return;
        }
        userData.SetStoryModeNum(msg.ScenarioBit + 1);

        int temp = msg.ScenarioBit - 1;
        rewardSGPText.text = cGameData.GetStoryRewardSGP(temp).ToString();
        rewardCPText.text = cGameData.GetStoryRewardCP(temp).ToString();
        rewardArenaPointText.text = string.Empty;

        // A non-zero reward card index means this step also gives a card, so the notice line names
        // it instead of staying empty.
        if (cGameData.GetStoryRewardCardIdx(temp) != 0)
        {// 스텝별 보상으로 카드가 있다면 이것을 보여줘야함.
            rewardArenaPointText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_STORY_REWARD_CARD_MSG);
        }
    }
    
    /// <summary>
    /// True only during READY before this user has readied. UserPressReadyBtn uses it to ignore
    /// extra presses and presses outside the summon phase.
    /// </summary>
    public bool IsReadyState()
    {
        if (battleState == eBattleState.READY)
        {
            if (!userReadyOk)
            {// 준비전
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Advances battleState by at most one step per frame. Most cases either wait on a timer or do
    /// one action and switch state. The battle phase loops through CHECK_WAITING_CARD,
    /// USING_ATT_UNIT_CARD, its cinema and DESTROY once per attacking unit, and BattleEnd breaks
    /// that loop.
    /// </summary>
    void Battle()
    {
        // 스텝 1 : 스테이지 시작 시 라운드와, 초기화페이즈 전개 + 패시브 발동
        switch (battleState)
        {
            case eBattleState.INTRO:
                StartScenarioCinema();
                break;
            case eBattleState.STAGE_START:
                stageStartCinemaETime += Time.deltaTime;
                // STAGE_START waits 0.1 seconds, then builds the first attack order, refreshes the
                // order labels and penalties, sets the hero portraits and start talk, and moves to
                // STAGE_START_CINEMA.
                if (stageStartCinemaETime > stageStartCinemaTime * 0.1f)
                {
                    // 라운드 1부터 시작하면서 시작 페이즈, 첫 스텝이면서 마지막 스텝이다.
                    roundTextAni.SetActive(true);
                    roundTextAni.GetComponentInChildren<Text>().color = new Color(255f, 0f, 0f);


                    // Only positions past the defence row join the order, and at each index the
                    // first striker's unit goes first. With lowestUser true and units everywhere,
                    // the order runs user 3, enemy 3, user 4, enemy 4, up to index 9.
                    for (int _pos = 0; _pos < userList.Count; _pos++)
                    {
                        if (_pos > defencePosEndNum)
                        {
                            if (lowestUser)
                            {
                                fieldUnitOrdering(userList[_pos]);
                                fieldUnitOrdering(enemyList[_pos]);
                            }
                            else
                            {
                                fieldUnitOrdering(enemyList[_pos]);
                                fieldUnitOrdering(userList[_pos]);
                            }
                        }
                    }
                    SortFieldUnitAttackOrder();
                    FieldUnitSummonPenaltyDelete();

                    HeroBGSet();

                    talkText.text = cLocalDesc.GetBattleStartText(hero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                    // In tutorial scenes the user's start bubble stays hidden, but its text and
                    // auto-hide timer are still set.
                    if (5 <= Application.loadedLevel && 8 >= Application.loadedLevel)
                    {

                    }
                    else
                    {
                        talk.SetActive(true);
                    }

                    talk.GetComponent<AutoObjActive>().SetActiveFalseTime(2f);
                    enemyTalkText.text = cLocalDesc.GetBattleStartText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                    enemyTalk.SetActive(true);
                    enemyTalk.GetComponent<AutoObjActive>().SetActiveFalseTime(2f);

                    battleState = eBattleState.STAGE_START_CINEMA;
                    stageStartCinemaETime = 0;

                    // Normal PvE arena boosts the user's hero once at stage start. It passes half
                    // of unitAp and half of unitHp twice to StatApply, so AP 10 and HP 30 give
                    // StatApply(5, 0, 15, 15).
                    if (normalMode && !pvpMode && !userData.pvpInPvEing)
                    {
                        BattleNoticeMsg(cLocalDesc.GetUIMsg(eUIMsg.ARENA_PVE_HERO_BUFF_MSG), false);
                        hero.GetComponent<UnitAI>().StatApply((int)(hero.GetComponent<UnitAI>().unitAp * 0.5),
                                                              0,
                                                              (int)(hero.GetComponent<UnitAI>().unitHp * 0.5),
                                                              (int)(hero.GetComponent<UnitAI>().unitHp * 0.5));
                    }
                }
                break;
            case eBattleState.STAGE_START_CINEMA:
                // In PvP this state waits for NET_CS_PUSH_PVP_TURN_START, which enters READY
                // itself. Other modes wait 1 second and then run the first round setup here.
                if (pvpMode)
                {
                    return;
                }
                stageStartCinemaETime += Time.deltaTime;
                if (stageStartCinemaETime > stageStartCinemaTime)
                {
                    roundCnt++;
                    roundTextAni.SetActive(true);
                    roundTextAni.GetComponentInChildren<Text>().text = "ROUND" + roundCnt + "\nSUMMON PHASE";

                    battleState = eBattleState.READY;
                    stageStartCinemaETime = 0;
                    // 핸드 카드정보 지급


                    SetCardHand();
                    // Hand colliders are switched off here, and READY switches them back on every
                    // frame through HandCardAllColSet, so drags only work inside the summon phase.
                    HandCardAllColRelease();

                    MaxManaUp();
                    effManaUP.GetComponent<ParticleSystem>().Play();
                    effManaUP.GetComponent<AudioSource>().Play();
                    effEnemyManaUP.GetComponent<ParticleSystem>().Play();
                    effEnemyManaUP.GetComponent<AudioSource>().Play();
                    deckCntTextRender();

                    if (!scenarioPlay)
                    {
                        readyBtn.gameObject.SetActive(true);
                        shuffleBtn.gameObject.SetActive(true);
                    }
                    // In hero war mode, every enemy unit already on the field receives the user's
                    // hero AP and HP points as a buff when the first round begins.
                    if (heroWarMode)
                    {
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            if (enemyList[i].GetComponent<BattlePosInfo>().bUsingPos)
                            {
                                enemyList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().HeroWarModeBuff(userData.GetHeroAPPoint(), userData.GetHeroHPPoint());
                            }
                        }
                    }
                }
                break;

            case eBattleState.READY:

                // Hand colliders are re-enabled every READY frame. After that, outside tutorial
                // scenes, this case only updates the notice text, because mana and AI work happens
                // in RenderMana and EnemyRenderMana.
                HandCardAllColSet();

                // Each tutorial READY phase first waits tutoUIShowTermTime, 1.3 seconds. The early
                // return also skips the notice update for those frames.
                if (5 <= Application.loadedLevel && 8 >= Application.loadedLevel)
                {
                    //튜토 씬 이면
                    tutoUIShowTermETime += Time.deltaTime;
                    if (tutoUIShowTermETime < tutoUIShowTermTime)
                    {
                        return;
                    }
                }
                // Scene 5 shows the ready hint 1.5 seconds into round 1. In round 2 it hides
                // ready, waits another 1.5 seconds, fills nine enemy positions from
                // tuto1FinSummonMonList and calls GameOver(true), which then chooses the ending
                // path.
                if (Application.loadedLevel == 5)
                {
                    if (checkBattleBtnTuto)
                    {
                        tutoUIShowReadyETime += Time.deltaTime;

                        if (tutoUIShowReadyETime > tutoUIShowReadyTime)
                        {
                            battleBtnTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_READY_TUTO_MSG);
                            battleBtnTuto.SetActive(true);
                            checkBattleBtnTuto = false;
                            tutoUIShowReadyETime = 0;
                            readyBtn.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (MaxMana == 2)
                        {//마나가 2이상이면 battle bottun이 꺼진다. 이거는 애니메이션이 끝나고 나서 실행되어야 합니다.
                            readyBtn.gameObject.SetActive(false);
                            tutoUIShowReadyETime += Time.deltaTime;
                            if (tutoUIShowReadyETime > tutoUIShowReadyTime)
                            {
                                battleState = eBattleState.NONE;
                                for (int i = 0; i < 7; i++)
                                {
                                    CardSummon(enemyList[i], i, tuto1FinSummonMonList[i].GetComponent<CardInfo>(), true);
                                }
                                CardSummon(enemyList[8], 8, tuto1FinSummonMonList[7].GetComponent<CardInfo>(), true);
                                CardSummon(enemyList[9], 9, tuto1FinSummonMonList[8].GetComponent<CardInfo>(), true);
                                GameOver(true);
                            }
                        }
                    }

                }
                else if (Application.loadedLevel == 6)
                {
                    // Scene 6 keys its steps on MaxMana for the round and Mana for whether the
                    // card was played. Round 1 with full mana shows the acting-summon hint. Once
                    // mana hits 0 it shows the attack hint, and after 6 seconds (4 × 1.5) it
                    // prepares the later texts and brings back ready.
                    if (checkTutoTickTrue)
                    {
                        if (MaxMana == 1)
                        {// 소환대기의 첫번째 스텝이면서 마지막 스텝이다.
                            if (Mana == 1)
                            {// 최초 실행에만 켜져없는 준비버튼 이외에 다른 버튼이 먹는다.
                                readyBtn.gameObject.SetActive(false);
                                actingSummonTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_ACTINGSUMMON_TUTO_MSG);
                                ActingSummonTuto.SetActive(true);
                            }
                            else if (Mana == 0)
                            {
                                ActingSummonTuto.SetActive(false);
                                attackTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_ATTACK_TUTO_MSG);
                                AttackTuto1.SetActive(true);

                                tutoUIShowReadyETime += Time.deltaTime;

                                if (tutoUIShowReadyETime > tutoUIShowReadyTime * 4)
                                {
                                    // Summon ActingSummonField
                                    actingSummonTutoText2.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_ACTINGSUMMON_TUTO2_MSG);

                                    // Summon AttackField(Notion AttackFin)
                                    attackTutoText2.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_ATTACK_TUTO2_MSG);

                                    // Summon EnemeyField(=AttackFin)
                                    stageFinTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_STAGEFIN_TUTO_MSG);

                                    checkTutoTickTrue = false;
                                    AttackTuto1.SetActive(false);
                                    battleBtnTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_READY_TUTO2_MSG);
                                    battleBtnTuto.SetActive(true);
                                    readyBtn.gameObject.SetActive(true);
                                }
                            }
                        }
                        else if (MaxMana == 2)
                        {// 튜토리얼 꺼지기 전에 발동해야한다.
                            if (Mana == 2)
                            {
                                // SummonFTurn left only position 3 free in this scene. Here 9 is
                                // marked used and 6 freed, so the second summon can only go to 6,
                                // and UserPressReadyBtn frees 9 again.
                                userList[9].GetComponent<BattlePosInfo>().bUsingPos = true;
                                userList[6].GetComponent<BattlePosInfo>().bUsingPos = false;
                                ActingSummonTuto2.SetActive(true);
                                tutoUIShowReadyETime = 0;
                                readyBtn.gameObject.SetActive(false);
                            }
                            else if (Mana == 0)
                            {
                                ActingSummonTuto2.SetActive(false);
                                AttackTuto2.SetActive(true);

                                tutoUIShowReadyETime += Time.deltaTime;
                                if (tutoUIShowReadyETime > tutoUIShowReadyTime * 4)
                                {
                                    AttackTuto2.SetActive(false);
                                    StageFinTuto.SetActive(true); //Stage Fin

                                    readyBtn.gameObject.SetActive(true);
                                    battleBtnTuto.SetActive(true);
                                    checkTutoTickTrue = false;
                                }
                            }
                        }
                    }
                }
                else if (Application.loadedLevel == 7)
                {
                    // Scene 7 mana lesson. Round 1 shows the base hint while mana is full and the
                    // use hint once it is spent, and after 3 seconds it prepares the fill and
                    // empty texts. Round 2 shows the fill hint for 6 seconds, then the empty hint.
                    if (checkTutoTickTrue)
                    {
                        if (MaxMana == 1)
                        {// 소환대기의 첫번째 스텝이면서 마지막 스텝이다.
                            if (Mana == 1)
                            {// ManaBase(Mana 1,1)
                                ManaBaseTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_MANABASE_TUTO_MSG);
                                ManaBaseTuto.SetActive(true);
                            }
                            else if (Mana == 0)
                            {
                                Destroy(ManaBaseTuto);
                                ManaUseTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_MANAUSE_TUTO_MSG);
                                ManaUseTuto.SetActive(true);

                                tutoUIShowReadyETime += Time.deltaTime;

                                if (tutoUIShowReadyETime > tutoUIShowReadyTime * 2)
                                {
                                    ManaFillTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_MANAFILL_TUTO_MSG);
                                    ManaEmptyTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_MANAEMPTY_TUTO_MSG);
                                    checkTutoTickTrue = false;
                                    readyBtn.gameObject.SetActive(true);
                                    tutoUIShowReadyETime = 0;
                                }
                            }
                        }
                        else if (MaxMana == 2)
                        {
                            if (Mana == 2)
                            {
                                // Once the fill hint has been destroyed it compares equal to null,
                                // so this return keeps the round 2 step from running again while
                                // Mana is still 2.
                                if(ManaFillTuto == null)
                                {
                                    return;
                                }
                                ManaFillTuto.SetActive(true);
                                readyBtn.gameObject.SetActive(false);
                                tutoUIShowReadyETime += Time.deltaTime;

                                if (tutoUIShowReadyETime > tutoUIShowReadyTime * 4)
                                {
                                    Destroy(ManaFillTuto);
                                    ManaEmptyTuto.SetActive(true);
                                }
                            }
                            else if (Mana == 0)
                            {
                                if (ManaFillTuto)
                                {
                                    Destroy(ManaFillTuto);
                                }
                                Destroy(ManaEmptyTuto);
                                checkTutoTickTrue = false;
                                readyBtn.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else if (Application.loadedLevel == 8)
                {
                    // Scene 8 shows a defence-summon hint in round 1 until the card is played, and
                    // brings back ready in round 3.
                    if (checkTutoTickTrue)
                    {
                        if (MaxMana == 1)
                        {// 소환대기의 첫번째 스텝이면서 마지막 스텝이다.
                            if (Mana == 1)
                            {
                                readyBtn.gameObject.SetActive(false);
                                DefSummonTutoText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_DEFSUMMON_TUTO_MSG);
                                DefSummonTuto.SetActive(true);
                            }
                            else if (Mana == 0)
                            {
                                Destroy(DefSummonTuto);
                                checkTutoTickTrue = false;
                                readyBtn.gameObject.SetActive(true);
                            }
                        }
                        else if (MaxMana == 3)
                        {
                            readyBtn.gameObject.SetActive(true);
                        }
                    }
                }
                notice.text = "READY";
                break;
            // Re-arms the scene 6 to 8 tutorial gate for the next round and waits 1 second before
            // the battle banner.
            case eBattleState.BATTLE_START_READY:

                if (Application.loadedLevel == 6 || Application.loadedLevel == 7 || Application.loadedLevel == 8)
                {
                    checkTutoTickTrue = true;
                }

                stageStartCinemaETime += Time.deltaTime;

                if (stageStartCinemaETime > stageStartCinemaTime)
                {
                    battleState = eBattleState.BATTLE_START;
                    stageStartCinemaETime = 0;
                }

                break;
            // Lasts one frame: shows the battle banner and moves on to the short
            // BATTLE_START_CINEMA wait.
            case eBattleState.BATTLE_START:

                roundTextAni.SetActive(true);
                roundTextAni.GetComponentInChildren<Text>().text = "BATTLE PHASE";
                roundTextAni.GetComponentInChildren<Text>().color = new Color(255f, 0f, 0f);

                battleState = eBattleState.BATTLE_START_CINEMA;
                break;
            case eBattleState.BATTLE_START_CINEMA:
                stageStartCinemaETime += Time.deltaTime;

                if (stageStartCinemaETime > stageStartCinemaTime * 0.5f)
                {
                    battleState = eBattleState.CHECK_WAITING_CARD;
                    stageStartCinemaETime = 0f;
                }
                break;
            case eBattleState.CHECK_WAITING_CARD:
                notice.text = "BATTLE : Selecting";
                WaitingCardSelect();
                break;
            // Runs the attack chosen by WaitingCardSelect, then waits in the cinema state before
            // the dead cards are removed.
            case eBattleState.USING_ATT_UNIT_CARD:
                UsingAttUnitCard();
                battleState = eBattleState.USING_ATT_UNIT_CARD_CINEMA;
                break;
            case eBattleState.USING_ATT_UNIT_CARD_CINEMA:
                notice.text = "BATTLE : Using ATT UNIT CARD";

                UsingUnitCinemaETime += Time.deltaTime;

                if (UsingUnitCinemaETime > UsingUnitCinemaTime)
                {
                    battleState = eBattleState.DESTROY;
                    UsingUnitCinemaETime = 0;
                }

                break;
            // Removes every card flagged dead, and CardDestroy sends the flow back to pick the
            // next attacker.
            case eBattleState.DESTROY:
                notice.text = "BATTLE : CARD DESTROY";
                CardDestroy();
                break;

            case eBattleState.OUTRO:
                StartScenarioCinema();
                break;
            // Lasts one frame: sets the win and lose talk for both heroes and the end portraits,
            // raises the hero war level on a win, then moves to STAGE_END. On a win, the user's
            // bubble stays hidden in tutorial scenes and scenarios.
            case eBattleState.STAGE_END_CINEMA:

                if (bWin)
                {
                    if (5 <= Application.loadedLevel && 8 >= Application.loadedLevel)
                    {

                    }
                    else
                    {
                        if (scenarioPlay == false)
                        {
                            talk.SetActive(true);
                        }
                    }
                    enemyTalk.SetActive(true);

                    talkText.text = cLocalDesc.GetWinText(hero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                    enemyTalkText.text = enemyLoseText;
                    HeroEndBGSet();
                    if (heroWarMode)
                    {
                        userData.SetHeroWarModeLvUp();
                    }
                }
                else
                {
                    talk.SetActive(true);
                    enemyTalk.SetActive(true);
                    talkText.text = userLoseText;
                    enemyTalkText.text = cLocalDesc.GetWinText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                    HeroEndBGSet();
                }
                battleState = eBattleState.STAGE_END;
                break;
            // After 3 seconds the game ends. It plays a stage-end tip if one is set, chains
            // tutorial scenes 5 to 6 to 7 to 8, and otherwise reports the result for the mode. The
            // first-ever arena game shows its result locally and stops before any network report.
            // Normal mode returns after reporting, so its result screen comes from the server's
            // reply.
            case eBattleState.STAGE_END:

                endCinemaETime += Time.deltaTime;
                if (endCinemaETime > endCinemaTime)
                {
                    battleState = eBattleState.NONE;

                    if (null != scenarioInfo.GetComponent<ScenarioCinemaInfo>().TipUIStageEnd)
                    {
                        scenarioInfo.GetComponent<ScenarioCinemaInfo>().PlayTipUIStageEnd();
                    }

                    if (Application.loadedLevel == 5)
                    {
                        Application.LoadLevel(6);
                        return;
                    }
                    else if (Application.loadedLevel == 6)
                    {
                        Application.LoadLevel(7);
                        return;
                    }
                    else if (Application.loadedLevel == 7)
                    {
                        Application.LoadLevel(8);
                        return;
                    }


                    if (normalMode && userData.GetTutoArenaClear() == 0)
                    {
                        userData.TutoArenaClear();
                        GameOverUI.SetActive(true);
                        rewardUI.gameObject.SetActive(true);
                        if (bWin)
                        {
                            gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG);
                        }
                        else
                        {
                            gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG);
                        }
                        return;
                    }

                    if (normalMode && !pvpMode && !userData.pvpInPvEing)
                    {
                        Debug.Log("cNet.SendPacket<sCS_ARENA_PVE_END_REQUEST>");
                        sCS_ARENA_PVE_END_REQUEST arenaMsg = new sCS_ARENA_PVE_END_REQUEST();
                        arenaMsg.UserIndex = userData.userIdx;
                        arenaMsg.RivalIndex = userData.enemyPvPUserIdx;
                        arenaMsg.IsVictory = bWin;
                        cNet.SendPacket(arenaMsg, (short)PacketProtocol.CS_ARENA_PVE_END_REQUEST);
                    }
                    else if (userData.pvpInPvEing)
                    {
                        // PvP-in-PvE clears its flag, then sends a turn-ready request and an end
                        // notice, both with game index 0. Winner index 0 marks the user's loss.
                        userData.pvpInPvEing = false;
                        sCS_PVP_TURN_READY_REQUEST req = new sCS_PVP_TURN_READY_REQUEST();
                        req.PVPGameIndex = 0;
                        req.UserIndex = userData.userIdx;
                        req.Turns = roundCnt;
                        cNet.SendPacket(req, (short)PacketProtocol.CS_PVP_TURN_READY_REQUEST, false);

                        sCS_NOTICE_PVP_END notice = new sCS_NOTICE_PVP_END();
                        notice.PVPGameIndex = 0;
                        notice.MyUserIndex = userData.userIdx;

                        if (bWin)
                        {
                            notice.PVPWinnerUserIndex = userData.userIdx;
                        }
                        else
                        {
                            notice.PVPWinnerUserIndex = 0;
                        }
                        Debug.Log("cNet.SendPacket<sCS_NOTICE_PVP_END>" + notice.PVPWinnerUserIndex);
                        cNet.SendPacket(notice, (short)PacketProtocol.CS_NOTICE_PVP_END);
                    }
                    else if (pvpMode)
                    {
                        // A real PvP game sends its end notice with the stored game id. Winner
                        // index 0 means the user lost.
                        sCS_NOTICE_PVP_END notice = new sCS_NOTICE_PVP_END();
                        notice.PVPGameIndex = pvpGameIdx;
                        notice.MyUserIndex = userData.userIdx;

                        if (bWin)
                        {
                            notice.PVPWinnerUserIndex = userData.userIdx;
                        }
                        else
                        {
                            notice.PVPWinnerUserIndex = 0;
                        }
                        Debug.Log("cNet.SendPacket<sCS_NOTICE_PVP_END>" + notice.PVPWinnerUserIndex);
                        cNet.SendPacket(notice, (short)PacketProtocol.CS_NOTICE_PVP_END);
                        // 이 노티스에 대한 응답패킷은 온다. 그후 턴진행이 실시간으로 진행되니까 무시하고 처리하면 됨.
                    }
                    else if (scenarioPlay)
                    {
                        // Scene 8 sends nothing and falls through to the checks below. Other
                        // scenario wins ask the server to record completion, and its reply shows
                        // the result. Losses show the result screen locally with retry and next
                        // buttons.
                        if (Application.loadedLevel == 8)
                        {
                            // 마지막 스테이지
                        }
                        else
                        {
                            if (bWin)
                            {
                                Debug.Log("cNet.SendPacket<sCS_SCENARIO_COMPLETE_REQUEST>");
                                sCS_SCENARIO_COMPLETE_REQUEST req = new sCS_SCENARIO_COMPLETE_REQUEST();
                                req.ScenarioBit = userData.GetSelectChapNum();
                                cNet.SendPacket(req, (short)PacketProtocol.CS_SCENARIO_COMPLETE_REQUEST);
                            }
                            else
                            {
                                GameOverUI.SetActive(true);
                                rewardUI.gameObject.SetActive(true);
                                rewardGPText.text = "0";
                                rewardCPText.text = "0";
                                nextStageBtn.gameObject.SetActive(true);
                                gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG);
                                reTryBtn.gameObject.SetActive(true);
                            }
                            return;
                        }

                    }

                    if (normalMode)
                    {
                        userData.TutoArenaClear();
                        return;
                    }

                    // Modes outside normalMode, such as hero war and mirror battles, show their
                    // result locally at normal speed. The next button appears on scenario or hero
                    // war wins and the retry button on scenario losses.
                    Time.timeScale = 1f;
                    GameOverUI.SetActive(true);
                    rewardUI.gameObject.SetActive(true);
                    if (bWin)
                    {
                        gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_WIN_MSG);
                        if (scenarioPlay || heroWarMode)
                        {
                            nextStageBtn.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        gameoverText.text = cLocalDesc.GetUIMsg(eUIMsg.BATTLE_GAME_LOSE_MSG);
                        if (scenarioPlay)
                        {
                            reTryBtn.gameObject.SetActive(true);
                        }
                    }
                }
                break;
        }
        
    }

    /// <summary>
    /// Takes entries from the front of fieldUnitList until one still holds a unit. That position
    /// becomes the attacker and the state moves to USING_ATT_UNIT_CARD. Positions emptied since the
    /// order was built are dropped. When the list runs out, BattleEnd closes the phase.
    /// </summary>
    void WaitingCardSelect()
    {
        attackPosSelectCard = null;
        defPosSelectCard = null;

        if (fieldUnitList.Count <= 0)
        {
            // 현재 요소 끝 - 이후 반복문으로 올라간다.
            BattleEnd();
            return;
        }

        while (fieldUnitList.Count > 0)
        {
            if (fieldUnitList[0].GetComponent<BattlePosInfo>().bUsingPos)
            {
                attackPosSelectCard = fieldUnitList[0];
                fieldUnitList.RemoveAt(0);
                battleState = eBattleState.USING_ATT_UNIT_CARD;
                return;
            }
            fieldUnitList.RemoveAt(0);
        }
        BattleEnd();
    }
    /// <summary>
    /// Adds an occupied position to the attack order, marks it waiting and targetable, and sets its
    /// unit to the attack-ready state. Empty positions are skipped, so the order only ever lists
    /// positions that had a unit when it was built.
    /// </summary>
    void fieldUnitOrdering(GameObject unitPos)
    {
        if (unitPos.GetComponent<BattlePosInfo>().cardSummonInfo != null)
        {
            unitPos.GetComponent<BattlePosInfo>().bSelectWaiting = true;
            unitPos.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().AttackReadyState();
            unitPos.GetComponent<BattlePosInfo>().bTargeted = true;
            fieldUnitList.Add(unitPos);
        }
    }

    /// <summary>
    /// Closes a battle phase and rebuilds the attack order for the next round. In PvP it reports
    /// the scene end and waits in NONE for the server's next turn. Otherwise it runs the local
    /// round setup: mana, hand, READY, support skills and the round banner, with the scene 8
    /// tutorial hooks checked first.
    /// </summary>
    void BattleEnd()
    {
        fieldUnitList.Clear();
        for (int _pos = 0; _pos < userList.Count; _pos++)
        {
            if (_pos > defencePosEndNum)
            {// 수비 유닛 0,1,2 번째를 뺀 유닛이 출력된다.
                if (lowestUser)
                {
                    fieldUnitOrdering(userList[_pos]);
                    fieldUnitOrdering(enemyList[_pos]);
                }
                else
                {
                    fieldUnitOrdering(enemyList[_pos]);
                    fieldUnitOrdering(userList[_pos]);
                }
            }
        }
        if (pvpMode)
        {
            Debug.Log("cNet.SendPacket<sCS_NOTICE_PVP_SCENE_END>");
            sCS_NOTICE_PVP_SCENE_END notice = new sCS_NOTICE_PVP_SCENE_END();
            notice.PVPGameIndex = pvpGameIdx;
            notice.MyUserIndex = userData.userIdx;
            notice.Turns = roundCnt;
            cNet.SendPacket(notice, (short)PacketProtocol.CS_NOTICE_PVP_SCENE_END);
            battleState = eBattleState.NONE;
            return;
        }
        else
        {
            if (Application.loadedLevel == 8 && MaxMana == 1)
            {// 박수 1됐을때 수비카드 내려감.
                // At the end of round 1 in scene 8, positions 0 to 6, 8 and 9 are freed. Hero
                // position 7 is left alone.
                for (int i = 0; i < 7; i++)
                {
                    userList[i].GetComponent<BattlePosInfo>().bUsingPos = false;
                }
                userList[8].GetComponent<BattlePosInfo>().bUsingPos = false;
                userList[9].GetComponent<BattlePosInfo>().bUsingPos = false;
            }
            else if (Application.loadedLevel == 8 && MaxMana == 2)
            {// 박수 2됐을 때 최종보스 소환카드 소환된다.

                // At the end of round 2 in scene 8, HeroAllAttackSummonCard entries are summoned
                // at the matching user positions, the attack order is cleared and the
                // hero-all-attack cinema plays in INTRO. When it ends, NextCinemaBtnClick goes to
                // STAGE_START, which starts the stage flow again.
                for (int i = 0; i < HeroAllAttackSummonCard.Count; i++)
                {
                    if (HeroAllAttackSummonCard[i] != null)
                    {
                        CardSummon(userList[i], i, HeroAllAttackSummonCard[i].GetComponent<CardInfo>(), false);
                    }
                }
                fieldUnitList.Clear();
                scenarioInfo = HeroAllAttackScenarioCinema;
                battleState = eBattleState.INTRO;
                return;
            }
            
            tutoUIShowTermETime = 0;
            SortFieldUnitAttackOrder();
            effUserReadyZone.gameObject.SetActive(false);
            effEnemyReadyZone.gameObject.SetActive(false);
            FieldUnitSummonPenaltyDelete();

            // PvP-in-PvE refills its countdown here because no server turn start does it in that
            // mode.
            if (userData.pvpInPvEing)
            {
                pvpSummonLimitTime.value = pvpSummonLimitMaxTime;
                manaBarFillImage.color = new Color(0f, 0f, 1f);
            }

            MaxManaUp();
            effManaUP.GetComponent<ParticleSystem>().Play();
            effEnemyManaUP.GetComponent<ParticleSystem>().Play();
            effManaUP.GetComponent<AudioSource>().Play();
            effEnemyManaUP.GetComponent<AudioSource>().Play();

            readyBtn.gameObject.SetActive(true);
            if (!scenarioPlay)
            {
                shuffleBtn.gameObject.SetActive(true);
            }
            SetCardHand();
            battleState = eBattleState.READY;
            SupportSkillUse();
            roundCnt++;
            roundTextAni.SetActive(true);
            roundTextAni.GetComponentInChildren<Text>().text = "ROUND" + roundCnt + "\nSUMMON PHASE";
            // Tutorial scenes hide ready again so that their READY steps decide when it returns.
            if (Application.loadedLevel == 5)
            {
                readyBtn.gameObject.SetActive(false);
            }
            else if (Application.loadedLevel == 6 && MaxMana == 2)
            {
                readyBtn.gameObject.SetActive(false);
            }
            else if (Application.loadedLevel == 7 && MaxMana == 2)
            {
                readyBtn.gameObject.SetActive(false);
            }
        }
        deckCntTextRender();
    }
    /// <summary>
    /// Calls SetDisSummonPenalty on every unit of both sides. The opening setup and each round
    /// setup run it.
    /// </summary>
    void FieldUnitSummonPenaltyDelete()
    {
        for (int _pos = 0; _pos < userList.Count; _pos++)
        {
            if (userList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo != null)
            {
                userList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SetDisSummonPenalty();
            }
            if (enemyList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo != null)
            {
                enemyList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SetDisSummonPenalty();
            }
        }
    }

    /// <summary>
    /// Hand count is the number of filled slots and deck count is the remaining pile, for both
    /// sides. With 3 filled slots and 22 cards left the texts read 3 and 22.
    /// </summary>
    public void deckCntTextRender()
    {
        int temp = 0;
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userHandSlotList[i].GetComponent<HandCard>().Card != null)
            {
                temp++;
            }
        }
        hancCardCntText.text = temp.ToString();
        deckCntText.text = userCardInfoList.Count.ToString();

        temp = 0;
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponent<HandCard>().Card != null)
            {
                temp++;
            }
        }
        EnemyHancCardCntText.text = temp.ToString();
        EnemyDeckCntText.text = enemyCardInfoList.Count.ToString();
    }
    /// <summary>
    /// Frees the casting slot and casts against the opposite side, choosing the lists by the slot's
    /// bEnemyPos.
    /// </summary>
    void UsingMagicCard(GameObject Casting)
    {
        Casting.GetComponent<BattlePosInfo>().bUsingPos = false;
        if (Casting.GetComponent<BattlePosInfo>().bEnemyPos)
        {
            CastingMagic(Casting, enemyList, userList);
        }
        else
        {
            CastingMagic(Casting, userList, enemyList);
        }
    }

    /// <summary>
    /// Chooses a target for attackPosSelectCard and starts the attack. It returns without attacking
    /// when nothing is selected, when the position is empty, or when that side is blocked from
    /// acting this round. Range attackers hit the last targetable opposing position, searching down
    /// from supportPosNum. The F14DSkill unit hits the highest-AP target, and every other unit uses
    /// column targeting.
    /// </summary>
    void UsingAttUnitCard()
    {
        if (attackPosSelectCard == null)
        {
            return;
        }
        defPosSelectCard = null;

        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo == null)
        {
            Debug.Log("Why?????? ");
            return;
        }
        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy == true && actForbidEUnit)
        {
            return;
        }
        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy == false && actForbidUnit)
        {
            return;
        }

        // 1.RangeAttack이면 ~ 
        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckRangeAttack())
        {// 레인지 어택일 때 - 뒤에서부터 상대방 유닛 삭제준비
            if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy == false)
            {
                for (int i = supportPosNum; i >= 0; i--)
                {
                    if (enemyList[i].GetComponent<BattlePosInfo>().bTargeted)
                    {
                        defPosSelectCard = enemyList[i];
                        break;
                    }
                }
            }
            else
            {
                for (int i = supportPosNum; i >= 0; i--)
                {
                    if (userList[i].GetComponent<BattlePosInfo>().bTargeted)
                    {
                        defPosSelectCard = userList[i];
                        break;
                    }
                }
            }
            // A range target already flagged for destruction is not attacked again, and the
            // attacker simply loses its turn.
            if (!defPosSelectCard.GetComponent<BattlePosInfo>().bDestroyState)
            {
                UnitAttackStart(attackPosSelectCard, defPosSelectCard);
            }
            return;
        }
        // ~ || F14D
        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitSkill == eUnitSkill.F14DSkill)
        {
            if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy)
            {
                UnitAttackTargetChoiceHighAP(userList);
            }
            else
            {
                UnitAttackTargetChoiceHighAP(enemyList);
            }
            return;
        }

        //2.레인지어택이 아니면..  --> 같은열에 아군몬스터 있냐?
        if (attackPosSelectCard.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy)
        {
            UnitAttackTargetChoice(userList);
        }
        else
        {
            UnitAttackTargetChoice(enemyList);
        }
    }
    /// <summary>
    /// First looks for a live, targetable position in the attacker's own hRow. If there is none it
    /// falls back to any in hRow 2, and if neither exists the unit does not attack. The lowest
    /// index wins in each pass. An attacker in hRow 1 facing an empty hRow 1 hits the first live
    /// hRow 2 target.
    /// </summary>
    void UnitAttackTargetChoice(List<GameObject> targetList)
    {
        // 같은 열에 타격할수있다.
        for (int _pos = 0; _pos < targetList.Count; _pos++)
        {
            if (attackPosSelectCard.GetComponent<BattlePosInfo>().hRow == targetList[_pos].GetComponent<BattlePosInfo>().hRow)
                if (targetList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                    if (!targetList[_pos].GetComponent<BattlePosInfo>().bDestroyState)
                    {
                        UnitAttackStart(attackPosSelectCard, targetList[_pos]);
                        return;
                    }
        }
        // 앞줄에 없으면 가운데 열이다.
        // 같은 열에 타격할수있는 적이 없다.
        for (int _pos = 0; _pos < targetList.Count; _pos++)
        {
            if (targetList[_pos].GetComponent<BattlePosInfo>().hRow == 2)
                if (targetList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                    if (!targetList[_pos].GetComponent<BattlePosInfo>().bDestroyState)
                    {
                        UnitAttackStart(attackPosSelectCard, targetList[_pos]);
                        return;
                    }
        }
    }
    /// <summary>
    /// Picks the live targetable position whose unit has the highest unitAp, and the first one
    /// found wins ties. If no position qualifies, UnitAttackStart gets null as the defender.
    /// </summary>
    void UnitAttackTargetChoiceHighAP(List<GameObject> targetList)
    {
        GameObject highDPUnit = null;
        for (int _pos = 0; _pos < targetList.Count; _pos++)
        {
            if (targetList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                if (!targetList[_pos].GetComponent<BattlePosInfo>().bDestroyState)
                {
                    if (highDPUnit == null)
                    {
                        highDPUnit = targetList[_pos];
                    }
                    else if (highDPUnit.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp <
                        targetList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().unitAp)
                    {
                        highDPUnit = targetList[_pos];
                    }
                }
        }
        UnitAttackStart(attackPosSelectCard, highDPUnit);
    }
    /// <summary>
    /// Hands the attack to the unit's UnitAI.Using with both positions, then takes the attacker out
    /// of the waiting set and removes its ready marker.
    /// </summary>
    void UnitAttackStart(GameObject attObj, GameObject defObj)
    {
        attObj.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().Using(attObj, defObj);
        attObj.GetComponent<BattlePosInfo>().bSelectWaiting = false;
        attObj.GetComponent<BattlePosInfo>().DisableReadtState();
    }
    /// <summary>
    /// Receives a dying unit object and finds its position, checking the enemy side first when
    /// bEnemy is set. It destroys that position's card info and, during READY, removes the position
    /// from the prepared attack order.
    /// </summary>
    public void UnitFinDestroyAni(GameObject dUnit)
    {// hp==0 포함
        if (dUnit.GetComponent<UnitAI>().bEnemy)
        {
            for (int _pos = 0; _pos < enemyList.Count; _pos++)
            {
                if (dUnit == enemyList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo)
                {
                    enemyList[_pos].GetComponent<BattlePosInfo>().CardInfoDestroy();
                    ReadyStateFieldUnitDeadOrdering(enemyList[_pos]);
                    return;
                }
            }
        }
        for (int _pos = 0; _pos < userList.Count; _pos++)
        {
            if (dUnit == userList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo)
            {
                userList[_pos].GetComponent<BattlePosInfo>().CardInfoDestroy();
                ReadyStateFieldUnitDeadOrdering(userList[_pos]);
                return;
            }
        }
    }

    /// <summary>
    /// Only during READY, when fieldUnitList already holds the next order, a dead unit's position
    /// is removed and the remaining labels are renumbered.
    /// </summary>
    void ReadyStateFieldUnitDeadOrdering(GameObject dUnit)
    {
        if (battleState != eBattleState.READY)
        {
            return;
        }
        for (int i = 0; i < fieldUnitList.Count; i++)
        {
            if (dUnit == fieldUnitList[i])
            {
                fieldUnitList.RemoveAt(i);
                SortFieldUnitAttackOrder();
                return;
            }
        }
    }
    /// <summary>
    /// Resolves the hit for an attacking unit using the attPos and defPos positions stored on its
    /// UnitAI.
    /// </summary>
    public void UnitFinAttackAni(GameObject attackUnit)
    {
        // 체력 감소 및 0이하 됐는가
        UnitAttack(attackUnit.GetComponent<UnitAI>().attPos, attackUnit.GetComponent<UnitAI>().defPos);
    }
    /// <summary>
    /// Applies damage to the defender through Damaged, passing the attacker's unit. Then each side
    /// is flagged for destruction if CheckDead reports it, so both can die from one exchange.
    /// Actual removal waits for CardDestroy in the DESTROY state.
    /// </summary>
    void UnitAttack(GameObject attackUnit, GameObject defUnit)
    {// 공격시 실행된다. 공격주체 유닛에게 0번지에서 휘청(공격주체) & 뎀지 입는 유닛에게 0번지에서 휘청(방어주체)

        if (defUnit.GetComponent<BattlePosInfo>().cardSummonInfo == null)
        {// 이미 죽은거인지 확인한다 죽었으면 건너뜀
            Debug.Log("defUnit Null 1");
            return;
        }

        // 방어유닛 스킬 켜질껀지 확인함.
        defUnit.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().Damaged(attackUnit.GetComponent<BattlePosInfo>().cardSummonInfo);

        if (defUnit.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead())
        {
            // 죽음처리
            defUnit.GetComponent<BattlePosInfo>().bDestroyState = true;
            defUnit = null;
        }
        if (attackUnit.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().CheckDead())
        {
            // 죽음처리
            attackUnit.GetComponent<BattlePosInfo>().bDestroyState = true;
            attackUnit = null;
        }
    }

    /// <summary>
    /// Removes every card flagged bDestroyState on both fields and both casting rows. This includes
    /// cast magic, which CastingMagic flags before it resolves.
    /// </summary>
    void CardDestroy()
    {
        CardDestroyExe(userList);
        CardDestroyExe(enemyList);
        CardDestroyExe(userCastingList);
        CardDestroyExe(enemyCastingList);

        battleState = eBattleState.CHECK_WAITING_CARD;
    }

    void CardDestroyExe(List<GameObject> posList)
    {
        for (int i = 0; i < posList.Count; i++)
        {
            if (posList[i].GetComponent<BattlePosInfo>().bDestroyState)
            {
                posList[i].GetComponent<BattlePosInfo>().CardInfoDestroy();
            }
        }
    }

    bool CheckUsingPos(List<GameObject> posList, int pos)
    {
        if (posList[pos].GetComponent<BattlePosInfo>().bUsingPos)
        {
            return true;
        }
        return false;
    }

    public bool SwitchPos(GameObject targetPos, GameObject pivotCard)
    {
        return false;
    }
    /// <summary>
    /// Shows mana including pending extras. Mana 3 with extraMana 2 over MaxMana 5 with
    /// extraMaxMana 1 reads 5/6.
    /// </summary>
    public void ChangeRenderMana()
    {
        Debug.Log("ChangeRenderMana");
        int tempMaxMana = MaxMana + extraMaxMana;
        ManaText.text = (Mana + extraMana) + "/" + tempMaxMana;
        tempMaxMana = EnemyMaxMana + enemyExtraMaxMana;
        EnemyManaText.text = (EnemyMana + enemyExtraMana) + "/" + tempMaxMana;
    }
    /// <summary>
    /// User mana update for each READY frame. Outside PvP it forces the battle phase once ManaETime
    /// reaches increaseManaTime, clearing both ready flags and triggering every occupied enemy
    /// casting slot's SetBattleMagicCardInfo. It then redraws the mana text and runs auto-play.
    /// </summary>
    void RenderMana()
    {
        if (battleState != eBattleState.READY)
        {
            return;
        }
        if (increaseManaTime <= ManaETime && !pvpMode)
        {
            // 강제 배틀 스테이트 이동
            readyBtn.gameObject.SetActive(false);
            battleState = eBattleState.BATTLE_START_READY;
            userReadyOk = false;
            enemyReadyOk = false;

            // 캐스팅 마법 배틀시작하자마자 소멸 적용
            for (int i = 0; i < enemyCastingList.Count; i++)
            {
                if (enemyCastingList[i].GetComponent<BattlePosInfo>().bUsingPos)
                {
                    enemyCastingList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().SetBattleMagicCardInfo();
                }
            }
        }
        ManaText.text = Mana + "/" + MaxMana;
        // Auto-play presses ready as soon as every user position is filled. Otherwise it tries one
        // user summon every userDecideTime.
        if (autoPlaying == true)
        {
            if (AIFullFieldCheck(userList))
            {
                UserPressReadyBtn();
                return;
            }
            userDecideETime += Time.deltaTime;

            if (userDecideETime > userDecideTime)
            {
                UserSummonAI();
                userDecideETime = 0f;
            }
        }
    }
    /// <summary>
    /// Handles the ready button only during an unready READY phase. Tutorial scenes first close
    /// their hints. In PvP only a request is sent, and the user becomes ready when the server
    /// answers. Other modes hide ready and shuffle and ready the user at once.
    /// </summary>
    public void UserPressReadyBtn()
    {
        if (!IsReadyState())
        {
            return;
        }

        cEffInfo.ButtonEffPlay();
        if (Application.loadedLevel == 5)
        {
            battleBtnTuto.SetActive(false);
        }
        else if (Application.loadedLevel == 6)
        {
            userList[9].GetComponent<BattlePosInfo>().bUsingPos = false;
            battleBtnTuto.SetActive(false);
            tutoUIShowReadyETime = 0;
            StageFinTuto.SetActive(false);
        }
        else if (Application.loadedLevel == 7)
        {
            tutoUIShowReadyETime = 0;
            Destroy(ManaUseTuto);
        }
        else if (Application.loadedLevel == 8)
        {
            tutoUIShowReadyETime = 0;
            PosTuto.SetActive(false);
        }


        if (pvpMode)
        {
            sCS_PVP_TURN_READY_REQUEST req = new sCS_PVP_TURN_READY_REQUEST();
            req.PVPGameIndex = pvpGameIdx;
            req.UserIndex = userData.userIdx;
            cNet.SendPacket(req, (short)PacketProtocol.CS_PVP_TURN_READY_REQUEST);
            readyBtn.gameObject.SetActive(false);
        }
        else
        {
            readyBtn.gameObject.SetActive(false);
            shuffleBtn.gameObject.SetActive(false);
            UserReady();
        }
    }
    bool CheckAllReady()
    {
        if (userReadyOk && enemyReadyOk)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shows a ready line that matches the enemy's current behaviour, unless a bubble is already
    /// up. NONE shows nothing, and both NORMAL and PVP use the normal line.
    /// </summary>
    void TalkEnemyReady()
    {
        if (enemyTalk.activeSelf)
        {
            return;
        }

        // Enemy
        switch (enemyDecideType)
        {
            case eEnemyDecideType.FAST:
                enemyTalkText.text = cLocalDesc.GetFastReadyText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                break;
            case eEnemyDecideType.NORMAL:
            case eEnemyDecideType.PVP:
                enemyTalkText.text = cLocalDesc.GetNormalReadyText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                break;
            case eEnemyDecideType.USERSUMMON:
                enemyTalkText.text = cLocalDesc.GetUserSummonReadyText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                break;
            case eEnemyDecideType.NONE:
                return;
        }
        enemyTalk.SetActive(true);
        enemyTalk.GetComponent<AutoObjActive>().SetActiveFalseTime(2f);
        enemyBoringTalkETime = 0f;
    }

    /// <summary>
    /// Local enemy AI for each READY frame, skipped once the enemy is ready. Outside PvP the enemy
    /// is forced ready 7 seconds after the user readies, and in every mode once all enemy positions
    /// are filled. The frame then rolls a behaviour if none is set, summons on its timer, and may
    /// show idle chatter.
    /// </summary>
    void EnemyRenderMana()
    {
        if (battleState != eBattleState.READY)
        {
            return;
        }

        if (enemyReadyOk == true)
        {
            return;
        }
        if (userReadyOk == true && !pvpMode)
        {
            userReadyWaitingETime += Time.deltaTime;
            if (userReadyWaitingETime > userReadyWaitingTime)
            {// 7초간 Ready버튼 안누르면 자동준비 눌림.
                EnemyReady();
                Debug.Log("여기 걸리면 안되는데... 왜 걸리는거지...");
            }
        }

        if (AIFullFieldCheck(enemyList))
        {
            EnemyReady();
        }

        if (enemyDecideType == eEnemyDecideType.NONE && !enemyReadyOk)
        {
            // Random.Range with int arguments excludes the upper bound, so Range(0, 2) returns 0
            // or 1 and each roll is 50%. FAST needs an affordable unit. USERSUMMON is forced when
            // the enemy holds no affordable unit but does hold affordable hero-forbid magic, and
            // otherwise each remaining choice takes half.
            if ((Random.Range(0, 2) == 0) && EnemyAISummonUnitCheck())
            {// fastType을 50%의 확률로 시작한다.
                enemyDecideType = eEnemyDecideType.FAST;
                enemyDecideTime = 1;
            }
            else if (!EnemyAISummonUnitCheck() && EnemyAISummonForbidHeroMagicCheck())
            {
                enemyDecideType = eEnemyDecideType.USERSUMMON;
            }
            else if (Random.Range(0, 2) == 0)
            {
                // userSummonType을 50%의 확률로 시작한다.
                enemyDecideType = eEnemyDecideType.USERSUMMON;
            }
            else
            {// normal type
                enemyDecideType = eEnemyDecideType.NORMAL;
                enemyDecideTime = 3;
            }
        }
        EnemyManaETime += Time.deltaTime;
        enemyDecideETime += Time.deltaTime;
        enemyBoringTalkETime += Time.deltaTime;
        // USERSUMMON places nothing on its timer, and PVP never summons locally. Only FAST and
        // NORMAL call EnemySummonAI here.
        if (enemyDecideType == eEnemyDecideType.USERSUMMON)
        {
        }
        else if (enemyDecideType != eEnemyDecideType.PVP)
        {
            if (enemyDecideETime > enemyDecideTime)
            {
                EnemySummonAI();
                enemyDecideETime = 0f;
            }
        }

        if (enemyBoringTalkETime > enemyBoringTalkTime)
        {
            if (!enemyTalk.activeSelf)
            {
                enemyTalkText.text = cLocalDesc.GetBoringReadyText(enemyHero.GetComponent<UnitAI>().cCardInfo.CardIdx);
                enemyTalk.SetActive(true);
                enemyTalk.GetComponent<AutoObjActive>().SetActiveFalseTime(2f);
                enemyBoringTalkETime = 0f;
            }
        }
        EnemyManaText.text = EnemyMana + "/" + EnemyMaxMana;
    }

    /// <summary>
    /// Raises each side's cap by one, up to 10 plus its extra cap, refills mana to the cap plus the
    /// one-shot extra and resets the timers. It also deals the enemy hand and clears both act
    /// blocks. With MaxMana already 10 and no extra cap it stays 10, and extraMana 2 makes Mana 12
    /// for that round.
    /// </summary>
    void MaxManaUp()
    {
        if (MaxMana < 10 + extraMaxMana)
        {
            MaxMana++;
        }
        Mana = MaxMana;
        Mana += extraMana;
        extraMana = 0;
        ManaETime = 0;

        // 에너미 MAX MANA UP
        if (EnemyMaxMana < 10 + enemyExtraMaxMana)
        {
            EnemyMaxMana++;
        }
        EnemyMana = EnemyMaxMana;
        EnemyMana += enemyExtraMana;
        enemyExtraMana = 0;
        EnemyManaETime = 0f;
        enemyDecideETime = 0f;

        SetEnemyCardHand();

        EnemyManaText.text = EnemyMana + "/" + EnemyMaxMana;
        actForbidUnit = false;
        actForbidEUnit = false;
    }

    /// <summary>
    /// Runs only once per phase because of the early return. It marks the user ready, shows the
    /// ready effects and unit poses, and hides hurry-up. Outside PvP a USERSUMMON enemy switches to
    /// NORMAL with a 1 second interval, so it finishes its own summons soon after.
    /// </summary>
    void UserReady()
    {
        if (userReadyOk)
        {
            return;
        }
        userReadyOk = true;
        userReadyWaitingETime = 0;
        effUserReadyZone.gameObject.SetActive(true);
        userReadyBG.SetActive(true);
        EffReadyUnitShow(userList);

        cEffInfo.PlayEffOnce(this.transform, cEffInfo.EFFReadyButtonDisable());

        if (effHurryUp != null && effHurryUp.activeSelf)
        {
            effHurryUp.gameObject.SetActive(false);
        }
        if (!pvpMode)
        {
            if (enemyDecideType == eEnemyDecideType.USERSUMMON)
            {
                enemyDecideType = eEnemyDecideType.NORMAL;
                enemyDecideTime = 1;
                userReadyWaitingETime = 0;
            }
        }
    }
    /// <summary>
    /// Marks the enemy ready, shows its ready effects and unit poses, and pushes EnemyManaETime to
    /// its limit. Outside PVP the behaviour goes back to NONE for the next phase.
    /// </summary>
    void EnemyReady()
    {
        enemyReadyOk = true;
        effEnemyReadyZone.gameObject.SetActive(true);
        EffReadyUnitShow(enemyList);


        enemyReadyBG.SetActive(true);
        EnemyManaETime = EnemyIncreaseManaTime;
        if (enemyDecideType != eEnemyDecideType.PVP)
        {
            enemyDecideType = eEnemyDecideType.NONE;
        }
    }

    /// <summary>
    /// True only when every position in the list is occupied. With ten positions, the tenth
    /// occupied one makes the count match and returns early.
    /// </summary>
    bool AIFullFieldCheck(List<GameObject> usingSideList)
    {
        int unitNum = 0;
        for (int i = 0; i < usingSideList.Count; i++)
        {
            if (usingSideList[i].GetComponent<BattlePosInfo>().bUsingPos)
            {
                unitNum++;
                if (usingSideList.Count == unitNum)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True when some user hand card is a unit that the current Mana can pay for. Empty slots are
    /// skipped.
    /// </summary>
    bool UserAISummonUnitCheck()
    {
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
                {
                    if (Mana >= userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when the user holds affordable magic flagged magicTargetHeroForbid. UserSummonAI has no
    /// caller for it in this class, while the enemy version drives the USERSUMMON roll.
    /// </summary>
    bool UserAISummonForbidHeroMagicCheck()
    {
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.MAGIC)
                {
                    if (Mana >= userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                    {// 주인공 체력이 반인 마법 패치_특혜 발동
                        if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }
    
    bool EnemyAISummonUnitCheck()
    {
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
                {
                    if (EnemyMana >= enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    bool EnemyAISummonForbidHeroMagicCheck()
    {
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.MAGIC)
                {
                    if (EnemyMana >= enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                    {// 주인공 체력이 반인 마법 패치_특혜 발동
                        if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Enemy answer to a user summon in USERSUMMON mode. It first tries cards costing exactly
    /// EnemyMana, then cheaper ones, stops at the first success and shows a ready line.
    /// </summary>
    void EnemyDecideTypeUserSummonAI()
    {
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (EnemyMana == enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (enemySummon(enemyHandSlotList[i]))
                    {
                        TalkEnemyReady();
                        return;
                    }
                }
            }
        }
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (EnemyMana > enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (enemySummon(enemyHandSlotList[i]))
                    {
                        TalkEnemyReady();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Readies the enemy at once when it cannot pay for any unit. Otherwise one pass tries cards
    /// costing exactly EnemyMana, then a second pass tries cheaper ones. Hero-forbid magic is tried
    /// only while some targetable non-hero position exists on the relevant side, and the first pass
    /// stops at such a card whether or not it was played. If nothing is played, the enemy readies.
    /// </summary>
    void EnemySummonAI()
    {
        if (!EnemyAISummonUnitCheck())
        {
            EnemyReady();
            return;
        }

        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (EnemyMana == enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                    {// hero에게 날라가지 않도록 고정함
                        if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().effCastingType == eEFFCastingType.BUFF)
                        {
                            for (int _pos = 0; _pos < enemyList.Count; _pos++)
                            {
                                // The position found here is only a precondition. enemySummon
                                // picks its own target, so it may run once per qualifying position
                                // until one succeeds.
                                if (enemyList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (enemySummon(enemyHandSlotList[i]))
                                    {
                                        TalkEnemyReady();
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int _pos = 0; _pos < userList.Count; _pos++)
                            {
                                if (userList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (enemySummon(enemyHandSlotList[i]))
                                    {
                                        TalkEnemyReady();
                                        return;
                                    }
                                }
                            }
                        }
                        break;
                    }
                    else
                    {
                        if (enemySummon(enemyHandSlotList[i]))
                        {
                            TalkEnemyReady();
                            return;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (EnemyMana > enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                    {// hero에게 날라가지 않도록 고정함
                        if (enemyHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().effCastingType == eEFFCastingType.BUFF)
                        {
                            for (int _pos = 0; _pos < enemyList.Count; _pos++)
                            {
                                if (enemyList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (enemySummon(enemyHandSlotList[i]))
                                    {
                                        TalkEnemyReady();
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int _pos = 0; _pos < userList.Count; _pos++)
                            {
                                if (userList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (enemySummon(enemyHandSlotList[i]))
                                    {
                                        TalkEnemyReady();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (enemySummon(enemyHandSlotList[i]))
                        {
                            TalkEnemyReady();
                            return;
                        }
                    }
                }
            }
        }
        EnemyReady();
    }

    /// <summary>
    /// Auto-play for the user, mirroring EnemySummonAI with exact-cost cards first and then cheaper
    /// ones. With no affordable unit, full mana and shuffle still available, it shuffles instead
    /// and tries again on the next tick. If nothing is played it presses ready.
    /// </summary>
    void UserSummonAI()
    {
        if (!UserAISummonUnitCheck())
        {
            // 유닛카드가 없으면 셔플을 받고 유닛카드가 있으면 내지않으면 준비완료
            if (shuffleBtn.isActiveAndEnabled && MaxMana == Mana)
            {
                Shuffle();
                return;
            }
        }
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (Mana == userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                    {// hero에게 날라가지 않도록 고정함
                        if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().effCastingType == eEFFCastingType.BUFF)
                        {
                            for (int _pos = 0; _pos < userList.Count; _pos++)
                            {
                                if (userList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (AIUserSummon(userHandSlotList[i]))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int _pos = 0; _pos < enemyList.Count; _pos++)
                            {
                                if (enemyList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (AIUserSummon(userHandSlotList[i]))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        break;
                    }
                    else
                    {
                        if (AIUserSummon(userHandSlotList[i]))
                        {
                            return;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card != null)
            {
                if (Mana > userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost)
                {
                    if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                    {// hero에게 날라가지 않도록 고정함
                        if (userHandSlotList[i].GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().effCastingType == eEFFCastingType.BUFF)
                        {
                            for (int _pos = 0; _pos < userList.Count; _pos++)
                            {
                                if (userList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (AIUserSummon(userHandSlotList[i]))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int _pos = 0; _pos < enemyList.Count; _pos++)
                            {
                                if (enemyList[_pos].GetComponent<BattlePosInfo>().bTargeted && heroPosNum != _pos)
                                {
                                    if (AIUserSummon(userHandSlotList[i]))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (AIUserSummon(userHandSlotList[i]))
                        {
                            return;
                        }
                    }
                }
            }
        }
        UserPressReadyBtn();
    }

    /// <summary>
    /// Places a card and spends mana without checking it. For a unit it creates the battle card,
    /// links it to the position, marks the position used and applies the summon skill unless
    /// bSummonSkill is false. For magic it uses the caster's first free casting slot and returns
    /// false when none is free. A unit always returns true.
    /// </summary>
    bool CardSummon(GameObject posInfo, int pos, CardInfo card, bool bEnemy, bool bSummonSkill = true)
    {
        if (card.cardType == eCardType.UNIT)
        {
            // The new unit appears 0.5 above its position.
            GameObject summonObj = Instantiate(battleUnitCard,
                new Vector3(posInfo.transform.position.x, posInfo.transform.position.y + 0.5f, posInfo.transform.position.z),
                new Quaternion(0, 0, 0, 0)) as GameObject;


            posInfo.GetComponent<BattlePosInfo>().cardSummonInfo = summonObj;
            summonObj.GetComponent<UnitAI>().cCardInfo = card;

            summonObj.GetComponent<UnitAI>().SetUnitSummonOrder(unitSummonOrderNum++);
            summonObj.GetComponent<UnitAI>().SetFieldPos(pos);
            posInfo.GetComponent<BattlePosInfo>().cardType = eCardType.UNIT;
            posInfo.GetComponent<BattlePosInfo>().bUsingPos = true;
            posInfo.GetComponent<BattlePosInfo>().SetUnit();

            if (bEnemy)
            {// 에너미의 마나차감
                EnemyMana -= card.Cost;
                effEnemyManaUse.GetComponent<ParticleSystem>().Play();

                summonObj.GetComponent<UnitAI>().bEnemy = true;
                summonObj.GetComponent<CardMove>().bEnemyCard = true;
                // The Ani child of enemy units is turned 180 degrees around Y so they face the
                // other way.
                summonObj.GetComponentInChildren<Transform>().transform.FindChild("Ani").rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            else
            {// 아군의 마나차감
                Mana -= card.Cost;
            }

            summonObj.GetComponent<UnitAI>().SetInit();
            if (bSummonSkill)
            {
                summonObj.GetComponent<UnitAI>().SkillApplySummon();
            }

            // Only non-defence units summoned during READY are queued to act at once. Defence
            // units become targetable immediately. Units placed outside READY, such as the opening
            // summons, become targetable when fieldUnitOrdering includes them.
            if (battleState == eBattleState.READY && !CheckDefPos(pos))
            {
                summonUnitList.Add(posInfo); // 소환대기
            }
            else if (CheckDefPos(pos))
            {
                posInfo.GetComponent<BattlePosInfo>().bTargeted = true;
            }
        }
        else if (card.cardType == eCardType.MAGIC)
        {
            if (bEnemy)
            {
                for (int _pos = 0; _pos < enemyCastingList.Count; _pos++)
                {
                    if (!enemyCastingList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    {
                        GameObject tempObj = Instantiate(battleMagicCard, enemyCastingList[_pos].transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
                        EnemyMana -= card.Cost;
                        effEnemyManaUse.GetComponent<ParticleSystem>().Play();

                        tempObj.GetComponent<MagicAI>().cCardInfo = card;
                        // The magic keeps its target position and caster, then waits in the queue
                        // until Update casts it through UsingMagicCard.
                        tempObj.GetComponent<MagicAI>().targetPos = posInfo;
                        tempObj.GetComponent<MagicAI>().castingObj = enemyHero;
                        enemyCastingList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo = tempObj;
                        enemyCastingList[_pos].GetComponent<BattlePosInfo>().cardType = eCardType.MAGIC;
                        enemyCastingList[_pos].GetComponent<BattlePosInfo>().bUsingPos = true;
                        tempObj.GetComponent<CardMove>().bEnemyCard = true;
                        tempObj.GetComponent<MagicAI>().bEnemy = true;
                        tempObj.GetComponent<MagicAI>().SetInit();

                        summonUnitList.Add(enemyCastingList[_pos]); // 소환대기
                        return true;
                    }
                }
                return false;
            }
            else
            {
                for (int _pos = 0; _pos < userCastingList.Count; _pos++)
                {
                    if (!userCastingList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    {
                        GameObject tempObj = Instantiate(battleMagicCard, userCastingList[_pos].transform.position, new Quaternion(0, 0, 0, 0)) as GameObject;
                        Mana -= card.Cost;

                        tempObj.GetComponent<MagicAI>().cCardInfo = card;
                        tempObj.GetComponent<MagicAI>().targetPos = posInfo;
                        tempObj.GetComponent<MagicAI>().castingObj = hero;
                        userCastingList[_pos].GetComponent<BattlePosInfo>().cardSummonInfo = tempObj;
                        userCastingList[_pos].GetComponent<BattlePosInfo>().cardType = eCardType.MAGIC;
                        userCastingList[_pos].GetComponent<BattlePosInfo>().bUsingPos = true;
                        tempObj.GetComponent<MagicAI>().SetInit();

                        summonUnitList.Add(userCastingList[_pos]); // 소환대기
                        return true;
                    }
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Auto-places a user hand card by class. Support-skill units take the support slot when it is
    /// free. Defence-skill units, and units with Attack at most twice Defence, go to defensive
    /// placement, and all others to attack placement. Attack 5 with Defence 3 counts as defensive,
    /// while Attack 7 with Defence 3 attacks. A support unit whose slot is taken falls through to
    /// the stat rule.
    /// </summary>
    bool AIUserSummon(GameObject handslot)
    {
        shuffleBtn.gameObject.SetActive(false);

        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
        {
            if ((int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill > (int)eUnitSkill.SupportSkillStartNum &&
                !userList[supportPosNum].GetComponent<BattlePosInfo>().bUsingPos)
            {
                if (CardSummon(userList[supportPosNum],
                supportPosNum,
                handslot.GetComponent<HandCard>().Card.GetComponent<CardInfo>(),
                false))
                {
                    handslot.GetComponent<HandCard>().SummonFin();
                }
            }
            else if ((int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill > (int)eUnitSkill.DefenceSkillStartNum &&
            (int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill < (int)eUnitSkill.SupportSkillStartNum)
            {// DF유닛이면서 스킬이 붙어있는 녀석은 앞
                AIDSumnmon(handslot, false, userList);
            }
            else if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Attack <=
                        handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Defence * 2)
            {// 방어유닛이면 앞
                AIDSumnmon(handslot, false, userList);
            }
            else
            {// 공격유닛인 경우
                AIASumnmon(handslot, false, userList, enemyList);
            }
        }
        else if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.MAGIC)
        {// 마법을 썼는데 pass가 걸리면 false만 뱉는다. 그러면 다른 카드를 계속해서 내려고 할것이다.
            // Only magic can report failure here. Unit branches return true even when nothing was
            // placed, which ends the caller's search.
            if (!AIMagicSummon(handslot.GetComponentInChildren<HandCard>(), false, userList, enemyList))
            {
                return false;
            }
        }
        deckCntTextRender();
        return true;
    }
    /// <summary>
    /// Enemy counterpart of AIUserSummon with the lists swapped and bEnemy set, so mana is taken
    /// from EnemyMana and cards face the other way.
    /// </summary>
    bool enemySummon(GameObject handslot)
    {
        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
        {
            if ((int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill > (int)eUnitSkill.SupportSkillStartNum &&
                !enemyList[supportPosNum].GetComponent<BattlePosInfo>().bUsingPos)
            {
                if (CardSummon(enemyList[supportPosNum],
               supportPosNum,
               handslot.GetComponent<HandCard>().Card.GetComponent<CardInfo>(),
               true))
                {
                    handslot.GetComponent<HandCard>().SummonFin();
                }
            }
            else if ((int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill > (int)eUnitSkill.DefenceSkillStartNum &&
            (int)handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().unitSkill < (int)eUnitSkill.SupportSkillStartNum)
            {// DF유닛이면서 스킬이 붙어있는 녀석은 앞
                AIDSumnmon(handslot, true, enemyList);
            }
            else if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Attack <=
                        handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Defence * 2)
            {// 방어유닛이면 앞
                AIDSumnmon(handslot, true, enemyList);
            }
            else
            {// 공격유닛인 경우
                AIASumnmon(handslot, true, enemyList, userList);
            }
        }
        else if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.MAGIC)
        {// 마법을 썼는데 pass가 걸리면 false만 뱉는다. 그러면 다른 카드를 계속해서 내려고 할것이다.
            if (!AIMagicSummon(handslot.GetComponentInChildren<HandCard>(), true, enemyList, userList))
            {
                return false;
            }
        }
        deckCntTextRender();
        return true;
    }

    /// <summary>
    /// Chooses a target for AI magic. Buff magic prefers position 4 of its own side when
    /// targetable, otherwise the first targetable own position, skipping the hero when forbidden.
    /// Attack magic walks targetable opposing positions with a one in three chance each and falls
    /// back to the opposing hero when allowed. A failed CardSummon, meaning no free casting slot,
    /// returns false.
    /// </summary>
    bool AIMagicSummon(HandCard handCard, bool bEnemy, List<GameObject> usingSideList, List<GameObject> targetSideList)
    {
        if (handCard.Card.GetComponent<CardInfo>().effCastingType == eEFFCastingType.BUFF)
        {// 버프일 때
            if (usingSideList[4].GetComponent<BattlePosInfo>().bTargeted)
            {
                if (CardSummon(usingSideList[4],
                    4,
                    handCard.Card.GetComponent<CardInfo>(),
                    bEnemy))
                {
                    handCard.SummonFin();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (usingSideList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                {
                    if (_pos == heroPosNum && handCard.Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                    {// 주인공 패시브 마법 패치 체크.
                        continue;
                    }
                    if (CardSummon(usingSideList[_pos], _pos, handCard.Card.GetComponent<CardInfo>(), bEnemy))
                    {
                        handCard.SummonFin();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            //attack
            for (int _pos = 0; _pos < targetSideList.Count; _pos++)
            {
                if (targetSideList[_pos].GetComponent<BattlePosInfo>().bTargeted)
                {
                    // Random.Range(0, 3) gives 0, 1 or 2, so each targetable position is picked
                    // with a one in three chance, earlier positions being tried first.
                    if (Random.Range(0, 3) == 0)
                    {
                        if (_pos == heroPosNum && handCard.Card.GetComponent<CardInfo>().magicTargetHeroForbid)
                        {// 주인공 패시브 마법 패치 체크.
                            continue;
                        }
                        if (CardSummon(targetSideList[_pos], _pos, handCard.Card.GetComponent<CardInfo>(), bEnemy))
                        {
                            handCard.SummonFin();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            if (targetSideList[heroPosNum].GetComponent<BattlePosInfo>().bTargeted && !handCard.Card.GetComponent<CardInfo>().magicTargetHeroForbid)
            {
                if (CardSummon(targetSideList[heroPosNum], heroPosNum, handCard.Card.GetComponent<CardInfo>(), bEnemy))
                {
                    handCard.SummonFin();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Defensive placement order: position 1, then 0, then 2 when position 8 is occupied, then 4,
    /// then the first free position with vRow 1, 2, 3 and 4 in turn, and finally any free position.
    /// The hand slot is emptied only when CardSummon succeeds.
    /// </summary>
    void AIDSumnmon(GameObject handslot, bool bEnemy, List<GameObject> usingSideList)
    {
        if (!usingSideList[1].GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (CardSummon(usingSideList[1],
                1,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else if (!usingSideList[0].GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (CardSummon(usingSideList[0],
                0,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else if (usingSideList[6].GetComponent<BattlePosInfo>().bUsingPos && !usingSideList[0].GetComponent<BattlePosInfo>().bUsingPos)
        {// 히어로가 켜지면
            if (CardSummon(usingSideList[0],
                0,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else if (usingSideList[8].GetComponent<BattlePosInfo>().bUsingPos && !usingSideList[2].GetComponent<BattlePosInfo>().bUsingPos)
        {// 히어로가 켜지면
            if (CardSummon(usingSideList[2],
                2,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else if (!usingSideList[4].GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (CardSummon(usingSideList[4],
                4,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else
        {
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 1)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 2)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 3)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 4)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                    {
                        handslot.GetComponentInChildren<HandCard>().SummonFin();
                        return;
                    }
            }
        }
    }
    /// <summary>
    /// Attack placement order: position 3 when both it and the opposing 3 are empty, likewise 5,
    /// then vRow 4 outside hRow 2, then vRow 3, 2 and 1, and finally any free position.
    /// </summary>
    void AIASumnmon(GameObject handslot, bool bEnemy, List<GameObject> usingSideList, List<GameObject> targetSideList)
    {
        if (!usingSideList[3].GetComponent<BattlePosInfo>().bUsingPos && !targetSideList[3].GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (CardSummon(usingSideList[3],
                3,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else if (!usingSideList[5].GetComponent<BattlePosInfo>().bUsingPos && !targetSideList[5].GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (CardSummon(usingSideList[5],
                5,
                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                bEnemy))
            {
                handslot.GetComponentInChildren<HandCard>().SummonFin();
            }
        }
        else
        {
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 4 && usingSideList[_pos].GetComponent<BattlePosInfo>().hRow != 2)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 3)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 2)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (usingSideList[_pos].GetComponent<BattlePosInfo>().vRow == 1)
                        if (CardSummon(usingSideList[_pos],
                            _pos,
                            handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                            bEnemy))
                        {
                            handslot.GetComponentInChildren<HandCard>().SummonFin();
                            return;
                        }
            }
            for (int _pos = 0; _pos < usingSideList.Count; _pos++)
            {
                if (!usingSideList[_pos].GetComponent<BattlePosInfo>().bUsingPos)
                    if (CardSummon(usingSideList[_pos],
                        _pos,
                        handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                        bEnemy))
                    {
                        handslot.GetComponentInChildren<HandCard>().SummonFin();
                        return;
                    }
            }
        }
    }

    /// <summary>
    /// Draws one card into an empty slot. The index is random, or 0 when randomSetHandCard is off,
    /// and clamped to the last entry. An entry that tests false as a Unity object, null or
    /// destroyed, is replaced by entry 0.
    /// </summary>
    void SetCardHandSlot(GameObject handslot)
    {
        if (handslot.GetComponent<HandCard>().Card != null)
        {
            return;
        }
        if (userCardInfoList.Count <= 0)
        {
            return;
        }

        int temp = Random.Range(0, userCardInfoList.Count);

        if (!randomSetHandCard)
        {
            temp = 0;
        }
        if (temp > userCardInfoList.Count - 1)
        {
            temp = userCardInfoList.Count - 1;
        }

        if (userCardInfoList[temp])
        {
            handslot.GetComponent<HandCard>().GetCard(userCardInfoList[temp]);
            userCardInfoList.RemoveAt(temp);
        }
        else
        {
            handslot.GetComponent<HandCard>().GetCard(userCardInfoList[0]);
            userCardInfoList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Fills empty slots in slot order. When the pile runs out, the remaining slots stay empty and
    /// shuffle is hidden, since a shuffle could not draw anything.
    /// </summary>
    void SetCardHand()
    {
        cEffInfo.PlayEffOnce(this.transform, cEffInfo.EFFShuffleSetCard());
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            if (userCardInfoList.Count <= 0)
            {
                shuffleBtn.gameObject.SetActive(false);
                return;
            }
            SetCardHandSlot(userHandSlotList[i]);
        }
    }

    /// <summary>
    /// Returns every unlocked hand card to the end of the pile, empties those slots and redraws.
    /// Because draws are random, returned cards can come back. When every slot is locked nothing
    /// changes and the button shows again. Otherwise shuffle stays hidden until the next round
    /// setup.
    /// </summary>
    public void Shuffle()
    {
        cEffInfo.ButtonEffPlay();
        cEffInfo.PlayEffOnce(this.transform, cEffInfo.EFFShuffleButtonDisable());
        shuffleBtn.gameObject.SetActive(false);
        bool bShuffleOk = false;
        // 핸드 카드 한장씩 본다
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            // 락이 걸려있지 않으면 ㄲ
            if (!userHandSlotList[i].GetComponent<HandCard>().cardLock.isOn)
            {
                userCardInfoList.Add(userHandSlotList[i].GetComponent<HandCard>().Card); // 핸드 카드를 서머너에게 되돌려줌.
                userHandSlotList[i].GetComponent<HandCard>().SummonFin(); // 핸드 카드 날림
                bShuffleOk = true;
            }
        }
        if (bShuffleOk)
        {
            SetCardHand();
        }
        else
        {
            shuffleBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Toggles auto-play. Turning it on restarts the decision timer, so the first auto move comes a
    /// full interval later.
    /// </summary>
    public void BtnAuto()
    {
        if (autoPlaying == false)
        {
            autoPlaying = true;
            effAutoingBtn.gameObject.SetActive(true);
            userDecideETime = 0f;
        }
        else
        {
            autoPlaying = false;
            effAutoingBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Toggles game speed between 1 and fastSpeed and saves the choice, which Start reads back for
    /// the next battle.
    /// </summary>
    public void BtnFast()
    {
        if (fastPlaying == false)
        {
            fastPlaying = true;
            Time.timeScale = fastSpeed;
            effFastingBtn.gameObject.SetActive(true);
        }
        else
        {
            fastPlaying = false;
            Time.timeScale = 1f;
            effFastingBtn.gameObject.SetActive(false);
        }

        userData.SetFastBattle(fastPlaying);
    }

    /// <summary>
    /// Copies exactly the first 30 cards of the selected deck, so that deck must hold at least 30.
    /// Scenarios keep whatever list is already set.
    /// </summary>
    void SetUserCardList()
    {
        if (scenarioPlay)
            return; // 시나리오에서는 카드 리스트가 비어있는게 좋다.

        userCardInfoList.Clear();

        for (int i = 0; i < 30; i++)
        { // 유저 덱에서 카드를 받아 카드 리스트를 만든다.
            userCardInfoList.Add(userData.decklist[userData.GetSelectingPlayDeckNum()].deckList[i]);
        }
    }

    /// <summary>
    /// Builds the enemy pile by mode. Hero war gets four random cards costing 4, 5, 6 and 7. Mirror
    /// battles copy the user's selected deck, and normal mode takes enemyDeckList. Any other mode
    /// draws 30 random picks from CardInfoList, where repeats are possible.
    /// </summary>
    void SetEnemyCardList()
    {
        if (scenarioPlay)
            return; // 시나리오에서는 카드 리스트가 비어있는게 좋다.

        enemyCardInfoList.Clear();
        if (heroWarMode)
        {
            enemyCardInfoList.Add(allCardData.GetCostRandomCardInfo(4));
            enemyCardInfoList.Add(allCardData.GetCostRandomCardInfo(5));
            enemyCardInfoList.Add(allCardData.GetCostRandomCardInfo(6));
            enemyCardInfoList.Add(allCardData.GetCostRandomCardInfo(7));
        }
        else if (mirrorBattleMode)
        {
            for (int i = 0; i < 30; i++)
            {
                enemyCardInfoList.Add(userData.decklist[userData.GetSelectingPlayDeckNum()].deckList[i]);
            }
        }
        else if (normalMode)
        {
            for (int i = 0; i < 30; i++)
            {
                enemyCardInfoList.Add(userData.enemyDeckList[i]);
            }
        }
        else // 임시로 전체카드에서 뽑아서 넣어둔다.
        {
            for (int i = 0; i < 30; i++)
            {
                enemyCardInfoList.Add(CardInfoList[Random.Range(0, CardInfoList.Count)]);
            }
        }
    }

    //Enemy
    void SetEnemyCardHand()
    {
        // Fills every empty enemy hand slot. MaxManaUp calls this each round, and it stops quietly
        // when the pile is empty.
        for (int i = 0; i < enemyHandSlotList.Count; i++)
        {
            SetEnemyCardHandSlot(enemyHandSlotList[i]);
        }
    }
    /// <summary>
    /// Unlike the user side, it assigns Card directly without GetCard and has no fallback for null
    /// entries.
    /// </summary>
    void SetEnemyCardHandSlot(GameObject handslot)
    {
        if (handslot.GetComponent<HandCard>().Card != null)
        {
            return;
        }
        if (enemyCardInfoList.Count <= 0)
        {
            return;
        }

        int temp = Random.Range(0, enemyCardInfoList.Count);

        if (!randomSetEnemyHandCard)
        {
            temp = 0;
        }

        handslot.GetComponent<HandCard>().Card = enemyCardInfoList[temp];
        enemyCardInfoList.RemoveAt(temp);
    }

    /// <summary>
    /// Validates a user's drop of a hand card on a position and plays it, only in READY and only
    /// when Mana covers the cost. Units need an empty user position. Magic needs an occupied
    /// position: any user position, or an enemy position for non-buff magic, and hero-forbid magic
    /// refuses heroes. In PvP only the request is sent, while other modes summon at once.
    /// </summary>
    public void CheckSummon(GameObject handslot, GameObject posObj)
    {
        if (battleState != eBattleState.READY)
        {
            return;
        }
        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().Cost > Mana)
        {
            return;
        }

        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.UNIT)
        {
            for (int i = 0; i < userList.Count; i++)
            {
                if (posObj == userList[i])
                {
                    if (!userList[i].GetComponent<BattlePosInfo>().bUsingPos)
                    {
                        if (pvpMode)
                        {
                            sCS_PVP_USE_CARD_REQUEST req = new sCS_PVP_USE_CARD_REQUEST();
                            req.PVPGameIndex = pvpGameIdx;
                            req.UseCardIndex = handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().CardIdx;
                            req.CardPosition = i;
                            req.UserIndex = userData.userIdx;
                            cNet.SendPacket(req, (short)PacketProtocol.CS_PVP_USE_CARD_REQUEST);
                            pvpSummonHandSlotReady = handslot;
                        }
                        else
                        {
                            shuffleBtn.gameObject.SetActive(false);
                            if (CardSummon(userList[i],
                                i,
                                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                                false))
                            {
                                handslot.GetComponentInChildren<HandCard>().SummonFin();
                                deckCntTextRender();
                                // A USERSUMMON enemy answers each successful user unit summon
                                // right away.
                                if (enemyDecideType == eEnemyDecideType.USERSUMMON)
                                {
                                    EnemyDecideTypeUserSummonAI();
                                }
                            }
                        }
                    }
                    return;
                }
            }
        }
        else if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().cardType == eCardType.MAGIC)
        {// 유저카드 박스 체크
            for (int i = 0; i < userList.Count; i++)
            {
                if (posObj == userList[i])
                {
                    if (userList[i].GetComponent<BattlePosInfo>().bUsingPos)
                    {
                        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid &&
                            userList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero)
                        {// 주인공 소셜킥 체크용
                            return;
                        }
                        if (pvpMode)
                        {
                            sCS_PVP_USE_CARD_REQUEST req = new sCS_PVP_USE_CARD_REQUEST();
                            req.PVPGameIndex = pvpGameIdx;
                            req.UseCardIndex = handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().CardIdx;
                            req.CardPosition = i;
                            req.UserIndex = userData.userIdx;
                            cNet.SendPacket(req, (short)PacketProtocol.CS_PVP_USE_CARD_REQUEST);
                            pvpSummonHandSlotReady = handslot;
                        }
                        else
                        {
                            shuffleBtn.gameObject.SetActive(false);
                            if (CardSummon(userList[i],
                                i,
                                handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                                false))
                            {
                                handslot.GetComponentInChildren<HandCard>().SummonFin();
                                deckCntTextRender();
                            }
                        }
                    }
                    return;
                }
            }
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (posObj == enemyList[i])
                {
                    if (enemyList[i].GetComponent<BattlePosInfo>().bUsingPos)
                    {
                        if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().effCastingType != eEFFCastingType.BUFF)
                        {
                            if (handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().magicTargetHeroForbid &&
                                 enemyList[i].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero)
                            {// 주인공 소셜킥 체크용
                                return;
                            }
                            if (pvpMode)
                            {
                                sCS_PVP_USE_CARD_REQUEST req = new sCS_PVP_USE_CARD_REQUEST();
                                req.PVPGameIndex = pvpGameIdx;
                                req.UseCardIndex = handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>().CardIdx;
                                // Enemy targets are sent shifted by 10, so enemy index 2 goes out
                                // as position 12.
                                req.CardPosition = (i + 10);
                                req.UserIndex = userData.userIdx;
                                cNet.SendPacket(req, (short)PacketProtocol.CS_PVP_USE_CARD_REQUEST);
                                pvpSummonHandSlotReady = handslot;
                            }
                            else
                            {
                                shuffleBtn.gameObject.SetActive(false);
                                if (CardSummon(enemyList[i],
                                    i,
                                    handslot.GetComponentInChildren<HandCard>().Card.GetComponent<CardInfo>(),
                                    false))
                                {
                                    handslot.GetComponentInChildren<HandCard>().SummonFin();
                                    deckCntTextRender();
                                }
                            }
                        }
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Opening placement. It summons the user's fixed cards and the enemy's cards for the current
    /// mode, all without summon skills, and sets the hero references with fixed summon orders.
    /// Tutorial scenes 6 to 8 then mark positions as used so that only the open ones accept drops
    /// in CheckSummon.
    /// </summary>
    void SummonFTurn()
    {
        if (!scenarioPlay)
        {// 유저 히어로 출격
            userFTurnSummonCard[heroPosNum] = userData.decklist[userData.GetSelectingPlayDeckNum()].hero;
        }
        for (int i = 0; i < userFTurnSummonCard.Count; i++)
        {
            if (userFTurnSummonCard[i] != null)
            {
                CardSummon(userList[i], i, userFTurnSummonCard[i].GetComponent<CardInfo>(), false, false);
            }
        }

        if (heroWarMode)
        {
            CardSummon(enemyList[5], 5, allCardData.GetCostRandomCardInfo(userData.GetHeroWarSummonCardCost()).GetComponent<CardInfo>(), true, false);
            CardSummon(enemyList[heroPosNum], heroPosNum, enemyFTurnSummonCard[heroPosNum].GetComponent<CardInfo>(), true, false);
        }
        else if (mirrorBattleMode)
        {
            CardSummon(enemyList[heroPosNum], heroPosNum, userFTurnSummonCard[heroPosNum].GetComponent<CardInfo>(), true, false);
        }
        else if (normalMode)
        {
            CardSummon(enemyList[heroPosNum], heroPosNum, userData.enemyHero.GetComponent<CardInfo>(), true, false);
        }
        else
        {
            for (int i = 0; i < enemyFTurnSummonCard.Count; i++)
            {
                if (enemyFTurnSummonCard[i] != null)
                {
                    CardSummon(enemyList[i], i, enemyFTurnSummonCard[i].GetComponent<CardInfo>(), true, false);
                }
            }
        }
        // 히어로 지정
        hero = userList[heroPosNum].GetComponent<BattlePosInfo>().cardSummonInfo;
        // Heroes get bHero, which the hero-forbid magic checks and CheckMinionSummoning read.
        hero.GetComponent<UnitAI>().bHero = true;
        hero.GetComponent<UnitAI>().SetUnitSummonOrder(90000);
        enemyHero = enemyList[heroPosNum].GetComponent<BattlePosInfo>().cardSummonInfo;
        enemyHero.GetComponent<UnitAI>().bHero = true;
        enemyHero.GetComponent<UnitAI>().SetUnitSummonOrder(90001);

        unitSummonOrderNum = 0;
        SortFieldUnitAttackOrder();

        // 지속시간관련
        FieldUnitSummonPenaltyDelete();

        // tuto stage 3-1
        if (Application.loadedLevel == 6)
        {
            // Scene 6 blocks positions 0 to 6, 8 and 9 but leaves 3 free, so the first summon can
            // only go to 3.
            for (int i = 0; i < 7; i++)
            {
                userList[i].GetComponent<BattlePosInfo>().bUsingPos = true;
            }
            userList[3].GetComponent<BattlePosInfo>().bUsingPos = false;
            userList[8].GetComponent<BattlePosInfo>().bUsingPos = true;
            userList[9].GetComponent<BattlePosInfo>().bUsingPos = true;

        }
        // tuto stage 3-2
        else if (Application.loadedLevel == 7)
        {//항구 도시 편
            // Scene 7 blocks only the defence row 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                userList[i].GetComponent<BattlePosInfo>().bUsingPos = true;
            }
        }
        //tuto stage 3-4
        else if (Application.loadedLevel == 8)
        {
            // Scene 8 blocks 0 and every position from 2 up, leaving only 1 free for the
            // defence-summon lesson.
            userList[0].GetComponent<BattlePosInfo>().bUsingPos = true;
            for (int i = 2; i < userList.Count; i++)
            {
                userList[i].GetComponent<BattlePosInfo>().bUsingPos = true;
            }
        }
    }


    /// <summary>
    /// Writes 1-based order numbers on each unit's label for its own side. The green channel grows
    /// by 0.2 per step, so the 1st is (1, 0, 0), the 3rd (1, 0.4, 0) and the 6th yellow. Every
    /// entry must still hold a unit, which is why dead positions are removed before renumbering.
    /// </summary>
    void SortFieldUnitAttackOrder()
    {
        // 순서를 Move 스크립트에 표시해준다.
        for (int i = 1; i <= fieldUnitList.Count; i++)
        {
            if (fieldUnitList[i - 1].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bEnemy)
            {
                fieldUnitList[i - 1].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().enemyAttackOrderText.text = i.ToString();
                float temp = ((i - 1) * 0.2f);
                fieldUnitList[i - 1].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().enemyAttackOrderText.color =
                                    new Color(1f, temp, 0f);
            }
            else
            {
                fieldUnitList[i - 1].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().attackOrderText.text = i.ToString();
                float temp = ((i - 1) * 0.2f);
                fieldUnitList[i - 1].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().attackOrderText.color =
                                    new Color(1f, temp, 0f);
            }
        }
    }

    /// <summary>
    /// Positions from supportPosNum up count as support, so 9 does with the default values.
    /// </summary>
    public bool CheckSupportPos(int pos)
    {
        if (pos >= supportPosNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Defence row check, inclusive at both ends: 0, 1 and 2 with the defaults.
    /// </summary>
    public bool CheckDefPos(int pos)
    {
        if (pos >= defencePosStartNum && pos <= defencePosEndNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attack positions run from attackPosStartNum up to, but not including, supportPosNum, so 3 to
    /// 8, which includes hero position 7.
    /// </summary>
    public bool CheckAttPos(int pos)
    {
        if (pos >= attackPosStartNum && pos < supportPosNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies each side's support unit skill at round start, once per side when the support slot
    /// is occupied.
    /// </summary>
    void SupportSkillUse()
    {// 지원유닛 스킬을 다 
        if (userList[supportPosNum].GetComponent<BattlePosInfo>().bUsingPos)
        {
            userList[supportPosNum].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SkillApplySupport();
        }
        if (enemyList[supportPosNum].GetComponent<BattlePosInfo>().bUsingPos)
        {
            enemyList[supportPosNum].GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().SkillApplySupport();
        }
    }

    /// <summary>
    /// Shows a banner for 2.7 seconds, and turning it off first restarts it if it is already
    /// visible. User messages are prefixed with the nickname, except in tutorial scenes, and shown
    /// in yellow-green. Enemy messages get no prefix and show in orange.
    /// </summary>
    public void BattleNoticeMsg(string msg, bool enemy)
    {
        if (battleNoticeUI.activeSelf)
        {
            battleNoticeUI.SetActive(false);
        }
        battleNoticeUI.GetComponent<AutoObjActive>().SetActiveFalseTime(2.7f);
        string temp = userData.GetNick() + " ";
        if (5 <= Application.loadedLevel && 8 >= Application.loadedLevel)
        {//안알려줌.
            temp = string.Empty;
        }

        battleNoticeUI.SetActive(true);

        battleNoticeUI.GetComponentInChildren<Text>().color = new Color(0.9f, 1f, 0f);


        if (enemy)
        {
            temp = string.Empty;
            battleNoticeUI.GetComponentInChildren<Text>().color = new Color(1f, 0.55f, 0.24f);
        }
        battleNoticeUI.GetComponentInChildren<Text>().text = temp + msg;
    }

    /// <summary>
    /// Each slot's BoxCollider2D is found on the slot or its parents. Disabling it stops hand card
    /// drags until READY enables it again.
    /// </summary>
    void HandCardAllColRelease()
    {
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            userHandSlotList[i].GetComponentInParent<BoxCollider2D>().enabled = false;
        }
    }

    void HandCardAllColSet()
    {
        for (int i = 0; i < userHandSlotList.Count; i++)
        {
            userHandSlotList[i].GetComponentInParent<BoxCollider2D>().enabled = true;
        }
    }


    #region Main Obj

    /// <summary>
    /// True when the position holds a unit that is not a hero.
    /// </summary>
    public bool CheckMinionSummoning(GameObject unitObj)
    {
        if (unitObj.GetComponent<BattlePosInfo>().bUsingPos)
        {
            if (!unitObj.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<UnitAI>().bHero)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the talk portraits. A hero whose card has ChrAni gets that prefab instantiated at the
    /// portrait at 0.6 scale. Otherwise the static sprite is used. StartScenarioCinema later hides
    /// the animated user portrait during talk lines.
    /// </summary>
    void HeroBGSet()
    {
        heroBG.GetComponent<SpriteRenderer>().sprite = null;
        enemyHeroBG.GetComponent<SpriteRenderer>().sprite = null;

        if (hero.GetComponent<UnitAI>().cCardInfo.ChrAni)
        {
            heroAniBG = Instantiate(hero.GetComponent<UnitAI>().cCardInfo.ChrAni, heroBG.transform.position,
                                    heroBG.transform.localRotation) as GameObject;
            heroAniBG.transform.localScale *= 0.6f;
        }
        else
        {
            heroBG.GetComponent<SpriteRenderer>().sprite = hero.GetComponent<UnitAI>().heroTalkChrImage;
        }
        if (enemyHero.GetComponent<UnitAI>().cCardInfo.ChrAni)
        {
            enemyHeroAniBG = Instantiate(enemyHero.GetComponent<UnitAI>().cCardInfo.ChrAni,
                                         enemyHeroBG.transform.position,
                                         enemyHeroBG.transform.localRotation) as GameObject;
            enemyHeroAniBG.transform.localScale *= 0.6f;
        }
        else
        {
            enemyHeroBG.GetComponent<SpriteRenderer>().sprite = enemyHero.GetComponent<UnitAI>().heroTalkChrImage;
        }
    }

    /// <summary>
    /// Sets the end portraits, skipped in scene 5. The animated portraits are shown again and get
    /// SetJoy or SetPain by outcome. A loser without an animated portrait shows its static sprite
    /// with the destroy animation, and its hero unit plays HeroDestroyAni.
    /// </summary>
    void HeroEndBGSet()
    {
        if (Application.loadedLevel == 5)
        {
            //튜토리얼 씬 일 때
            return;
        }
        // BG 이미지 뜨지 않도록 수정
        if (heroBG)
        { heroBG.GetComponent<SpriteRenderer>().sprite = null; }
        if (enemyHeroBG)
        { enemyHeroBG.GetComponent<SpriteRenderer>().sprite = null; }

        if (bWin)
        {
            if (heroAniBG)
            {
                heroAniBG.gameObject.SetActive(true);
                heroAniBG.GetComponent<HeroAniCon>().SetJoy(false);
            }
            if (enemyHeroAniBG)
            {
                enemyHeroAniBG.gameObject.SetActive(true);
                enemyHeroAniBG.GetComponent<HeroAniCon>().SetPain(false);
            }
            else
            {
                enemyHeroBG.GetComponent<SpriteRenderer>().sprite = enemyHero.GetComponent<UnitAI>().heroTalkChrImage;
                enemyHeroBG.GetComponent<Animator>().SetBool("bDestroy", true);
                enemyHero.GetComponent<UnitAI>().HeroDestroyAni();
            }
        }
        else
        {
            if (heroAniBG)
            {
                heroAniBG.gameObject.SetActive(true);
                heroAniBG.GetComponent<HeroAniCon>().SetPain(false);
            }
            else
            {
                heroBG.GetComponent<SpriteRenderer>().sprite = hero.GetComponent<UnitAI>().heroTalkChrImage;
                heroBG.GetComponent<Animator>().SetBool("bDestroy", true);
                hero.GetComponent<UnitAI>().HeroDestroyAni();
            }
            if (enemyHeroAniBG)
            {
                enemyHeroAniBG.gameObject.SetActive(true);
                enemyHeroAniBG.GetComponent<HeroAniCon>().SetJoy(false);
            }
        }
    }

    /// <summary>
    /// Only animated portraits react here, and static portraits are left unchanged.
    /// </summary>
    public void SetHeroJoyAni(bool bEnemy)
    {
        if (bEnemy)
        {// 적 승리
            if (heroAniBG)
            {
                heroAniBG.GetComponent<HeroAniCon>().SetJoy(true);
            }
        }
        else
        {// 아군 승리
            if (enemyHeroAniBG)
            {
                enemyHeroAniBG.GetComponent<HeroAniCon>().SetJoy(true);
            }
        }
    }

    public void SetHeroPainAni(bool bEnemy)
    {
        if (bEnemy)
        {// 적이 패배
            if (enemyHeroAniBG)
            {
                enemyHeroAniBG.GetComponent<HeroAniCon>().SetPain(true);
            }
        }
        else
        {// 아군이 패배
            if (heroAniBG)
            {
                heroAniBG.GetComponent<HeroAniCon>().SetPain(true);
            }
        }
    }

    #endregion
    /// <summary>
    /// Fills the top card detail panel. The race selects the background, falling back to the O
    /// background. Units without a skill use the plain panel. Units with a skill add the skill
    /// name, description and icon, chosen by enum range: above SupportSkillStartNum is support,
    /// above DefenceSkillStartNum is defence, anything lower is attack.
    /// </summary>
    public void SetTopCardInfo(CardInfo card)
    {
        Sprite tempBG = cGameData.OCardInfoTopBG;
        switch (card.cardRace)
        {
            case eCardRace.ANGEL:
                tempBG = cGameData.ACardInfoTopBG;
                break;
            case eCardRace.DEVIL:
                tempBG = cGameData.DCardInfoTopBG;
                break;
            case eCardRace.MACHINA:
                tempBG = cGameData.MCardInfoTopBG;
                break;
            case eCardRace.ODIN:
                tempBG = cGameData.OCardInfoTopBG;
                break;
            case eCardRace.TIAMAT:
                tempBG = cGameData.TCardInfoTopBG;
                break;
        }

        if (card.cardType == eCardType.UNIT)
        {
            if (card.unitSkill == eUnitSkill.NONE)
            {
                topCardInfoUnit.gameObject.SetActive(true);
                topCardInfoUnit.sprite = tempBG;
                topCardInfoUnitImage.sprite = card.Image;
                topCardInfoUnitAP.text = card.Attack.ToString();
                topCardInfoUnitDP.text = card.Defence.ToString();
                topCardInfoUnitHP.text = card.Hp.ToString();
                topCardInfoUnitNameText.text = cLocalDesc.GetName(card.CardIdx);
            }
            else
            {
                topCardInfoUnitSkill.gameObject.SetActive(true);
                topCardInfoUnitSkill.sprite = tempBG;
                topCardInfoUnitSkillImage.sprite = card.Image;
                topCardInfoUnitSkillAP.text = card.Attack.ToString();
                topCardInfoUnitSkillDP.text = card.Defence.ToString();
                topCardInfoUnitSkillHP.text = card.Hp.ToString();
                topCardInfoUnitSkillNameText.text = cLocalDesc.GetName(card.CardIdx);
                topCardInfoUnitSkillText.text = cLocalDesc.GetSkillName(card.unitSkill);
                topCardInfoUnitSkillDesc.text = cLocalDesc.GetSkillDesc(card.unitSkill);
                if ((int)card.unitSkill > (int)eUnitSkill.SupportSkillStartNum)
                {
                    topCardInfoUnitSkillType.sprite = cGameData.SupSkillIcon;
                }
                else if ((int)card.unitSkill > (int)eUnitSkill.DefenceSkillStartNum)
                {
                    topCardInfoUnitSkillType.sprite = cGameData.DPSkillIcon;
                }
                else
                {
                    topCardInfoUnitSkillType.sprite = cGameData.APSkillIcon;
                }
            }
        }
        else if (card.cardType == eCardType.MAGIC)
        {
            topCardInfoMagic.gameObject.SetActive(true);
            topCardInfoMagic.sprite = tempBG;
            topCardInfoMagicImage.sprite = card.Image;
            topCardInfoMagicName.text = cLocalDesc.GetName(card.CardIdx);
            topCardInfoMagicDesc.text = cLocalDesc.GetMagicDesc(card.CardIdx);
        }
    }
    /// <summary>
    /// Hides whichever of the three detail panels is showing.
    /// </summary>
    public void DisableTopCardInfo()
    {
        if (topCardInfoUnitSkill.gameObject.activeSelf)
        {
            topCardInfoUnitSkill.gameObject.SetActive(false);
        }
        if (topCardInfoUnit.gameObject.activeSelf)
        {
            topCardInfoUnit.gameObject.SetActive(false);
        }
        if (topCardInfoMagic.gameObject.activeSelf)
        {
            topCardInfoMagic.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Flags the casting slot for destruction before the spell runs, so the next CardDestroy clears
    /// it, then hands both side lists to the magic's own CastingMagic.
    /// </summary>
    void CastingMagic(GameObject usingCardInfo, List<GameObject> usingSidePosList, List<GameObject> targetSidePosList)
    {
        usingCardInfo.GetComponent<BattlePosInfo>().bDestroyState = true;
        usingCardInfo.GetComponent<BattlePosInfo>().cardSummonInfo.GetComponent<MagicAI>().CastingMagic(usingCardInfo, usingSidePosList, targetSidePosList);
    }
    /// <summary>
    /// Plays the effect for an apply type over the whole battle object, optionally flipped for the
    /// enemy side.
    /// </summary>
    public void EffWholeApply(eEFFApplyType effApplyType, bool flip = false)
    {
        cEffInfo.PlayEffOnce(this.transform, cEffInfo.EffApplyType(effApplyType), flip);
    }
    public void EffLocalApply(Transform pos, eEFFApplyType effApplyType)
    {
        cEffInfo.PlayEffOnce(pos, cEffInfo.EffApplyType(effApplyType));
    }
}
