// Plain stand-in for the game server: answers the client's protocol (src/NetAPI_PKT.cs) from in-memory accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ExCore.Net;

// One listener on 127.0.0.1. Every request is handled under one lock, on the connection's socket thread;
// a timer drives PvP matching and the PvP turn timeouts.
public class GameServer
{
    const int NEW_ACCOUNT_GP = 2000;
    const int NEW_ACCOUNT_CP = 300;
    const int BOOSTER_PACK_CP_PRICE = 300;
    const int AD_REWARD_CP = 10;
    const int DECK_SLOT_COUNT = 2;
    const int PVP_TURN_READY_TIMEOUT_MS = 46000;   // the client auto-readies after 45 s and sends nothing
    const int PVP_SCENE_END_TIMEOUT_MS = 60000;

    class Deck
    {
        public long Index;
        public string Name = "";
        public int Hero;
        public int[] Cards = new int[Define.MAX_DECK_CARD_COUNT];
    }

    class Account
    {
        public long UserIndex;
        public string ID;                 // null for the arena bots
        public string Password = "";
        public string Nick = "";
        public int GP, CP, SGP;
        public int ArenaPoint, ArenaMaxPoint, TodayArenaCount, AdWatchCount;
        public bool FreePackUsed;
        public DateTime Day;
        public uint UserFlag;
        public int ScenarioBit;
        public List<int> Heroes = new List<int>();
        public List<int> Cards = new List<int>();   // one entry per copy
        public List<Deck> Decks = new List<Deck>();
        public long SelectDeckIndex;
    }

    class Session
    {
        public ExSingleSocket Socket;
        public Account Account;
        public bool PvPEnable;
        public bool Searching;
        public DateTime SearchStart;
        public Session OfferTo;
        public DateTime OfferTime;
        public Account Offered;           // the last player offered this search's match
        public HashSet<Session> Declined = new HashSet<Session>();
        public Game Game;
        public List<byte> Receipt = new List<byte>();
    }

    class Game
    {
        public int Index;
        public Session[] Players = new Session[2];
        public bool[] Arrived = new bool[2];
        public bool[] Ready = new bool[2];
        public bool[] SceneEnd = new bool[2];
        public bool Begun, SceneStarted, Ended;
        public int Turn;
        public DateTime TurnStart, FirstSceneEnd;

        public int Slot(Session s)
        {
            return Players[0] == s ? 0 : Players[1] == s ? 1 : -1;
        }
    }

    readonly object _lock = new object();
    readonly Random _random = new Random();
    readonly int[] _version;
    readonly Dictionary<int, sCardInfo> _cards = new Dictionary<int, sCardInfo>();
    readonly List<int> _heroes = new List<int>();
    readonly List<int> _packCards = new List<int>();
    readonly List<StoryTable.Row> _story = StoryTable.Load(StoryTable.DefaultPath);   // the story chapters' rewards
    readonly Dictionary<string, Account> _accountsByID = new Dictionary<string, Account>();
    readonly Dictionary<long, Account> _accounts = new Dictionary<long, Account>();
    readonly List<Account> _bots = new List<Account>();
    readonly List<Session> _sessions = new List<Session>();
    long _nextUserIndex = 1000;
    long _nextDeckIndex = 1;
    int _nextGameIndex = 1;
    TcpListener _listener;
    Thread _acceptThread;
    Timer _timer;

    public int Port { get; private set; }
    public bool Verbose;

    // PvP waits (ms): the whole search (the client gives up at 30 s, the server at 30.5 s), and one offer's answer.
    // Settable for tests.
    public int MatchingWaitMs = Define.MAX_PVP_MATCHING_WAIT_TIME + 500;
    public int OfferWaitMs = Define.MAX_PVP_OFFER_WAIT_TIME;

    // For tests: called with the sender's user index (0 before login) and the protocol id of every packet received.
    public Action<long, PacketProtocol> Received;

    // For tests: the cards the next booster packs give, in order, before random ones.
    public readonly System.Collections.Concurrent.ConcurrentQueue<int> NextPackCards = new System.Collections.Concurrent.ConcurrentQueue<int>();

    // For tests: sets an account's money and pushes it to its logged-in client.
    public void SetMoney(long userIndex, int gp, int cp, int sgp)
    {
        lock (_lock)
        {
            Account a;
            if (!_accounts.TryGetValue(userIndex, out a))
                return;
            a.GP = gp;
            a.CP = cp;
            a.SGP = sgp;
            foreach (Session s in _sessions.Where(o => o.Account == a))
            {
                PushGP(s);
                PushCP(s);
                PushSGP(s);
            }
        }
    }

    // version: the client version it reports (major, minor, revision); null echoes what the client sent.
    public GameServer(string cardsPath = null, int[] version = null)
    {
        _version = version;
        foreach (CardTable.Row row in CardTable.Load(cardsPath ?? CardTable.DefaultPath))
        {
            sCardInfo info = row.info;
            _cards[info.CardIdx] = info;
            if (IsHero(info.CardIdx))
                _heroes.Add(info.CardIdx);
            else if (info.cardGrade != eCardGrade.EVENT)
                _packCards.Add(info.CardIdx);
        }
        _heroes.Sort();
        _packCards.Sort();

        for (int i = 0; i < Define.MAX_ARENA_USER_SEARCH_COUNT; i++)
        {
            Account bot = new Account();
            bot.UserIndex = i + 1;
            bot.Nick = "Rival" + (i + 1);
            GiveStarterCards(bot, _heroes.Count > 0 ? _heroes[i % _heroes.Count] : 0);
            _bots.Add(bot);
            _accounts[bot.UserIndex] = bot;
        }
    }

    public void Start(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _acceptThread = new Thread(AcceptLoop);
        _acceptThread.IsBackground = true;
        _acceptThread.Start();
        _timer = new Timer(delegate { Tick(); }, null, 200, 200);
    }

    public void Stop()
    {
        if (_timer != null)
            _timer.Dispose();
        if (_listener != null)
            _listener.Stop();
        List<Session> sessions;
        lock (_lock)
        {
            sessions = new List<Session>(_sessions);
            _sessions.Clear();
        }
        foreach (Session s in sessions)
            s.Socket.Disconnect();
    }

