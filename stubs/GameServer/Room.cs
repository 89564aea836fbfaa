// Stand-in for the game's room server: a plain ball match over the game's TCP frame.
// Balls move by MsgMove, split, feed and eat by size; food, a few bots, top list, death,
// relife and the end of the room; flash rooms (model 5) count lives; watchers mirror a player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using usercmd;

namespace GameServer
{
    public class Ball
    {
        public uint Id, Color;
        public int Type;
        public Player Own;
        public float X, Y, Score, Vx, Vy, Bx, By;
        public bool Sent;
        public DateTime MergeAt, SafeUntil;

        public float Radius
        {
            get { return (float)Math.Sqrt(Score / 100f * 0.165f + 0.6f) * 50f; }
        }
    }

    public class Player
    {
        public ulong Id;
        public string Name;
        public Account Acc;
        public Conn Conn;
        public List<Conn> Watchers = new List<Conn>();
        public List<Ball> Balls = new List<Ball>();
        public int Way, Power;
        public uint Tname, Lives, Kills, BestRank = 10000, LiveSeconds;
        public float MaxScore;
        public DateTime Born, Respawn, Think;

        public float Score
        {
            get { return Balls.Sum(b => b.Score); }
        }

        public void Send(int msgNo, object msg)
        {
            if (Conn != null)
            {
                Conn.Send(msgNo, msg);
            }
            foreach (Conn c in Watchers)
            {
                c.Send(msgNo, msg);
            }
        }
    }

    public class Ticket
    {
        public Account Acc;
        public Room Room;
        public Player Watch;
        public string Nick;
    }

    public class Room
    {
        public uint Id;
        public int Model;
        public DateTime Start, End;
        public bool Over;
        public TeamGroup Team;
        public Dictionary<uint, Ball> Balls = new Dictionary<uint, Ball>();
        public List<Player> Players = new List<Player>();
        public List<Conn> Conns = new List<Conn>();
        public Dictionary<ulong, uint> Lives = new Dictionary<ulong, uint>();
        public uint Frame, NextBall;
        public ulong Speaker, First;
        public DateTime SpeakEnd;
        public MsgScene Scene = new MsgScene();

        public void Broadcast(int msgNo, object msg)
        {
            foreach (Conn c in Conns)
            {
                c.Send(msgNo, msg);
            }
        }

        public IEnumerable<Player> Real
        {
            get { return Players.Where(p => p.Acc != null); }
        }

        public uint Left
        {
            get { return (uint)Math.Max(0, (End - DateTime.Now).TotalSeconds); }
        }
    }

    public static class Rooms
    {
        const int Map = 10000, FoodCount = 300, BotCount = 4, MaxPlayers = 10, StartScore = 1000, FeedScore = 1400, SpeakCost = 10, SpeakSeconds = 10;
        const float Dt = 0.1f;
        public static List<Room> List = new List<Room>();
        static Dictionary<string, Ticket> tickets = new Dictionary<string, Ticket>();
        static uint nextRoom;

