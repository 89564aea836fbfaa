// Stand-in for the game's servers (HTTP login/message server, room, team and voice servers), on
// 127.0.0.1 only. This file: the start, the console, the state kept in memory and the TCP framing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using ProtoBuf.Meta;
using UnityNetwork;
using usercmd;
using Config.ConfigObj;

namespace GameServer
{
    public class Item
    {
        public uint Num;
        public uint State = 1;
        public uint RNum;
        public int Day;
        public DateTime Expire = DateTime.MaxValue;
    }

    public class Photo
    {
        public uint Id, State;
        public string Name;
        public HashSet<ulong> Praise = new HashSet<ulong>();
        public HashSet<ulong> Shown = new HashSet<ulong>();
    }

    public class Message
    {
        public uint Id;
        public ulong Board;
        public Account Author;
        public string Text;
        public uint Time;
        public Message Quote;
        public HashSet<ulong> Stars = new HashSet<ulong>();
    }

    public class Gift
    {
        public Account From;
        public ulong To;
        public uint Widget, Time;
    }

    public class Account
    {
        public ulong Id;
        public string Name, Pass = "", Nick = "", Phone = "", Sign = "", PassIcon = "", NewIcon = "", AudioUrl = "", News = "";
        public uint Sex, Age, Icon, IconBox, Level = 1, Stars, MaxLevel = 1, MaxStars, MaxWeight;
        public uint Money = 200, EMoney = 20, DEMoney, HEMoney, Tickets = 2;
        public uint PlayNum, FirstNum, EatNum, KillNum, AudioTime, AudioNum, FreeLoves, Uploads, LastPost;
        public int LoveDay, TicketDay, ShareDay;
        public bool ShowPos, Emulator;
        public List<uint> IconBoxes = new List<uint>();
        public Dictionary<ulong, uint> Follows = new Dictionary<ulong, uint>();
        public Dictionary<ulong, uint> EatenBy = new Dictionary<ulong, uint>();
        public List<uint> StarTimes = new List<uint>();
        public List<uint> LoveTimes = new List<uint>();
        public Dictionary<ulong, uint> Lovers = new Dictionary<ulong, uint>();
        public HashSet<ulong> Heard = new HashSet<ulong>();
        public List<Photo> Photos = new List<Photo>();
        public List<RetMatchList.MatchData> Matches = new List<RetMatchList.MatchData>();
        public List<RetHonorList.HonorUser> Honors = new List<RetHonorList.HonorUser>();
        public Dictionary<uint, Item> Items = new Dictionary<uint, Item>();
        public Dictionary<uint, uint> TicketBuys = new Dictionary<uint, uint>();
        public RetLoginMsg.SReward Reward;
        public int SeenFollow, SeenFans, SeenBlack, SeenStar, SeenMsg;
        public Conn RoomConn, TeamConn;
        public string TeamName = "";
        public TeamGroup Team;

        public uint State
        {
            get
            {
                if (RoomConn != null)
                {
                    return RoomConn.Watch != null ? (uint)PlayerGameState.Watching : (uint)PlayerGameState.Playing;
                }
                return TeamConn != null ? (uint)PlayerGameState.Online : (uint)PlayerGameState.Offline;
            }
        }

        public IEnumerable<Account> Fans
        {
            get { return Server.Accounts.Values.Where(a => a.Follows.ContainsKey(Id)); }
        }
    }

    public static class Server
    {
        public const string Host = "127.0.0.1";
        public const int HttpPort = 18080, RoomPort = 18081, TeamPort = 18082, VoicePort = 18083;
        public static readonly object Lock = new object();
        public static readonly Random Rand = new Random();
        public static int RoomSeconds = 300;
        public static string Version;
        public static uint Season = 1;
        public const uint Box = 8001;
        public static Dictionary<ulong, Account> Accounts = new Dictionary<ulong, Account>();
        public static List<Message> Messages = new List<Message>();
        public static List<Gift> Gifts = new List<Gift>();
        public static string[] Notices = new string[3];
        public static int NoticeVersion;
        static ulong nextId = 10000;
        static uint nextSerial;