    void AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = _listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;   // stopped
            }
            Session s = new Session();
            s.Socket = new ExSingleSocket();
            s.Socket.OnPacketReceivedCallback = p => OnPacket(s, p);
            s.Socket.OnDisconnectedCallback = () => OnDisconnected(s);
            lock (_lock)
                _sessions.Add(s);
            s.Socket.Attach(client);
        }
    }

    //---- sending
    static bool IsHero(int cardIdx)
    {
        return (cardIdx % 1000000) / 100000 == 9;
    }

    static byte[] Str(string s, int size)
    {
        byte[] buf = new byte[size];
        byte[] src = Encoding.UTF8.GetBytes(s ?? "");
        Array.Copy(src, buf, Math.Min(size, src.Length));
        return buf;
    }

    static string Str(byte[] b)
    {
        string s = "";
        ByteUtil.BytesToString(ref b, ref s);
        return s;
    }

    void Send<T>(Session s, PacketProtocol id, T msg) where T : struct
    {
        if (s != null)
            s.Socket.SendPacket(new Packet((short)id, ByteUtil.ToBytes(msg)));
    }

    void Send(Session s, PacketProtocol id)
    {
        if (s != null)
            s.Socket.SendPacket(new Packet((short)id));
    }

    void SendResult(Session s, PacketProtocol id, eGameError err)
    {
        // every plain result struct is { eGameError RetCode }
        Send(s, id, new sCS_SHOP_MAKE_CARD_RESULT { RetCode = err });
    }

    void PushGP(Session s) { Send(s, PacketProtocol.CS_PUSH_CHANGE_USER_GAMEMONEY, new sCS_PUSH_CHANGE_USER_GAMEMONEY { GameMoney = s.Account.GP }); }
    void PushCP(Session s) { Send(s, PacketProtocol.CS_PUSH_CHANGE_USER_CASHMONEY, new sCS_PUSH_CHANGE_USER_CASHMONEY { CashMoney = s.Account.CP }); }
    void PushSGP(Session s) { Send(s, PacketProtocol.CS_PUSH_CHANGE_USER_SHINING_GAME_MONEY, new sCS_PUSH_CHANGE_USER_SHINING_GAME_MONEY { ShiningGameMoney = s.Account.SGP }); }

    // todayCount false: the client counts the game itself (CS_PUSH_PVP_RESULT)
    void PushArena(Session s, bool todayCount = true)
    {
        Account a = s.Account;
        Send(s, PacketProtocol.CS_PUSH_CHANGE_ARENA_SCORE, new sCS_PUSH_CHANGE_ARENA_SCORE { ArenaPoint = a.ArenaPoint, ArenaMaxPoint = a.ArenaMaxPoint });
        Send(s, PacketProtocol.CS_PUSH_UPDATE_ARENA_RANKING, new sCS_PUSH_UPDATE_ARENA_RANKING { ArenaRank = Rank(a) });
        if (todayCount)
            Send(s, PacketProtocol.CS_PUSH_CHANGE_TODAY_ARENA_COUNT, new sCS_PUSH_CHANGE_TODAY_ARENA_COUNT { TodayArenaCount = a.TodayArenaCount });
    }

    void PayStoryReward(Session s, StoryTable.Row reward)
    {
        Account a = s.Account;
        a.CP += reward.CP;
        a.SGP += reward.SGP;
        PushCP(s);
        PushSGP(s);
        if (reward.CardIdx == 0)
            return;
        bool added = Owned(a, reward.CardIdx) < Define.MAX_USER_HAS_SAME_CARD;
        if (added)
            a.Cards.Add(reward.CardIdx);
        Send(s, PacketProtocol.CS_PUSH_ADD_CARD, new sCS_PUSH_ADD_CARD { bAdded = added, CardIndex = reward.CardIdx });
    }

    //---- accounts
    // 0: unranked (the rival list sends Define.RANK_0_TEMP_NUMBER for that)
    long Rank(Account a)
    {
        if (a.ArenaPoint <= 0)
            return 0;
        return 1 + _accountsByID.Values.Count(o => o.ArenaPoint > a.ArenaPoint);
    }

    // true when a new day began for this account
    bool RollDay(Account a)
    {
        DateTime today = DateTime.UtcNow.Date;
        if (a.Day == today)
            return false;
        a.Day = today;
        a.AdWatchCount = 0;
        a.FreePackUsed = false;
        a.TodayArenaCount = 0;
        return true;
    }

    int Owned(Account a, int cardIdx)
    {
        return a.Cards.Count(c => c == cardIdx);
    }

    static int GradeOrder(eCardGrade g)
    {
        return g == eCardGrade.FREE ? 0 : g == eCardGrade.NORMAL ? 1 : 2 + (int)g;
    }

    // 10 different cards x 3, lowest grades first: one of each cost 0..8 (the deck editor wants a 0 and
    // a 1 mana card), then the cheapest.
    int[] StarterDeckCards()
    {
        List<int> byGradeThenCost = _packCards.OrderBy(c => GradeOrder(_cards[c].cardGrade)).ThenBy(c => _cards[c].Cost).ThenBy(c => c).ToList();
        List<int> picked = new List<int>();
        for (int cost = 0; cost <= 8; cost++)
        {
            int found = byGradeThenCost.FirstOrDefault(c => _cards[c].Cost == cost);
            if (found != 0)
                picked.Add(found);
        }
        foreach (int c in byGradeThenCost)
        {
            if (picked.Count * Define.MAX_USER_HAS_SAME_CARD >= Define.MAX_DECK_CARD_COUNT)
                break;
            if (!picked.Contains(c))
                picked.Add(c);
        }
        List<int> deck = new List<int>();
        foreach (int c in picked)
            for (int n = 0; n < Define.MAX_USER_HAS_SAME_CARD && deck.Count < Define.MAX_DECK_CARD_COUNT; n++)
                deck.Add(c);
        return deck.OrderBy(c => _cards[c].Cost).ThenBy(c => c).ToArray();
    }

    void GiveStarterCards(Account a, int hero)
    {
        a.Heroes.Add(hero);
        int[] deckCards = StarterDeckCards();
        a.Cards.AddRange(deckCards);
        for (int slot = 0; slot < DECK_SLOT_COUNT; slot++)
        {
            Deck d = new Deck();
            d.Index = _nextDeckIndex++;
            d.Name = "DECK" + (slot + 1);
            d.Hero = hero;
            Array.Copy(deckCards, d.Cards, Math.Min(deckCards.Length, d.Cards.Length));
            a.Decks.Add(d);
        }
        a.SelectDeckIndex = a.Decks[0].Index;
    }

    Account NewAccount()
    {
        const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
        Account a = new Account();
        do
        {
            char[] id = new char[Define.MAX_ID_LENGTH];
            for (int i = 0; i < id.Length; i++)
                id[i] = chars[_random.Next(chars.Length)];
            a.ID = new string(id);
        } while (_accountsByID.ContainsKey(a.ID));
        a.UserIndex = _nextUserIndex++;
        a.GP = NEW_ACCOUNT_GP;
        a.CP = NEW_ACCOUNT_CP;
        a.Day = DateTime.UtcNow.Date;
        GiveStarterCards(a, _heroes.Count > 0 ? _heroes[0] : 0);
        _accountsByID[a.ID] = a;
        _accounts[a.UserIndex] = a;
        return a;
    }

    Deck SelectedDeck(Account a)
    {
        return a.Decks.FirstOrDefault(d => d.Index == a.SelectDeckIndex) ?? a.Decks.FirstOrDefault() ?? new Deck();
    }

    void SendLogin(Session s, Account a)
    {
        foreach (Session other in _sessions)
            if (other != s && other.Account == a)
                other.Account = null;   // logged in again elsewhere
        s.Account = a;
        RollDay(a);
        Send(s, PacketProtocol.CS_LOGIN_RESULT, new sCS_LOGIN_RESULT { RetCode = eGameError.ERR_NO_ERROR, UserIndex = a.UserIndex });

        sCS_PUSH_USER_INFO info = new sCS_PUSH_USER_INFO();
        info.UserIndex = a.UserIndex;
        info.NickName = Str(a.Nick, Define.MAX_NICKNAME_LENGTH);
        info.GameMoney = a.GP;
        info.CashMoney = a.CP;
        info.ShiningGameMoney = a.SGP;
        info.ArenaRank = Rank(a);
        info.ArenaPoint = a.ArenaPoint;
        info.ArenaMaxPoint = a.ArenaMaxPoint;
        info.TodayArenaCount = a.TodayArenaCount;
        info.FreeBoosterPackUsed = a.FreePackUsed;
        info.UserFlag = a.UserFlag;
        info.ScenarioBit = a.ScenarioBit;
        info.SelectDeckIndex = a.SelectDeckIndex;
        Send(s, PacketProtocol.CS_PUSH_USER_INFO, info);

        List<int> all = new List<int>(a.Heroes);
        all.AddRange(a.Cards);
        for (int i = 0; i < all.Count; i += Define.MAX_SEND_CARD_COUNT_AT_ONCE)
        {
            sCS_PUSH_USER_CARD cards = new sCS_PUSH_USER_CARD();
            cards.CardIndex = new int[Define.MAX_SEND_CARD_COUNT_AT_ONCE];
            cards.Count = Math.Min(Define.MAX_SEND_CARD_COUNT_AT_ONCE, all.Count - i);
            all.CopyTo(i, cards.CardIndex, 0, cards.Count);
            Send(s, PacketProtocol.CS_PUSH_USER_CARD, cards);
        }

        for (int slot = 0; slot < a.Decks.Count; slot++)
        {
            Deck d = a.Decks[slot];
            sCS_PUSH_USER_DECKINFO deck = new sCS_PUSH_USER_DECKINFO();
            deck.DeckSlot = slot;
            deck.DeckIndex = d.Index;
            deck.DeckName = Str(d.Name, Define.MAX_DECK_NAME_LENGTH);
            deck.HeroCardIndex = d.Hero;
            deck.CardList = (int[])d.Cards.Clone();
            Send(s, PacketProtocol.CS_PUSH_USER_DECKINFO, deck);
        }
        Send(s, PacketProtocol.CS_PUSH_LOGIN_END);
    }

    //---- receiving
    void OnPacket(Session s, Packet p)
    {
        lock (_lock)
        {
            if (Verbose)
                Console.WriteLine("recv " + (PacketProtocol)p.Protocol + " (" + p.Protocol + ") " + p.Body.Length + " bytes");
            if (Received != null)
                Received(s.Account != null ? s.Account.UserIndex : 0, (PacketProtocol)p.Protocol);
            try
            {
                Handle(s, p);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + (PacketProtocol)p.Protocol + ": " + e);
            }
        }
    }

    void Handle(Session s, Packet p)
    {
        PacketProtocol id = (PacketProtocol)p.Protocol;
        switch (id)
        {
            case PacketProtocol.CS_PING:
                Send(s, PacketProtocol.CS_PONG);
                return;
            case PacketProtocol.CS_CLIENT_VERSION_CHECK_REQUEST:
                {
                    sCS_CLIENT_VERSION_CHECK_REQUEST req = ByteUtil.FromBytes<sCS_CLIENT_VERSION_CHECK_REQUEST>(p.Body);
                    sCS_CLIENT_VERSION_CHECK_RESULT res = new sCS_CLIENT_VERSION_CHECK_RESULT();
                    res.MajorVersion = _version != null ? _version[0] : req.MajorVersion;
                    res.MinorVersion = _version != null ? _version[1] : req.MinorVersion;
                    res.Revision = _version != null ? _version[2] : req.Revision;
                    Send(s, PacketProtocol.CS_CLIENT_VERSION_CHECK_RESULT, res);
                    return;
                }
            case PacketProtocol.CS_LOGIN_REGISTER_REQUEST:
                {
                    Account a = NewAccount();
                    Send(s, PacketProtocol.CS_LOGIN_REGISTER_RESULT, new sCS_LOGIN_REGISTER_RESULT { RetCode = eGameError.ERR_NO_ERROR, UserID = Str(a.ID, Define.MAX_ID_LENGTH) });
                    SendLogin(s, a);
                    return;
                }
            case PacketProtocol.CS_LOGIN_REQUEST:
                {
                    sCS_LOGIN_REQUEST req = ByteUtil.FromBytes<sCS_LOGIN_REQUEST>(p.Body);
                    Account a;
                    if (!_accountsByID.TryGetValue(Str(req.UserID), out a) || (a.Password.Length > 0 && a.Password != Str(req.UserPW)))
                    {
                        Send(s, PacketProtocol.CS_LOGIN_RESULT, new sCS_LOGIN_RESULT { RetCode = eGameError.ERR_LOGIN_FAIL });
                        return;
                    }
                    SendLogin(s, a);
                    return;
                }
        }

        if (s.Account == null)
            return;   // everything below needs a login
        Account acc = s.Account;
        if (RollDay(acc))
            Send(s, PacketProtocol.CS_PUSH_RESET_DAILY_ACTION_COUNT);

        switch (id)
        {
            case PacketProtocol.CS_SET_USER_NICKNAME_REQUEST:
                acc.Nick = Str(ByteUtil.FromBytes<sCS_SET_USER_NICKNAME_REQUEST>(p.Body).NickName);
                Send(s, PacketProtocol.CS_SET_USER_NICKNAME_RESULT, new sCS_SET_USER_NICKNAME_RESULT { RetCode = eGameError.ERR_NO_ERROR });
                break;
            case PacketProtocol.CS_SET_PASSWORD_REQUEST:
                acc.Password = Str(ByteUtil.FromBytes<sCS_SET_PASSWORD_REQUEST>(p.Body).Password);
                Send(s, PacketProtocol.CS_SET_PASSWORD_RESULT, new sCS_SET_PASSWORD_RESULT { RetCode = eGameError.ERR_NO_ERROR });
                break;
            case PacketProtocol.CS_SAVE_USER_DECK_REQUEST:
                SaveDeck(s, ByteUtil.FromBytes<sCS_SAVE_USER_DECK_REQUEST>(p.Body));
                break;
            case PacketProtocol.CS_NOTICE_CHOICE_DECK:
                {
                    long idx = ByteUtil.FromBytes<sCS_NOTICE_CHOICE_DECK>(p.Body).DeckIndex;
                    if (acc.Decks.Any(d => d.Index == idx))
                        acc.SelectDeckIndex = idx;
                    break;
                }
            case PacketProtocol.CS_SHOP_MAKE_CARD_REQUEST:
                MakeCard(s, ByteUtil.FromBytes<sCS_SHOP_MAKE_CARD_REQUEST>(p.Body).CardIndex);
                break;
            case PacketProtocol.CS_SHOP_SELL_CARD_REQUEST:
                SellCard(s, ByteUtil.FromBytes<sCS_SHOP_SELL_CARD_REQUEST>(p.Body).CardIndex);
                break;
            case PacketProtocol.CS_SHOP_BUY_HERO_REQUEST:
                BuyHero(s, ByteUtil.FromBytes<sCS_SHOP_BUY_HERO_REQUEST>(p.Body));
                break;
            case PacketProtocol.CS_SHOP_BUY_BOOSTER_PACK_REQUEST:
                BuyPack(s);
                break;
            case PacketProtocol.CS_SCENARIO_COMPLETE_REQUEST:
                {
                    int chapter = ByteUtil.FromBytes<sCS_SCENARIO_COMPLETE_REQUEST>(p.Body).ScenarioBit;
                    eGameError err = eGameError.ERR_NO_ERROR;
                    if (chapter <= acc.ScenarioBit)
                        err = eGameError.ERR_SCENARIO_ALREADY_COMPLETED;
                    else
                    {
                        acc.ScenarioBit = chapter;
                        PayStoryReward(s, _story[chapter - 1]);
                    }
                    Send(s, PacketProtocol.CS_SCENARIO_COMPLETE_RESULT, new sCS_SCENARIO_COMPLETE_RESULT { RetCode = err, ScenarioBit = chapter });
                    break;
                }
            case PacketProtocol.CS_AD_WATCH_START_REQUEST:
                SendResult(s, PacketProtocol.CS_AD_WATCH_START_RESULT, eGameError.ERR_NO_ERROR);
                break;
            case PacketProtocol.CS_AD_WATCH_END_REQUEST:
                if (acc.AdWatchCount >= Define.AD_MAX_WATCH_PER_DAY)
                {
                    SendResult(s, PacketProtocol.CS_AD_WATCH_END_RESULT, eGameError.ERR_ADS_WATCHING_COUNT_LIMITED);
                    break;
                }
                acc.AdWatchCount++;
                acc.CP += AD_REWARD_CP;
                PushCP(s);
                SendResult(s, PacketProtocol.CS_AD_WATCH_END_RESULT, eGameError.ERR_NO_ERROR);
                break;

            // billing stand-in: nothing is ever paid
            case PacketProtocol.CS_BILLING_CHECK_REQUEST:
                SendResult(s, PacketProtocol.CS_BILLING_CHECK_RESULT, eGameError.ERR_INVALID_BILL);
                break;
            case PacketProtocol.CS_NOTICE_IOS_BILLCHECK_REQUEST_START:
                s.Receipt.Clear();
                break;
            case PacketProtocol.CS_NOTICE_IOS_BILLCHECK_REQUEST:
                {
                    sCS_NOTICE_IOS_BILLCHECK_REQUEST part = ByteUtil.FromBytes<sCS_NOTICE_IOS_BILLCHECK_REQUEST>(p.Body);
                    int n = Math.Max(0, Math.Min(part.DataSize, Define.MAX_RECEIPT_SPLIT_DATA_SIZE));
                    if (s.Receipt.Count + n <= Define.MAX_IOS_USERINFO_BUFFER_SIZE)
                        s.Receipt.AddRange(part.Data.Take(n));
                    break;
                }
            case PacketProtocol.CS_NOTICE_IOS_BILLCHECK_REQUEST_END:
                s.Receipt.Clear();
                SendResult(s, PacketProtocol.CS_BILLING_CHECK_RESULT, eGameError.ERR_INVALID_BILL);
                break;

            // arena against rivals
            case PacketProtocol.CS_PVE_SEARCH_USER_REQUEST:
                SearchRivals(s);
                break;
            case PacketProtocol.CS_PVE_CHOICE_USER_REQUEST:
                {
                    long idx = ByteUtil.FromBytes<sCS_PVE_CHOICE_USER_REQUEST>(p.Body).UserIndex;
                    Account rival;
                    sCS_PVE_CHOICE_USER_RESULT res = new sCS_PVE_CHOICE_USER_RESULT();
                    res.CardList = new int[Define.MAX_DECK_CARD_COUNT];
                    if (idx == acc.UserIndex || !_accounts.TryGetValue(idx, out rival))
                    {
                        res.RetCode = eGameError.ERR_USERINFO_NOT_EXIST;
                    }
                    else
                    {
                        Deck d = SelectedDeck(rival);
                        res.UserIndex = rival.UserIndex;
                        res.HeroCardIndex = d.Hero;
                        res.CardList = (int[])d.Cards.Clone();
                    }
                    Send(s, PacketProtocol.CS_PVE_CHOICE_USER_RESULT, res);
                    break;
                }
            case PacketProtocol.CS_ARENA_PVE_END_REQUEST:
                {
                    sCS_ARENA_PVE_END_REQUEST req = ByteUtil.FromBytes<sCS_ARENA_PVE_END_REQUEST>(p.Body);
                    int earn = req.IsVictory ? Define.ARENA_PVE_PLAY_GP_PER_GAME : 0;
                    AddArenaResult(acc, req.IsVictory ? Define.ARENA_PVE_WIN_ADD_SCORE : Define.ARENA_PVE_LOSE_ADD_SCORE, earn);
                    Account rival;
                    if (!req.IsVictory && _accounts.TryGetValue(req.RivalIndex, out rival) && rival.ID != null)
                        rival.ArenaPoint += Define.ARENA_PVE_LOSE_RIVAL_ADD_SCORE;
                    if (earn > 0)
                        PushGP(s);
                    PushArena(s);
                    Send(s, PacketProtocol.CS_ARENA_PVE_END_RESULT, new sCS_ARENA_PVE_END_RESULT { RetCode = eGameError.ERR_NO_ERROR, EarnGameMoney = earn });
                    break;
                }
            case PacketProtocol.CS_ARENA_PVE_SURRENDER_REQUEST:
                Send(s, PacketProtocol.CS_ARENA_PVE_SURRENDER_RESULT, new sCS_ARENA_PVE_SURRENDER_RESULT { RetCode = eGameError.ERR_NO_ERROR });
                break;

            // PvP matching
            case PacketProtocol.CS_NOTICE_UPDATE_PVP_MATCHING_STATUS:
                s.PvPEnable = ByteUtil.FromBytes<sCS_NOTICE_UPDATE_PVP_MATCHING_STATUS>(p.Body).PVPMatchingEnable;
                break;
            case PacketProtocol.CS_PVP_MATCHING_REQUEST:
                if (!s.Searching && s.Game == null)
                {
                    s.Searching = true;
                    s.SearchStart = DateTime.UtcNow;
                    s.Declined.Clear();
                    s.OfferTo = null;
                    s.Offered = null;
                    TryMatch(s);
                }
                break;
            case PacketProtocol.CS_NOTICE_PVP_WAIT_CANCEL:
                StopSearch(s);
                break;
            case PacketProtocol.CS_ARENA_PVP_OFFER_RESULT:
                {
                    sCS_ARENA_PVP_OFFER_RESULT res = ByteUtil.FromBytes<sCS_ARENA_PVP_OFFER_RESULT>(p.Body);
                    Session requester = _sessions.FirstOrDefault(o => o.OfferTo == s && o.Account != null && o.Account.UserIndex == res.RivalIndex);
                    if (requester == null)
                        break;
                    requester.OfferTo = null;
                    if (res.Accept && s.Game == null)
                        Match(requester, s);
                    else
                        requester.Declined.Add(s);
                    break;
                }

            // PvP battle
            case PacketProtocol.CS_NOTICE_PVP_READY_TO_START:
                {
                    Game g = s.Game;
                    if (g == null || g.Begun)
                        break;
                    g.Arrived[g.Slot(s)] = true;
                    if (g.Arrived[0] && g.Arrived[1])
                    {
                        g.Begun = true;
                        sCS_PUSH_PVP_START start = new sCS_PUSH_PVP_START { PVPGameIndex = g.Index, FirstStrikeUser = g.Players[0].Account.UserIndex };
                        Send(g.Players[0], PacketProtocol.CS_PUSH_PVP_START, start);
                        Send(g.Players[1], PacketProtocol.CS_PUSH_PVP_START, start);
                        StartTurn(g, 1);
                    }
                    break;
                }
            case PacketProtocol.CS_PVP_USE_CARD_REQUEST:
                {
                    sCS_PVP_USE_CARD_REQUEST req = ByteUtil.FromBytes<sCS_PVP_USE_CARD_REQUEST>(p.Body);
                    Game g = s.Game;
                    if (g == null || g.Index != req.PVPGameIndex)
                        break;
                    sCS_PVP_USE_CARD_RESULT res = new sCS_PVP_USE_CARD_RESULT
                    {
                        PVPGameIndex = req.PVPGameIndex,
                        UseCardIndex = req.UseCardIndex,
                        CardPosition = req.CardPosition,
                        UserIndex = acc.UserIndex,
                    };
                    Send(g.Players[0], PacketProtocol.CS_PVP_USE_CARD_RESULT, res);
                    Send(g.Players[1], PacketProtocol.CS_PVP_USE_CARD_RESULT, res);
                    break;
                }
            case PacketProtocol.CS_PVP_TURN_READY_REQUEST:
                {
                    sCS_PVP_TURN_READY_REQUEST req = ByteUtil.FromBytes<sCS_PVP_TURN_READY_REQUEST>(p.Body);
                    Game g = s.Game;
                    if (req.PVPGameIndex == 0 || g == null || g.Index != req.PVPGameIndex || !g.Begun || g.SceneStarted)
                        break;   // PVPGameIndex 0: the end of a PvE-mode match, nothing to answer
                    int slot = g.Slot(s);
                    if (g.Ready[slot])
                        break;
                    g.Ready[slot] = true;
                    sCS_PVP_TURN_READY_RESULT res = new sCS_PVP_TURN_READY_RESULT { PVPGameIndex = g.Index, UserIndex = acc.UserIndex };
                    Send(g.Players[0], PacketProtocol.CS_PVP_TURN_READY_RESULT, res);
                    Send(g.Players[1], PacketProtocol.CS_PVP_TURN_READY_RESULT, res);
                    if (g.Ready[0] && g.Ready[1])
                        StartScene(g);
                    break;
                }
            case PacketProtocol.CS_NOTICE_PVP_SCENE_END:
                {
                    sCS_NOTICE_PVP_SCENE_END req = ByteUtil.FromBytes<sCS_NOTICE_PVP_SCENE_END>(p.Body);
                    Game g = s.Game;
                    if (g == null || g.Index != req.PVPGameIndex || !g.SceneStarted)
                        break;
                    if (!g.SceneEnd[0] && !g.SceneEnd[1])
                        g.FirstSceneEnd = DateTime.UtcNow;
                    g.SceneEnd[g.Slot(s)] = true;
                    if (g.SceneEnd[0] && g.SceneEnd[1])
                        StartTurn(g, g.Turn + 1);
                    break;
                }
            case PacketProtocol.CS_NOTICE_PVP_END:
                {
                    sCS_NOTICE_PVP_END req = ByteUtil.FromBytes<sCS_NOTICE_PVP_END>(p.Body);
                    if (req.PVPGameIndex == 0)
                    {
                        // PvE-mode match: only this user
                        bool win = req.PVPWinnerUserIndex == acc.UserIndex;
                        int earn = win ? PvPWinGP() : 0;
                        int point = win ? Define.ARENA_PVP_WIN_ADD_SCORE : Define.ARENA_PVP_LOSE_ADD_SCORE;
                        AddArenaResult(acc, point, earn);
                        if (earn > 0)
                            PushGP(s);
                        PushArena(s, false);
                        Send(s, PacketProtocol.CS_PUSH_PVP_RESULT, new sCS_PUSH_PVP_RESULT { PVPGameIndex = 0, PVPWinnerUserIndex = win ? acc.UserIndex : 0, EarnGameMoney = earn, EarnArenaPoint = point });
                        break;
                    }
                    Game g = s.Game;
                    if (g == null || g.Index != req.PVPGameIndex || g.Ended)
                        break;
                    Session winner = req.PVPWinnerUserIndex == acc.UserIndex ? s : g.Players[1 - g.Slot(s)];
                    EndGame(g, winner);
                    break;
                }
            case PacketProtocol.CS_ARENA_PVP_SURRENDER_REQUEST:
                {
                    Game g = s.Game;
                    if (g == null || g.Ended)
                    {
                        Send(s, PacketProtocol.CS_ARENA_PVP_SURRENDER_RESULT, new sCS_ARENA_PVP_SURRENDER_RESULT { RetCode = eGameError.ERR_PVP_GAME_NOT_EXIST });
                        break;
                    }
                    EndGame(g, g.Players[1 - g.Slot(s)], s);
                    break;
                }
        }
    }

    //---- deck and shop
    void SaveDeck(Session s, sCS_SAVE_USER_DECK_REQUEST req)
    {
        Account a = s.Account;
        Deck d = a.Decks.FirstOrDefault(x => x.Index == req.DeckIndex);
        if (d == null)
        {
            d = new Deck();
            d.Index = _nextDeckIndex++;
            a.Decks.Add(d);
        }
        d.Name = Str(req.DeckName);
        d.Hero = req.HeroCardIndex;
        if (req.CardList != null)
            Array.Copy(req.CardList, d.Cards, Math.Min(req.CardList.Length, d.Cards.Length));
        Send(s, PacketProtocol.CS_SAVE_USER_DECK_RESULT, new sCS_SAVE_USER_DECK_RESULT { RetCode = eGameError.ERR_NO_ERROR, DeckIndex = d.Index });
    }

    void MakeCard(Session s, int cardIdx)
    {
        Account a = s.Account;
        sCardInfo info;
        eGameError err = eGameError.ERR_NO_ERROR;
        if (!_cards.TryGetValue(cardIdx, out info) || IsHero(cardIdx))
            err = eGameError.ERR_CARD_INFO_NOT_FOUND;
        else if (info.cardGrade == eCardGrade.EVENT)
            err = eGameError.ERR_CANNOT_MAKE_EVENT_CARD;
        else if (Owned(a, cardIdx) >= Define.MAX_USER_HAS_SAME_CARD)
            err = eGameError.ERR_CANNOT_ADD_MORE_SAME_CARD;
        else if (a.GP < info.GetMakeCostGP())
            err = eGameError.ERR_NOT_ENOUGH_GAMEMONEY;
        else if (a.SGP < info.GetMakeCostSP())
            err = eGameError.ERR_NOT_ENOUGH_SHINING_GAMEMONEY;
        if (err == eGameError.ERR_NO_ERROR)
        {
            a.GP -= info.GetMakeCostGP();
            a.SGP -= info.GetMakeCostSP();
            a.Cards.Add(cardIdx);
            if (info.GetMakeCostGP() > 0)
                PushGP(s);
            if (info.GetMakeCostSP() > 0)
                PushSGP(s);
        }
        SendResult(s, PacketProtocol.CS_SHOP_MAKE_CARD_RESULT, err);
    }

    void SellCard(Session s, int cardIdx)
    {
        Account a = s.Account;
        sCardInfo info;
        // a copy that a saved deck holds is not for sale
        int inDecks = a.Decks.Count == 0 ? 0 : a.Decks.Max(d => d.Cards.Count(c => c == cardIdx));
        if (!_cards.TryGetValue(cardIdx, out info) || Owned(a, cardIdx) <= inDecks || !a.Cards.Remove(cardIdx))
        {
            SendResult(s, PacketProtocol.CS_SHOP_SELL_CARD_RESULT, eGameError.ERR_CARD_NOT_EXIST_IN_STOCK);
            return;
        }
        a.GP += info.GetSellCostGP();
        a.SGP += info.GetSellCostSP();
        if (info.GetSellCostGP() > 0)
            PushGP(s);
        if (info.GetSellCostSP() > 0)
            PushSGP(s);
        SendResult(s, PacketProtocol.CS_SHOP_SELL_CARD_RESULT, eGameError.ERR_NO_ERROR);
    }

    void BuyHero(Session s, sCS_SHOP_BUY_HERO_REQUEST req)
    {
        Account a = s.Account;
        bool free = (a.UserFlag & Define.USER_BIT1_FIRST_HERO_BUY) == 0;
        eGameError err = eGameError.ERR_NO_ERROR;
        if (!_cards.ContainsKey(req.HeroCardIndex) || !IsHero(req.HeroCardIndex))
            err = eGameError.ERR_CARD_INFO_NOT_FOUND;
        else if (a.Heroes.Contains(req.HeroCardIndex))
            err = eGameError.ERR_ALREADY_HAVE_HERO_CARD;
        else if (!free && req.BuyMoneyType == eMoneyType.MONEY_TYPE_CASHMONEY && a.CP < Define.HERO_CARD_CP_BUY_PRICE)
            err = eGameError.ERR_NOT_ENOUGH_CASHMONEY;
        else if (!free && req.BuyMoneyType == eMoneyType.MONEY_TYPE_GAMEMONEY && a.GP < Define.HERO_CARD_GP_BUY_PRICE)
            err = eGameError.ERR_NOT_ENOUGH_GAMEMONEY;
        else if (!free && req.BuyMoneyType != eMoneyType.MONEY_TYPE_CASHMONEY && req.BuyMoneyType != eMoneyType.MONEY_TYPE_GAMEMONEY)
            err = eGameError.ERR_UNKNOWN_ERROR;

        if (err == eGameError.ERR_NO_ERROR)
        {
            a.Heroes.Add(req.HeroCardIndex);
            if (free)
            {
                a.UserFlag |= Define.USER_BIT1_FIRST_HERO_BUY;
            }
            else if (req.BuyMoneyType == eMoneyType.MONEY_TYPE_CASHMONEY)
            {
                a.CP -= Define.HERO_CARD_CP_BUY_PRICE;
                PushCP(s);
            }
            else
            {
                a.GP -= Define.HERO_CARD_GP_BUY_PRICE;
                PushGP(s);
            }
        }
        Send(s, PacketProtocol.CS_SHOP_BUY_HERO_RESULT, new sCS_SHOP_BUY_HERO_RESULT { RetCode = err, HeroCardIndex = req.HeroCardIndex });
    }

    // first pack (tutorial): free, 5 cards starting with TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX;
    // then the daily free pack: one card; else 5 cards for BOOSTER_PACK_CP_PRICE CP.
    void BuyPack(Session s)
    {
        Account a = s.Account;
        sCS_SHOP_BOOSTER_PACK_RESULT res = new sCS_SHOP_BOOSTER_PACK_RESULT();
        res.CardIndex = new int[Define.MAX_CARD_COUNT_PER_BOOSTER_PACK];
        res.Added = new bool[Define.MAX_CARD_COUNT_PER_BOOSTER_PACK];

        int count = Define.MAX_CARD_COUNT_PER_BOOSTER_PACK;
        bool paid = false;
        if ((a.UserFlag & Define.USER_BIT1_FIRST_BOOSTER_PACK_OPEN) == 0)
        {
            a.UserFlag |= Define.USER_BIT1_FIRST_BOOSTER_PACK_OPEN;
            if (_cards.ContainsKey(Define.TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX))
                res.CardIndex[0] = Define.TUTORIAL_FIRST_BOOSTER_PACK_CARDINDEX;
        }
        else if (!a.FreePackUsed)
        {
            a.FreePackUsed = true;
            count = 1;
        }
        else if (a.CP < BOOSTER_PACK_CP_PRICE)
        {
            res.RetCode = eGameError.ERR_NOT_ENOUGH_CASHMONEY;
            Send(s, PacketProtocol.CS_SHOP_BUY_BOOSTER_PACK_RESULT, res);
            return;
        }
        else
        {
            a.CP -= BOOSTER_PACK_CP_PRICE;
            paid = true;
        }

        bool gp = false, sgp = false;
        for (int i = 0; i < count && _packCards.Count > 0; i++)
        {
            if (res.CardIndex[i] == 0 && !NextPackCards.TryDequeue(out res.CardIndex[i]))
                res.CardIndex[i] = _packCards[_random.Next(_packCards.Count)];
            int card = res.CardIndex[i];
            if (Owned(a, card) < Define.MAX_USER_HAS_SAME_CARD)
            {
                a.Cards.Add(card);
                res.Added[i] = true;
            }
            else
            {
                // over the limit: turned into money
                sCardInfo info = _cards[card];
                a.GP += info.GetSellCostGP();
                a.SGP += info.GetSellCostSP();
                gp |= info.GetSellCostGP() > 0;
                sgp |= info.GetSellCostSP() > 0;
            }
        }
        if (paid)
            PushCP(s);
        if (gp)
            PushGP(s);
        if (sgp)
            PushSGP(s);
        Send(s, PacketProtocol.CS_SHOP_BUY_BOOSTER_PACK_RESULT, res);
    }

    //---- arena
    void SearchRivals(Session s)
    {
        Account a = s.Account;
        List<Account> found = _accountsByID.Values
            .Where(o => o != a && o.Nick.Length > 0 && o.Decks.Count > 0)
            .OrderBy(o => Math.Abs(o.ArenaPoint - a.ArenaPoint))
            .Take(Define.MAX_ARENA_USER_SEARCH_COUNT).ToList();
        foreach (Account bot in _bots)
            if (found.Count < Define.MAX_ARENA_USER_SEARCH_COUNT)
                found.Add(bot);

        sCS_PVE_SEARCH_USER_RESULT res = new sCS_PVE_SEARCH_USER_RESULT();
        res.Count = found.Count;
        res.Users = new sPVE_SEARCH_USER[Define.MAX_ARENA_USER_SEARCH_COUNT];
        for (int i = 0; i < res.Users.Length; i++)
        {
            res.Users[i].NickName = new byte[Define.MAX_NICKNAME_LENGTH];
            if (i >= found.Count)
                continue;
            res.Users[i].UserIndex = found[i].UserIndex;
            res.Users[i].NickName = Str(found[i].Nick, Define.MAX_NICKNAME_LENGTH);
            res.Users[i].HeroCardIndex = SelectedDeck(found[i]).Hero;
            res.Users[i].Rank = found[i].ID == null || Rank(found[i]) == 0 ? Define.RANK_0_TEMP_NUMBER : (int)Rank(found[i]);
        }
        Send(s, PacketProtocol.CS_PVE_SEARCH_USER_RESULT, res);
    }

    static int PvPWinGP()
    {
        return (int)(Define.ARENA_PVE_PLAY_GP_PER_GAME * Define.ARENA_PVP_BONUS_GP_RATE);
    }

    void AddArenaResult(Account a, int point, int gp)
    {
        a.GP += gp;
        a.ArenaPoint = Math.Max(0, a.ArenaPoint + point);
        a.ArenaMaxPoint = Math.Max(a.ArenaMaxPoint, a.ArenaPoint);
        a.TodayArenaCount++;
    }

    //---- PvP matching
    void CloseOffer(Session requester)
    {
        if (requester.OfferTo != null)
            Send(requester.OfferTo, PacketProtocol.CS_PVP_MATCHING_RESULT, new sCS_PVP_MATCHING_RESULT { RetCode = eGameError.ERR_PVP_MATCHING_TIME_OVER });
        requester.OfferTo = null;
    }

    void StopSearch(Session s)
    {
        s.Searching = false;
        CloseOffer(s);
    }

    bool Available(Session s)
    {
        return s.Account != null && s.Game == null;
    }

    void TryMatch(Session a)
    {
        if (!a.Searching || a.OfferTo != null || !Available(a))
            return;
        Session other = _sessions.FirstOrDefault(o => o != a && o.Searching && Available(o) && o.Account != a.Account);
        if (other != null)
        {
            Match(a, other);
            return;
        }
        Session target = _sessions.FirstOrDefault(o => o != a && Available(o) && o.Account != a.Account && o.PvPEnable
            && !o.Searching && !a.Declined.Contains(o) && !_sessions.Any(x => x.OfferTo == o));
        if (target == null)
            return;
        a.OfferTo = target;
        a.OfferTime = DateTime.UtcNow;
        a.Offered = target.Account;
        Send(target, PacketProtocol.CS_ARENA_PVP_OFFER_REQUEST, new sCS_ARENA_PVP_OFFER_REQUEST { RivalIndex = a.Account.UserIndex, RivalNickName = Str(a.Account.Nick, Define.MAX_NICKNAME_LENGTH) });
    }

    // The search ran out. The rule: if some player was offered the match during it (and declined, was busy or let the
    // offer run out), the requester plays the last one's deck against the AI (CS_PUSH_PVP_MATCHING_INFO_PVE_MODE); if
    // nobody could be offered, the requester is told that nobody was found (ERR_PVP_MATCHING_TIME_OVER).
    void MatchingTimeOver(Session s)
    {
        StopSearch(s);
        if (s.Offered != null)
            SendMatchingInfo(s, s.Offered, PacketProtocol.CS_PUSH_PVP_MATCHING_INFO_PVE_MODE);
        else
            Send(s, PacketProtocol.CS_PVP_MATCHING_RESULT, new sCS_PVP_MATCHING_RESULT { RetCode = eGameError.ERR_PVP_MATCHING_TIME_OVER });
    }

    void Match(Session a, Session b)
    {
        // offers to either of the pair need no closing message: the match result closes the box
        foreach (Session o in _sessions)
            if (o.OfferTo == a || o.OfferTo == b)
                o.OfferTo = null;
        StopSearch(a);
        StopSearch(b);

        Game g = new Game();
        g.Index = _nextGameIndex++;
        g.Players[0] = a;
        g.Players[1] = b;
        a.Game = g;
        b.Game = g;
        Send(a, PacketProtocol.CS_PVP_MATCHING_RESULT, new sCS_PVP_MATCHING_RESULT { RetCode = eGameError.ERR_NO_ERROR });
        Send(b, PacketProtocol.CS_PVP_MATCHING_RESULT, new sCS_PVP_MATCHING_RESULT { RetCode = eGameError.ERR_NO_ERROR });
        SendMatchingInfo(a, b.Account);
        SendMatchingInfo(b, a.Account);
    }

    void SendMatchingInfo(Session s, Account rival, PacketProtocol id = PacketProtocol.CS_PUSH_PVP_MATCHING_INFO)
    {
        Deck d = SelectedDeck(rival);
        sCS_PUSH_PVP_MATCHING_INFO info = new sCS_PUSH_PVP_MATCHING_INFO();
        info.RivalIndex = rival.UserIndex;
        info.RivalNickName = Str(rival.Nick, Define.MAX_NICKNAME_LENGTH);
        info.RivalHeroCardIndex = d.Hero;
        info.RivalCardList = (int[])d.Cards.Clone();
        Send(s, id, info);
    }

    //---- PvP battle
    void StartTurn(Game g, int turn)
    {
        g.Turn = turn;
        g.TurnStart = DateTime.UtcNow;
        g.Ready[0] = g.Ready[1] = false;
        g.SceneEnd[0] = g.SceneEnd[1] = false;
        g.SceneStarted = false;
        sCS_PUSH_PVP_TURN_START msg = new sCS_PUSH_PVP_TURN_START { PVPGameIndex = g.Index, Turns = turn };
        Send(g.Players[0], PacketProtocol.CS_PUSH_PVP_TURN_START, msg);
        Send(g.Players[1], PacketProtocol.CS_PUSH_PVP_TURN_START, msg);
    }

    void StartScene(Game g)
    {
        g.SceneStarted = true;
        sCS_PUSH_PVP_SCENE_START msg = new sCS_PUSH_PVP_SCENE_START { PVPGameIndex = g.Index };
        Send(g.Players[0], PacketProtocol.CS_PUSH_PVP_SCENE_START, msg);
        Send(g.Players[1], PacketProtocol.CS_PUSH_PVP_SCENE_START, msg);
    }

    // surrendered: the player who gave up gets CS_ARENA_PVP_SURRENDER_RESULT instead of the result push
    void EndGame(Game g, Session winner, Session surrendered = null)
    {
        g.Ended = true;
        foreach (Session p in g.Players)
        {
            p.Game = null;
            if (p.Account == null)
                continue;
            bool win = p == winner;
            int earn = win ? PvPWinGP() : 0;
            int point = win ? Define.ARENA_PVP_WIN_ADD_SCORE : Define.ARENA_PVP_LOSE_ADD_SCORE;
            AddArenaResult(p.Account, point, earn);
            if (earn > 0)
                PushGP(p);
            PushArena(p, p == surrendered);
            if (p == surrendered)
                Send(p, PacketProtocol.CS_ARENA_PVP_SURRENDER_RESULT, new sCS_ARENA_PVP_SURRENDER_RESULT { RetCode = eGameError.ERR_NO_ERROR });
            else
                Send(p, PacketProtocol.CS_PUSH_PVP_RESULT, new sCS_PUSH_PVP_RESULT
                {
                    PVPGameIndex = g.Index,
                    PVPWinnerUserIndex = winner.Account != null ? winner.Account.UserIndex : 0,
                    EarnGameMoney = earn,
                    EarnArenaPoint = point,
                });
        }
    }

    void Tick()
    {
        lock (_lock)
        {
            try
            {
                DateTime now = DateTime.UtcNow;
                foreach (Session s in _sessions.ToList())
                {
                    if (s.Searching)
                    {
                        if ((now - s.SearchStart).TotalMilliseconds > MatchingWaitMs)
                        {
                            MatchingTimeOver(s);
                            continue;
                        }
                        if (s.OfferTo != null && (now - s.OfferTime).TotalMilliseconds > OfferWaitMs)
                        {
                            s.Declined.Add(s.OfferTo);
                            CloseOffer(s);
                        }
                        TryMatch(s);
                    }
                    Game g = s.Game;
                    if (g != null && g.Players[0] == s && g.Begun && !g.Ended)
                    {
                        if (!g.SceneStarted && (now - g.TurnStart).TotalMilliseconds > PVP_TURN_READY_TIMEOUT_MS)
                            StartScene(g);
                        else if (g.SceneStarted && (g.SceneEnd[0] || g.SceneEnd[1]) && (now - g.FirstSceneEnd).TotalMilliseconds > PVP_SCENE_END_TIMEOUT_MS)
                            StartTurn(g, g.Turn + 1);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: tick: " + e);
            }
        }
    }

    void OnDisconnected(Session s)
    {
        lock (_lock)
        {
            if (Verbose)
                Console.WriteLine("disconnected " + (s.Account != null ? s.Account.ID : "(no login)"));
            _sessions.Remove(s);
            StopSearch(s);
            foreach (Session o in _sessions)
            {
                if (o.OfferTo == s)
                    o.OfferTo = null;
                o.Declined.Remove(s);
            }
            Game g = s.Game;
            if (g != null && !g.Ended)
            {
                Session other = g.Players[1 - g.Slot(s)];
                s.Account = null;   // no result for the one who left
                EndGame(g, other);
            }
        }
    }
}