        public static void Start()
        {
            Dictionary<int, Type> types = new Dictionary<int, Type>();
            types[(int)MsgType.Login] = typeof(MsgLogin);
            types[(int)MsgType.Move] = typeof(MsgMove);
            types[(int)MsgType.Break] = typeof(MsgBreak);
            types[(int)MsgType.Feed] = typeof(MsgFeed);
            types[(int)MsgType.ReLife] = typeof(MsgRelife);
            types[(int)MsgType.HeartBeat] = typeof(ClientHeartBeat);
            types[(int)MsgType.ToSpeak] = typeof(ReqToSpeak);
            types[(int)MsgType.EndQRoom] = typeof(ReqEndQRoom);
            Conn.Listen(Server.RoomPort, types, Handle, Leave);
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep((int)(Dt * 1000));
                    lock (Server.Lock)
                    {
                        foreach (Room r in List.ToArray())
                        {
                            Tick(r);
                        }
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        public static Room TeamRoomOf(Account a)
        {
            return List.FirstOrDefault(r => !r.Over && r.Team != null && r.Team.Members.Contains(a) && !r.Players.Any(p => p.Acc == a));
        }

        public static Player Playing(ulong id)
        {
            return List.Where(r => !r.Over).SelectMany(r => r.Players).FirstOrDefault(p => p.Id == id && p.Acc != null);
        }

        // The /login ticket: err 0 gives the key of the room chosen for the model.
        public static string Ticket(Account a, string nick, int model, ulong oid, int count, out uint err, out uint rejoin)
        {
            err = 0;
            rejoin = 0;
            Room room = null;
            Player target = null;
            if (model == 1 || model == 2)
            {
                target = Playing(oid);
                if (target == null)
                {
                    err = 14;
                }
                else if (target.Conn.Room.Model == 5)
                {
                    err = model == 1 ? 52u : 46u;
                }
                else if (model == 1 && target.Conn.Room.Real.Count() >= MaxPlayers)
                {
                    err = 13;
                }
                else
                {
                    room = target.Conn.Room;
                }
            }
            else if (model == 5)
            {
                room = List.FirstOrDefault(r => !r.Over && r.Model == 5 && r.Lives.ContainsKey(a.Id) && r.Lives[a.Id] > 0);
                if (room == null)
                {
                    if (count <= 0 || a.Tickets < count)
                    {
                        err = 47;
                        return null;
                    }
                    a.Tickets -= (uint)count;
                    room = Open(5);
                    room.Lives[a.Id] = (uint)Config.ConfigObj.ShopConfig.getHeartCount(count);
                }
            }
            else
            {
                Room team = TeamRoomOf(a);
                if (team != null)
                {
                    err = 26;
                    rejoin = team.Id;
                    return null;
                }
                room = Open(0);
            }
            return err != 0 ? null : NewTicket(a, nick, room, model == 2 ? target : null);
        }

        public static string NewTicket(Account a, string nick, Room room, Player watch)
        {
            Ticket t = new Ticket();
            t.Acc = a;
            t.Nick = nick;
            t.Room = room;
            t.Watch = watch;
            string key = Server.NewKey();
            tickets[key] = t;
            return key;
        }

        // A room of the model with room for one more and some time left, else a new one.
        public static Room Open(int model, TeamGroup team = null)
        {
            Room r = team != null ? null : List.FirstOrDefault(x => !x.Over && x.Model == model && x.Team == null && x.Real.Count() < MaxPlayers && x.Left > 20);
            if (r != null)
            {
                return r;
            }
            r = new Room();
            r.Id = ++nextRoom;
            r.Model = model;
            r.Team = team;
            r.Start = DateTime.Now;
            r.End = r.Start.AddSeconds(Server.RoomSeconds);
            for (int i = 0; i < BotCount; i++)
            {
                Player bot = new Player();
                bot.Id = 1000000000UL + r.Id * 10 + (ulong)i;
                bot.Name = "Bot" + (i + 1);
                bot.Tname = team != null ? 3002u + (uint)(i % 2) : 0;
                bot.Lives = 9;
                r.Players.Add(bot);
            }
            Refill(r);
            List.Add(r);
            return r;
        }

        static void Refill(Room r)
        {
            for (int n = r.Balls.Values.Count(b => b.Type == 2); n < FoodCount; n++)
            {
                NewBall(r, 2, null, 100, Server.Rand.Next(Map), Server.Rand.Next(Map));
            }
        }

        static void Handle(Conn c, int msgNo, object msg)
        {
            if (msgNo == (int)MsgType.Login)
            {
                Login(c, (MsgLogin)msg);
                return;
            }
            Room r = c.Room;
            Player p = r == null || c.Watch != null ? null : r.Players.FirstOrDefault(x => x.Conn == c);
            if (msgNo == (int)MsgType.HeartBeat)
            {
                c.Send((int)MsgType.HeartBeat, msg);
            }
            if (p == null || r.Over)
            {
                return;
            }
            switch (msgNo)
            {
                case (int)MsgType.Move:
                    MsgMove m = (MsgMove)msg;
                    p.Way = m.way;
                    p.Power = Math.Max(0, Math.Min(100, m.power));
                    break;
                case (int)MsgType.Break:
                    Split(r, p);
                    break;
                case (int)MsgType.Feed:
                    Feed(r, p);
                    break;
                case (int)MsgType.ReLife:
                    Relife(r, p, ((MsgRelife)msg).name);
                    break;
                case (int)MsgType.ToSpeak:
                    Speak(r, p);
                    break;
                case (int)MsgType.EndQRoom:
                    if (r.Model == 5)
                    {
                        EndFlash(r, p);
                    }
                    break;
            }
        }

        static void Login(Conn c, MsgLogin m)
        {
            Ticket t;
            if (!tickets.TryGetValue(m.key ?? "", out t) || t.Room.Over || (t.Watch != null && !t.Room.Players.Contains(t.Watch)))
            {
                c.Send((int)MsgType.Login, new MsgLoginResult());
                return;
            }
            tickets.Remove(m.key);
            Room r = t.Room;
            Account a = t.Acc;
            if (a.RoomConn != null)
            {
                Conn old = a.RoomConn;
                Leave(old);
                old.Close();
            }
            c.Acc = a;
            c.Room = r;
            a.RoomConn = c;
            a.Nick = string.IsNullOrEmpty(m.name) ? t.Nick : m.name;
            Player self = t.Watch;
            if (self == null)
            {
                self = new Player();
                self.Id = a.Id;
                self.Acc = a;
                self.Name = a.Nick;
                self.Conn = c;
                self.Tname = r.Team != null ? 3001u : 0;
                r.Lives.TryGetValue(a.Id, out self.Lives);
                Spawn(r, self);
                r.Broadcast((int)MsgType.AddPlayer, new MsgAddPlayer { player = ToMsg(self) });
                r.Players.Add(self);
            }
            else
            {
                c.Watch = self;
                self.Watchers.Add(c);
            }
            MsgLoginResult res = new MsgLoginResult();
            res.ok = true;
            res.id = self.Id;
            res.name = self.Name;
            res.time = (uint)(DateTime.Now - r.Start).TotalMilliseconds;
            res.frame = r.Frame;
            res.tname = self.Tname;
            res.LifeNum = self.Lives;
            res.Objects.AddRange(Equipped(self.Acc));
            res.others.AddRange(r.Players.Where(x => x != self).Select(ToMsg));
            res.balls.AddRange(r.Balls.Values.Select(ToBall));
            r.Conns.Add(c);
            c.Send((int)MsgType.Login, res);
            c.Send((int)MsgType.VoiceInfo, new RetVoiceInfo { Address = Server.Host + ":" + Server.VoicePort, RoomId = r.Id });
            if (r.Model == 5 && self.Balls.Count > 0)
            {
                c.Send((int)MsgType.PlayerState, new RetPlayerState { Id = self.Id, State = 1, LTime = 3 });
            }
            if (c.Watch != null)
            {
                r.Broadcast((int)MsgType.BeWatched, new RetAddWatcher { Id = a.Id, Name = a.Nick, Num = Watchers(r) });
            }
        }

        static void Leave(Conn c)
        {
            Room r = c.Room;
            if (r == null)
            {
                return;
            }
            c.Room = null;
            r.Conns.Remove(c);
            if (c.Acc != null && c.Acc.RoomConn == c)
            {
                c.Acc.RoomConn = null;
            }
            if (c.Watch != null)
            {
                c.Watch.Watchers.Remove(c);
                r.Broadcast((int)MsgType.BeWatched, new RetAddWatcher { Id = c.Acc.Id, Num = Watchers(r) });
            }
            Player p = r.Players.FirstOrDefault(x => x.Conn == c);
            if (p != null)
            {
                r.Lives[p.Id] = p.Lives;
                foreach (Ball b in p.Balls.ToList())
                {
                    Remove(r, b);
                }
                r.Players.Remove(p);
                foreach (Conn w in p.Watchers)
                {
                    w.Watch = null;
                }
                // Team-mates drop its arrow before the game forgets the player.
                if (r.Team != null)
                {
                    TeamPos(r);
                }
                r.Broadcast((int)MsgType.RemovePlayer, new MsgRemovePlayer { id = p.Id });
            }
        }

        static uint Watchers(Room r)
        {
            return (uint)r.Players.Sum(p => p.Watchers.Count);
        }

        static IEnumerable<uint> Equipped(Account a)
        {
            return a == null ? new uint[0] : a.Items.Where(i => i.Value.State == 2 && i.Value.Expire > DateTime.Now).Select(i => i.Key);
        }

        static MsgPlayer ToMsg(Player p)
        {
            MsgPlayer m = new MsgPlayer();
            m.id = p.Id;
            m.name = p.Name;
            m.tname = p.Tname;
            m.LifeNum = p.Lives;
            m.Objects.AddRange(Equipped(p.Acc));
            return m;
        }

        static MsgBall ToBall(Ball b)
        {
            MsgBall m = new MsgBall();
            m.id = b.Id;
            m.type = b.Type;
            m.own = b.Own != null ? b.Own.Id : 0;
            m.score = (uint)b.Score;
            m.color = b.Color;
            m.x = (int)b.X;
            m.y = (int)b.Y;
            m.nx = (int)(b.X + b.Vx + b.Bx);
            m.ny = (int)(b.Y + b.Vy + b.By);
            return m;
        }

        static Ball NewBall(Room r, int type, Player own, float score, float x, float y)
        {
            Ball b = new Ball();
            b.Id = ++r.NextBall;
            b.Type = type;
            b.Own = own;
            b.Score = score;
            b.X = Math.Max(0, Math.Min(Map, x));
            b.Y = Math.Max(0, Math.Min(Map, y));
            b.Color = (uint)Server.Rand.Next(256);
            r.Balls[b.Id] = b;
            if (own != null)
            {
                own.Balls.Add(b);
            }
            r.Scene.adds.Add(ToBall(b));
            return b;
        }

        static void Remove(Room r, Ball b)
        {
            r.Balls.Remove(b.Id);
            if (b.Own != null)
            {
                b.Own.Balls.Remove(b);
            }
            r.Scene.removes.Add(b.Id);
        }

        static void Spawn(Room r, Player p)
        {
            Ball b = NewBall(r, 1, p, StartScore, Server.Rand.Next(Map), Server.Rand.Next(Map));
            p.Born = DateTime.Now;
            p.Kills = 0;
            p.MaxScore = StartScore;
            p.BestRank = 10000;
            if (r.Model == 5)
            {
                b.SafeUntil = DateTime.Now.AddSeconds(3);
                r.Broadcast((int)MsgType.PlayerState, new RetPlayerState { Id = p.Id, State = 1, LTime = 3 });
            }
        }

        static void Relife(Room r, Player p, string name)
        {
            if (p.Balls.Count == 0)
            {
                if (r.Model == 5 && p.Lives == 0)
                {
                    p.Send((int)MsgType.ErrorMsg, new RetErrorMsg { RetCode = 48 });
                    return;
                }
                Spawn(r, p);
            }
            if (!string.IsNullOrEmpty(name) && name != p.Name)
            {
                p.Name = p.Acc.Nick = name;
                r.Broadcast((int)MsgType.Rename, new MsgRename { id = p.Id, name = name });
            }
            p.Send((int)MsgType.ReLife, new MsgRelife { name = p.Name, time = (uint)(DateTime.Now - r.Start).TotalMilliseconds, frame = r.Frame });
            MsgScene all = new MsgScene();
            all.frame = r.Frame;
            all.adds.AddRange(r.Balls.Values.Select(ToBall));
            p.Send((int)MsgType.Scene, all);
        }

        static void Split(Room r, Player p)
        {
            foreach (Ball b in p.Balls.ToArray())
            {
                if (b.Score < 2 * StartScore || p.Balls.Count >= 16)
                {
                    continue;
                }
                b.Score /= 2;
                Ball n = NewBall(r, 1, p, b.Score, b.X, b.Y);
                Push(n, p.Way, 1500);
                b.MergeAt = n.MergeAt = DateTime.Now.AddSeconds(15);
                r.Scene.score.Add(new BallScore { id = b.Id, score = (uint)b.Score });
            }
            p.Send((int)MsgType.Break, new MsgBreak());
        }

        static void Feed(Room r, Player p)
        {
            foreach (Ball b in p.Balls)
            {
                if (b.Score < FeedScore + StartScore)
                {
                    continue;
                }
                b.Score -= FeedScore;
                float a = p.Way * (float)Math.PI / 180f;
                Ball f = NewBall(r, 4, null, FeedScore, b.X + (float)Math.Cos(a) * b.Radius, b.Y - (float)Math.Sin(a) * b.Radius);
                Push(f, p.Way, 1500);
                r.Scene.score.Add(new BallScore { id = b.Id, score = (uint)b.Score });
            }
            p.Send((int)MsgType.Feed, new MsgFeed());
        }

        static void Push(Ball b, int way, float speed)
        {
            float a = way * (float)Math.PI / 180f;
            b.Bx = (float)Math.Cos(a) * speed;
            b.By = -(float)Math.Sin(a) * speed;
        }

        static void Speak(Room r, Player p)
        {
            if (r.Speaker != 0 && r.Speaker != p.Id && DateTime.Now < r.SpeakEnd)
            {
                p.Conn.Send((int)MsgType.ErrorMsg, new RetErrorMsg { RetCode = 23 });
                return;
            }
            if (p.Acc.Money < SpeakCost)
            {
                p.Conn.Send((int)MsgType.ErrorMsg, new RetErrorMsg { RetCode = 22 });
                return;
            }
            p.Acc.Money -= SpeakCost;
            r.Speaker = p.Id;
            r.SpeakEnd = DateTime.Now.AddSeconds(SpeakSeconds);
            p.Conn.Send((int)MsgType.ToSpeak, new RetToSpeak { RetCode = 0, Time = SpeakSeconds, Money = SpeakCost });
            r.Broadcast((int)MsgType.SpeakUser, new RetSpeakUser { Id = p.Id, Name = p.Name, NeedTm = SpeakSeconds, TotalTm = SpeakSeconds });
        }

        static void Tick(Room r)
        {
            if (r.Over)
            {
                if (r.Conns.Count == 0)
                {
                    List.Remove(r);
                }
                return;
            }
            if (DateTime.Now >= r.End)
            {
                End(r);
                return;
            }
            foreach (Player p in r.Players.Where(x => x.Acc == null).ToArray())
            {
                Bot(r, p);
            }
            foreach (Ball b in r.Balls.Values)
            {
                Move(b);
            }
            Eat(r);
            Refill(r);
            foreach (Ball b in r.Balls.Values)
            {
                bool moving = b.Vx != 0 || b.Vy != 0 || b.Bx != 0 || b.By != 0;
                if (moving || b.Sent)
                {
                    MsgBall m = ToBall(b);
                    r.Scene.moves.Add(new BallMove { id = b.Id, x = m.x, y = m.y, nx = moving ? m.nx : 0, ny = moving ? m.ny : 0 });
                }
                b.Sent = moving;
            }
            r.Frame++;
            MsgScene s = r.Scene;
            if (s.adds.Count + s.eats.Count + s.moves.Count + s.removes.Count + s.score.Count > 0)
            {
                s.frame = r.Frame;
                r.Broadcast((int)MsgType.Scene, s);
                r.Scene = new MsgScene();
            }
            if (r.Frame % 10 == 0)
            {
                Lists(r);
            }
        }

        static void Move(Ball b)
        {
            b.Vx = b.Vy = 0;
            if (b.Own != null && b.Own.Power > 0)
            {
                float a = b.Own.Way * (float)Math.PI / 180f;
                float speed = Math.Min(5f, 9f / (b.Radius / 100f + 1f) + 0.7f) * b.Own.Power;
                b.Vx = (float)Math.Cos(a) * speed;
                b.Vy = -(float)Math.Sin(a) * speed;
            }
            b.X = Math.Max(0, Math.Min(Map, b.X + (b.Vx + b.Bx) * Dt));
            b.Y = Math.Max(0, Math.Min(Map, b.Y + (b.Vy + b.By) * Dt));
            b.Bx *= 0.8f;
            b.By *= 0.8f;
            if (b.Bx * b.Bx + b.By * b.By < 100)
            {
                b.Bx = b.By = 0;
            }
        }

        // A player ball eats a ball whose centre it covers and that is at most 1/1.3 its size;
        // its own balls only once their merge time has come.
        static void Eat(Room r)
        {
            List<Player> dead = new List<Player>();
            Dictionary<Player, Player> killers = new Dictionary<Player, Player>();
            foreach (Ball a in r.Balls.Values.Where(b => b.Type == 1).OrderByDescending(b => b.Score).ToList())
            {
                if (!r.Balls.ContainsKey(a.Id))
                {
                    continue;
                }
                foreach (Ball b in r.Balls.Values.ToList())
                {
                    if (b == a || DateTime.Now < b.SafeUntil)
                    {
                        continue;
                    }
                    bool own = b.Own == a.Own;
                    if (own ? DateTime.Now < a.MergeAt || DateTime.Now < b.MergeAt || b.Score > a.Score : a.Score < b.Score * 1.3f)
                    {
                        continue;
                    }
                    if (b.Own != null && !own && b.Own.Tname != 0 && b.Own.Tname == a.Own.Tname)
                    {
                        continue;
                    }
                    float dx = a.X - b.X, dy = a.Y - b.Y;
                    float reach = b.Type == 1 ? a.Radius - b.Radius * 0.4f : a.Radius;
                    if (dx * dx + dy * dy > reach * reach)
                    {
                        continue;
                    }
                    a.Score += b.Score;
                    r.Balls.Remove(b.Id);
                    r.Scene.eats.Add(new BallEat { source = a.Id, target = b.Id });
                    if (b.Own != null)
                    {
                        b.Own.Balls.Remove(b);
                        if (!own && b.Own.Balls.Count == 0)
                        {
                            dead.Add(b.Own);
                            killers[b.Own] = a.Own;
                        }
                    }
                }
                a.Own.MaxScore = Math.Max(a.Own.MaxScore, a.Own.Score);
            }
            foreach (Player p in dead)
            {
                Death(r, p, killers[p]);
            }
        }

        static void Death(Room r, Player p, Player killer)
        {
            killer.Kills++;
            if (r.Model == 5 && p.Lives > 0)
            {
                p.Lives--;
            }
            p.LiveSeconds += (uint)(DateTime.Now - p.Born).TotalSeconds;
            p.Respawn = DateTime.Now.AddSeconds(3);
            r.Broadcast((int)MsgType.SystemMsg, new RetSystemMsg { Type = SystemMsgType.SMKilled, Params = { p.Name, killer.Name } });
            if (p.Acc == null)
            {
                return;
            }
            if (killer.Acc != null)
            {
                uint n;
                p.Acc.EatenBy.TryGetValue(killer.Id, out n);
                p.Acc.EatenBy[killer.Id] = n + 1;
            }
            Record(p, p.BestRank);
            if (r.Model == 5)
            {
                p.Send((int)MsgType.QuickDeath, new RetQuickDeath { KillName = killer.Name, LifeNum = p.Lives, RelifeCd = 3 });
                if (p.Lives == 0)
                {
                    EndFlash(r, p);
                }
                return;
            }
            MsgDeath d = new MsgDeath();
            d.maxScore = (uint)(p.MaxScore / 100);
            d.top = p.BestRank < 10000 ? p.BestRank : 0;
            d.killNum = p.Kills;
            d.killName = killer.Name;
            d.liveTime = (uint)(DateTime.Now - p.Born).TotalSeconds;
            p.Send((int)MsgType.Death, d);
        }

        // One life's result into the account: stats, beans earned and the match record.
        static uint Record(Player p, uint rank)
        {
            Account a = p.Acc;
            uint money = p.Kills + (rank <= 10 ? 11 - rank : 0);
            uint weight = (uint)(p.MaxScore / 100);
            a.Money += money;
            a.PlayNum++;
            a.EatNum += p.Kills;
            a.KillNum = Math.Max(a.KillNum, p.Kills);
            a.MaxWeight = Math.Max(a.MaxWeight, weight);
            if (rank == 1)
            {
                a.FirstNum++;
            }
            RetMatchList.MatchData m = new RetMatchList.MatchData();
            m.NickName = p.Name;
            m.Icon = a.Icon;
            m.PassIcon = a.PassIcon;
            m.Rank = rank < 10000 ? rank : 0;
            m.Money = money;
            m.EatNum = p.Kills;
            m.Weight = weight;
            m.LiveTime = (uint)(DateTime.Now - p.Born).TotalSeconds;
            m.Time = Server.Now;
            a.Matches.Add(m);
            a.News = p.Kills > 0 ? string.Format("{0},2,{1}", Server.Now, p.Kills) : Server.Now + ",1";
            return money;
        }

        static void Bot(Room r, Player p)
        {
            if (p.Balls.Count == 0)
            {
                if (DateTime.Now >= p.Respawn && (r.Model != 5 || p.Lives > 0))
                {
                    Spawn(r, p);
                }
                return;
            }
            if (DateTime.Now < p.Think)
            {
                return;
            }
            p.Think = DateTime.Now.AddSeconds(1);
            p.Power = 100;
            Ball me = p.Balls.OrderByDescending(b => b.Score).First();
            Ball prey = r.Balls.Values.Where(b => b.Own != p && b.Score * 1.3f <= me.Score && DateTime.Now >= b.SafeUntil)
                .OrderBy(b => (b.X - me.X) * (b.X - me.X) + (b.Y - me.Y) * (b.Y - me.Y)).FirstOrDefault();
            if (prey != null)
            {
                p.Way = ((int)(Math.Atan2(me.Y - prey.Y, prey.X - me.X) * 180 / Math.PI) + 360) % 360;
            }
            else
            {
                p.Way = Server.Rand.Next(360);
            }
        }

        // Once a second: the top list (team list in team rooms, lives list in flash rooms) and
        // the team-mates' positions.
        static void Lists(Room r)
        {
            List<Player> alive = r.Players.Where(p => p.Balls.Count > 0).OrderByDescending(p => p.Score).ToList();
            for (int i = 0; i < alive.Count; i++)
            {
                alive[i].BestRank = Math.Min(alive[i].BestRank, (uint)(i + 1));
            }
            if (alive.Count > 0 && alive[0].Id != r.First)
            {
                r.First = alive[0].Id;
                r.Broadcast((int)MsgType.SystemMsg, new RetSystemMsg { Type = SystemMsgType.SMFirst, Params = { alive[0].Name } });
            }
            if (r.Model == 5)
            {
                foreach (Player to in r.Real.ToList())
                {
                    RetQuickRankList q = new RetQuickRankList();
                    q.EndTime = r.Left;
                    q.LifeNum = to.Lives;
                    foreach (Player p in r.Players.OrderByDescending(x => x.Lives).ThenByDescending(x => x.Score))
                    {
                        var u = Server.Add(q.Users);
                        u.Id = p.Id;
                        u.Name = p.Name;
                        u.Num = p.Lives;
                    }
                    to.Send((int)MsgType.QuickRankList, q);
                }
                return;
            }
            if (r.Team == null)
            {
                MsgTop top = new MsgTop();
                top.players.AddRange(alive.Take(10).Select(ToMsg));
                top.WatchNum = Watchers(r);
                top.EndTime = r.Left;
                r.Broadcast((int)MsgType.Top, top);
                return;
            }
            RetTeamRankList teams = new RetTeamRankList();
            teams.EndTime = r.Left;
            teams.WatchNum = Watchers(r);
            foreach (var g in r.Players.GroupBy(p => p.Tname).OrderByDescending(g => g.Sum(p => p.Score)))
            {
                var t = Server.Add(teams.Teams);
                t.Tname = g.Key;
                t.Num = (uint)(g.Sum(p => p.Score) / 100);
            }
            r.Broadcast((int)MsgType.TeamRankList, teams);
            TeamPos(r);
        }

        // Each real player gets the positions of its living team-mates.
        static void TeamPos(Room r)
        {
            foreach (Player to in r.Real.ToList())
            {
                RetTeamMemPos pos = new RetTeamMemPos();
                foreach (Player p in r.Players.Where(x => x.Balls.Count > 0 && x.Tname == to.Tname && x != to))
                {
                    Ball b = p.Balls.OrderByDescending(x => x.Score).First();
                    var m = Server.Add(pos.Mems);
                    m.Id = p.Id;
                    m.X = (int)b.X;
                    m.Y = (int)b.Y;
                }
                to.Send((int)MsgType.TeamMemPos, pos);
            }
        }

        static void EndFlash(Room r, Player p)
        {
            if (p.Balls.Count > 0)
            {
                Record(p, p.BestRank);
                p.LiveSeconds += (uint)(DateTime.Now - p.Born).TotalSeconds;
            }
            int rank = r.Players.OrderByDescending(x => x.Lives).ThenByDescending(x => x.Score).ToList().IndexOf(p) + 1;
            RetEndQRoom e = new RetEndQRoom();
            e.LifeTime = p.LiveSeconds;
            e.LifeNum = p.Lives;
            if (rank <= 3)
            {
                Reward(p.Acc, e.Reward);
            }
            p.Lives = 0;
            r.Lives[p.Id] = 0;
            p.Send((int)MsgType.EndQRoom, e);
        }

        // A box for the best, when ShopConfig has it.
        static void Reward(Account a, List<RetEndQRoom.SReward> list = null)
        {
            if (!Config.ConfigObj.ShopConfig.EquipmentDictionary.ContainsKey((int)Server.Box))
            {
                return;
            }
            Shop.Give(a, Server.Box, 1);
            if (list != null)
            {
                RetEndQRoom.SReward reward = Server.Add(list);
                reward.Id = Server.Box;
                reward.Num = 1;
            }
        }

        static void End(Room r)
        {
            r.Over = true;
            if (r.Model == 5)
            {
                foreach (Player p in r.Real.Where(x => x.Lives > 0).ToList())
                {
                    EndFlash(r, p);
                }
                return;
            }
            List<Player> ranked = r.Players.OrderByDescending(p => p.Score).ToList();
            List<EndPlayer> top = ranked.Take(10).Select(p => ToEnd(p, ranked)).ToList();
            foreach (Player p in r.Real.ToList())
            {
                uint rank = (uint)ranked.IndexOf(p) + 1;
                Account a = p.Acc;
                MsgEndRoom e = new MsgEndRoom();
                e.OldLevel = a.Level;
                e.OldScores = a.Stars;
                Server.AddStars(a, rank == 1 ? 2 : rank <= 3 ? 1 : rank > Math.Max(3, ranked.Count / 2) ? -1 : 0);
                e.Level = a.Level;
                e.Scores = a.Stars;
                uint money = p.Balls.Count > 0 ? Record(p, rank) : 0;
                if (rank == 1)
                {
                    Reward(a);
                }
                e.UserSelf = ToEnd(p, ranked);
                e.UserSelf.Money = money;
                e.players.AddRange(top);
                p.Send((int)MsgType.EndRoom, e);
            }
        }

        static EndPlayer ToEnd(Player p, List<Player> ranked)
        {
            EndPlayer e = new EndPlayer();
            e.Id = p.Id;
            e.UName = p.Acc != null ? p.Acc.Name : p.Name;
            e.Name = p.Name;
            e.Score = (ulong)(p.Score / 100);
            e.KillNum = p.Kills;
            e.TName = p.Tname;
            e.Rank = (uint)ranked.IndexOf(p) + 1;
            if (p.Acc != null)
            {
                e.Sex = p.Acc.Sex;
                e.Icon = p.Acc.Icon;
                e.PassIcon = p.Acc.PassIcon;
            }
            return e;
        }
    }
}