        static void Main(string[] args)
        {
            Version = Driver.VERSION;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--room-seconds")
                {
                    RoomSeconds = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--version")
                {
                    Version = args[i + 1];
                }
            }
            LoadTable("ShopConfig", ShopConfig.Parse);
            LoadTable("HonorConfig", HonorConfig.Parse);
            LoadTable("LevelConfig", LevelConfig.Parse);
            Http.Start();
            Rooms.Start();
            Team.Start();
            Voice.Start();
            Console.WriteLine("GameServer on {0}: http {1}, room {2}, team {3}, voice {4} (udp); version {5}, room {6} s",
                Host, HttpPort, RoomPort, TeamPort, VoicePort, Version, RoomSeconds);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lock (Lock)
                {
                    Command(line.Trim());
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }

        // Console: "notice SECONDS" pushes the server notice, "notice-text N TEXT" sets notice
        // text N (0 update, 1 always, 2 server notice), "season" ends the season, "stars ACCOUNT N"
        // adds a round's stars to an account by the level rules, "review PHOTO 1|2" passes or
        // rejects an uploaded photo, "drop" closes every room connection (a failed room server),
        // "give ACCOUNT ID NUM" gives an account items (as boxes and rewards do), "quit".
        static void Command(string line)
        {
            string[] w = line.Split(new char[] { ' ' }, 3);
            switch (w[0])
            {
                case "notice":
                    Team.PushNotice(w.Length > 1 ? uint.Parse(w[1]) : 60);
                    break;
                case "notice-text":
                    Notices[int.Parse(w[1])] = w.Length > 2 ? w[2] : "";
                    NoticeVersion++;
                    break;
                case "season":
                    EndSeason();
                    break;
                case "review":
                    foreach (Account x in Accounts.Values)
                    {
                        foreach (Photo p in x.Photos.Where(p => p.Id.ToString() == w[1]))
                        {
                            p.State = uint.Parse(w[2]);
                            if (p.State == 1 && x.NewIcon == p.Name)
                            {
                                x.PassIcon = p.Name;
                            }
                        }
                    }
                    break;
                case "drop":
                    foreach (Conn c in Rooms.List.SelectMany(r => r.Conns).ToArray())
                    {
                        c.Close();
                    }
                    break;
                case "stars":
                    Account a = Find(w[1]);
                    AddStars(a, int.Parse(w[2]));
                    Console.WriteLine("{0}: level {1}, {2} stars", a.Name, a.Level, a.Stars);
                    break;
                case "give":
                    string[] item = w[2].Split(' ');
                    Shop.Give(Find(w[1]), uint.Parse(item[0]), uint.Parse(item[1]));
                    break;
                case "quit":
                    Environment.Exit(0);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: notice SECONDS | notice-text N TEXT | season | stars ACCOUNT N | review PHOTO 1|2 | drop | give ACCOUNT ID NUM | quit");
                    break;
            }
        }

        static void LoadTable(string name, Action<XmlNode> parse)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".xml", SearchOption.AllDirectories) : new string[0];
            XmlNode node = null;
            if (files.Length > 0)
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(files[0]);
                node = xml.SelectSingleNode("Config");
            }
            else
            {
                Console.WriteLine(name + " not found: its items are unknown");
            }
            parse(node);
        }

        public static uint Now
        {
            get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static int Today
        {
            get { return (int)(DateTime.Now - DateTime.MinValue).TotalDays; }
        }

        public static uint Serial()
        {
            return ++nextSerial;
        }

        public static string NewKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static Account NewAccount(string name)
        {
            Account a = new Account();
            a.Id = ++nextId;
            a.Name = string.IsNullOrEmpty(name) ? "guest" + a.Id : name;
            a.Nick = a.Name;
            if (ShopConfig.EquipmentDictionary.ContainsKey((int)Box))
            {
                Shop.Give(a, Box, 1);
            }
            Accounts.Add(a.Id, a);
            return a;
        }

        public static Account Find(ulong id)
        {
            Account a;
            Accounts.TryGetValue(id, out a);
            return a;
        }

        public static Account Find(string name)
        {
            return Accounts.Values.FirstOrDefault(a => a.Name == name);
        }

        public static T Add<T>(List<T> list) where T : new()
        {
            T x = new T();
            list.Add(x);
            return x;
        }

        // Adds an element with the player fields the client's list rows read (Id, Account, Icon,
        // PassIcon, Sex, State), whichever of them its type has.
        public static T Add<T>(List<T> list, Account a) where T : new()
        {
            T x = Add(list);
            Set(x, "Id", a.Id);
            Set(x, "Account", a.Name);
            Set(x, "Icon", a.Icon);
            Set(x, "PassIcon", a.PassIcon);
            Set(x, "Sex", a.Sex);
            Set(x, "State", a.State);
            return x;
        }

        static void Set(object o, string name, object v)
        {
            var p = o.GetType().GetProperty(name);
            if (p != null && p.CanWrite)
            {
                p.SetValue(o, Convert.ChangeType(v, p.PropertyType));
            }
        }

        public static int StarsOf(uint level)
        {
            return LevelConfig.GetCountByID((int)level);
        }

        // Stars past a level's count go up a level, below zero down a level; above the last level
        // in LevelConfig they only add up.
        public static void AddStars(Account a, int delta)
        {
            int stars = (int)a.Stars + delta;
            while (a.Level <= LevelConfig.Count && stars > StarsOf(a.Level))
            {
                stars -= StarsOf(a.Level) + 1;
                a.Level++;
            }
            if (stars < 0)
            {
                if (a.Level > 1)
                {
                    a.Level--;
                    stars = Math.Max(0, StarsOf(a.Level) - 1);
                }
                else
                {
                    stars = 0;
                }
            }
            a.Stars = (uint)stars;
            if (a.Level > a.MaxLevel || (a.Level == a.MaxLevel && a.Stars > a.MaxStars))
            {
                a.MaxLevel = a.Level;
                a.MaxStars = a.Stars;
            }
        }

        // Ranks everyone by level; the first three get the season's honours and icon boxes in
        // HonorConfig order, everyone some bbtang, and the level drops for the new season.
        static void EndSeason()
        {
            List<int> medals = (HonorConfig.GetHonorDic() ?? new Dictionary<int, HonorConfig>()).Keys.OrderBy(k => k).ToList();
            List<int> boxes = (HonorConfig.GetCircleDic() ?? new Dictionary<int, HonorConfig>()).Keys.OrderBy(k => k).ToList();
            List<Account> list = Accounts.Values.OrderByDescending(a => a.Level).ThenByDescending(a => a.Stars).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                Account a = list[i];
                RetLoginMsg.SReward r = new RetLoginMsg.SReward();
                r.OldLevel = a.Level;
                r.OldScores = a.Stars;
                r.Medal = i < 3 && i < medals.Count ? (uint)medals[i] : 0;
                r.IconBox = i < 3 && i < boxes.Count ? (uint)boxes[i] : 0;
                r.EMoney = a.Level * 10;
                RetHonorList.HonorUser h = Add(a.Honors);
                h.Season = Season;
                h.Medal = r.Medal;
                h.Level = a.Level;
                h.Scores = a.Stars;
                h.Rank = (uint)(i + 1);
                if (r.IconBox > 0 && !a.IconBoxes.Contains(r.IconBox))
                {
                    a.IconBoxes.Add(r.IconBox);
                }
                a.EMoney += r.EMoney;
                a.Level = Math.Max(1, a.Level / 2);
                a.Stars = 0;
                r.NewLevel = a.Level;
                a.Reward = r;
            }
            Console.WriteLine("season {0} ended, {1} players ranked", Season++, list.Count);
        }
    }

    // One TCP connection in the game's frame, read on its own thread;
    // messages are handled under Server.Lock.
    public class Conn
    {
        public Socket Sock;
        public Account Acc;
        public Room Room;
        public Player Watch;
        readonly object sendLock = new object();
        bool closed;

        public void Send(int msgNo, object msg)
        {
            byte[] bytes = MessageParse.Write(new NetPacketSend(msgNo, msg));
            if (bytes == null || closed)
            {
                return;
            }
            try
            {
                lock (sendLock)
                {
                    Sock.Send(bytes);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        public void Close()
        {
            closed = true;
            try
            {
                Sock.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void Listen(int port, Dictionary<int, Type> types, Action<Conn, int, object> handle, Action<Conn> onClose)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    Conn c = new Conn();
                    c.Sock = listener.AcceptSocket();
                    c.Sock.NoDelay = true;
                    Thread r = new Thread(() => c.Run(types, handle, onClose));
                    r.IsBackground = true;
                    r.Start();
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        void Run(Dictionary<int, Type> types, Action<Conn, int, object> handle, Action<Conn> onClose)
        {
            byte[] head = new byte[4];
            try
            {
                while (Read(head))
                {
                    int len = head[0] | head[1] << 8 | head[2] << 16;
                    byte[] rest = new byte[len];
                    if (len < 2 || !Read(rest))
                    {
                        break;
                    }
                    BytesStream bs = new BytesStream(len + 4);
                    bs.Write(head);
                    bs.Write(rest);
                    bs.ReadInt24();
                    bool zip = bs.ReadByte() > 0;
                    int msgNo = bs.ReadInt16();
                    byte[] data = bs.ReadBytes(len - 2);
                    Type type;
                    if (!types.TryGetValue(msgNo, out type))
                    {
                        continue;
                    }
                    object msg = RuntimeTypeModel.Default.Deserialize(new MemoryStream(zip ? MessageParse.DecompressData(data) : data), null, type);
                    Guard(() => handle(this, msgNo, msg));
                }
            }
            catch (Exception)
            {
            }
            Close();
            Guard(() => onClose(this));
        }

        static void Guard(Action a)
        {
            lock (Server.Lock)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

        bool Read(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = Sock.Receive(buf, got, buf.Length - got, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }
    }
}
