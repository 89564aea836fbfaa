// Stand-in for the game's HTTP login/message server: /login,
// /msg (one frame, msgNo = cmd or 25 for RetErrorMsg), /authcode, /passwd, /echo, /report,
// /upload, /download/<name>, /version.txt and /notice/<file>.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Config.ConfigObj;
using UnityNetwork;
using usercmd;

namespace GameServer
{
    public static class Http
    {
        const string Secret = "YOUR_HTTP_LOGIN_SECRET_KEY";
        const int FreeLoves = 3, MaxPhotos = 10, MaxFollows = 100, PostGap = 5, InviteReward = 2;
        static HttpListener listener;
        static Dictionary<string, ulong> sessions = new Dictionary<string, ulong>();
        static Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        static Dictionary<string, string> codes = new Dictionary<string, string>();

        public static void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + Server.Host + ":" + Server.HttpPort + "/");
            listener.Prefixes.Add("http://localhost:" + Server.HttpPort + "/");
            listener.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    try
                    {
                        Serve(ctx);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        ctx.Response.Abort();
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        static void Serve(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            MemoryStream ms = new MemoryStream();
            req.InputStream.CopyTo(ms);
            byte[] body = ms.ToArray();
            NameValueCollection q = new NameValueCollection(req.QueryString);
            if (req.ContentType != null && req.ContentType.StartsWith("application/x-www-form-urlencoded"))
            {
                q.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
            }
            object reply;
            lock (Server.Lock)
            {
                reply = Route(req.Url.AbsolutePath, q, body, req, ctx.Response);
            }
            byte[] bytes = reply as byte[] ?? Encoding.UTF8.GetBytes(reply as string ?? "");
            ctx.Response.StatusCode = reply == null ? 404 : 200;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static object Route(string path, NameValueCollection q, byte[] body, HttpListenerRequest req, HttpListenerResponse resp)
        {
            switch (path)
            {
                case "/echo":
                    return "1";
                case "/login":
                    return Login(q);
                case "/msg":
                    return Msg(q, req, resp);
                case "/authcode":
                    return AuthCode(q);
                case "/passwd":
                    return Passwd(q);
                case "/report":
                    Console.WriteLine("report: " + q["params"]);
                    return "1";
                case "/upload":
                    return Upload(q, body, req.ContentType);
                case "/app":
                    return App(q);
                case "/version.txt":
                    return Server.Version;
                case "/notice/Version.txt":
                    return Server.NoticeVersion.ToString();
            }
            if (path.StartsWith("/notice/") && path.EndsWith(".xml"))
            {
                return new XElement("Config", Server.Notices.Select(t => new XElement("Notice", new XAttribute("Text", t ?? "")))).ToString();
            }
            byte[] file;
            if (path.StartsWith("/download/") && files.TryGetValue(path.Substring(10), out file))
            {
                return file;
            }
            return null;
        }

        // The shared link (ShareTool.CheckShareUrl): a new player opening it counts one invite for
        // the sharer, whose bbtang and today's and total rewards grow alike.
        static string App(NameValueCollection q)
        {
            Account a = Server.Find(L(q, "id"));
            if (a != null)
            {
                if (a.ShareDay != Server.Today)
                {
                    a.ShareDay = Server.Today;
                    a.DEMoney = 0;
                }
                a.EMoney += InviteReward;
                a.DEMoney += InviteReward;
                a.HEMoney += InviteReward;
            }
            return "<html><body>Ball battle: install the game and play.</body></html>";
        }

        static string Json(params object[] kv)
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                sb.Append(i > 0 ? "," : "").Append('"').Append(kv[i]).Append("\":");
                sb.Append(kv[i + 1] is string ? "\"" + kv[i + 1] + "\"" : kv[i + 1].ToString());
            }
            return sb.Append("}").ToString();
        }

        static string S(NameValueCollection q, string key)
        {
            return q[key] ?? "";
        }

        static uint N(NameValueCollection q, string key)
        {
            uint v;
            uint.TryParse(q[key], out v);
            return v;
        }

        static ulong L(NameValueCollection q, string key)
        {
            ulong v;
            ulong.TryParse(q[key], out v);
            return v;
        }

        static bool SignOk(string text, string sign)
        {
            return SecretInfo.ToMd5(text + Secret) == sign;
        }

        // A guest has no password: the device that made it may send the one it saved last.
        static bool PassOk(Account a, string pass)
        {
            return string.IsNullOrEmpty(a.Pass) || string.Equals(a.Pass, pass, StringComparison.OrdinalIgnoreCase);
        }

        // The room ticket: the values arrive unescaped, the sign is over the escaped device.
        static string Login(NameValueCollection q)
        {
            Account a = Server.Find(S(q, "a"));
            if (a == null)
            {
                return Json("Err", 11);
            }
            if (!PassOk(a, S(q, "p")))
            {
                return Json("Err", 5);
            }
            if (!SignOk(S(q, "a") + S(q, "ver") + S(q, "dev") + Uri.EscapeDataString(S(q, "device")), S(q, "sign")))
            {
                return Json("Err", 17);
            }
            uint err, rejoin;
            string key = Rooms.Ticket(a, S(q, "u"), (int)N(q, "model"), L(q, "oid"), (int)N(q, "ticket"), out err, out rejoin);
            if (err == 26)
            {
                return Json("Err", 26, "RoomId", rejoin);
            }
            return err != 0 ? Json("Err", err) : Json("Err", 0, "Address", Server.Host + ":" + Server.RoomPort, "Key", key);
        }

        static string AuthCode(NameValueCollection q)
        {
            Account a = Server.Find(S(q, "a"));
            uint err = a == null ? 11u : a.Phone.Length == 0 ? 37u : a.Phone != S(q, "tel") ? 38u : 0u;
            if (err == 0)
            {
                SendCode(a.Phone);
            }
            return Json("Err", err);
        }

        static string Passwd(NameValueCollection q)
        {
            Account a = Server.Find(S(q, "a"));
            uint err = a == null ? 11u : a.Phone != S(q, "tel") ? 38u : !CodeOk(q) ? 35u : 0u;
            if (err == 0)
            {
                a.Pass = S(q, "p");
            }
            return Json("Err", err);
        }

        static void SendCode(string tel)
        {
            string code = Server.Rand.Next(100000, 1000000).ToString();
            codes[tel] = code;
            Console.WriteLine("SMS to {0}: code {1}", tel, code);
        }

        static bool CodeOk(NameValueCollection q)
        {
            string code;
            if (codes.TryGetValue(S(q, "tel"), out code) && code == S(q, "code"))
            {
                codes.Remove(S(q, "tel"));
                return true;
            }
            return false;
        }

        static string Upload(NameValueCollection q, byte[] body, string type)
        {
            ulong id;
            Account a = sessions.TryGetValue(S(q, "sid"), out id) ? Server.Find(id) : null;
            Dictionary<string, byte[]> parts = Multipart(body, type);
            byte[] file;
            if (a == null)
            {
                return Json("ErrCode", 7);
            }
            if (!parts.TryGetValue("uploadfile", out file))
            {
                return Json("ErrCode", 58);
            }
            string name;
            if (S(q, "type") == "audience")
            {
                byte[] time;
                name = "audio/" + a.Id + "_" + ++a.Uploads + ".amr";
                a.AudioUrl = name;
                a.AudioTime = parts.TryGetValue("time", out time) ? uint.Parse(Encoding.UTF8.GetString(time)) : 0;
                a.AudioNum = 0;
                a.Heard.Clear();
            }
            else
            {
                if (a.Photos.Count >= MaxPhotos)
                {
                    return Json("ErrCode", 62);
                }
                Photo p = new Photo();
                p.Id = Server.Serial();
                p.Name = name = "photo/" + p.Id + ".jpg";
                a.Photos.Add(p);
            }
            files[name] = file;
            return Json("ErrCode", 0);
        }

        static Dictionary<string, byte[]> Multipart(byte[] body, string type)
        {
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            Match b = Regex.Match(type ?? "", "boundary=\"?([^\";]+)");
            if (!b.Success)
            {
                return parts;
            }
            byte[] sep = Encoding.ASCII.GetBytes("--" + b.Groups[1].Value);
            byte[] gap = Encoding.ASCII.GetBytes("\r\n\r\n");
            int pos = Find(body, sep, 0);
            while (pos >= 0)
            {
                int next = Find(body, sep, pos + sep.Length);
                int head = Find(body, gap, pos);
                if (next < 0 || head < 0 || head > next)
                {
                    break;
                }
                Match name = Regex.Match(Encoding.UTF8.GetString(body, pos, head - pos), "\\bname=\"?([^\";\\r\\n]+)");
                byte[] data = new byte[Math.Max(0, next - 2 - head - 4)];
                Array.Copy(body, head + 4, data, 0, data.Length);
                if (name.Success)
                {
                    parts[name.Groups[1].Value] = data;
                }
                pos = next;
            }
            return parts;
        }

        static int Find(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j])
                {
                    j++;
                }
                if (j == what.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        static byte[] Msg(NameValueCollection q, HttpListenerRequest req, HttpListenerResponse resp)
        {
            CMD cmd = (CMD)N(q, "cmd");
            object reply;
            Cookie c = req.Cookies["sid"];
            ulong id;
            if (cmd == CMD.CMD_LOGIN)
            {
                reply = LoginMsg(q, resp);
            }
            else if (c == null || !sessions.TryGetValue(c.Value, out id))
            {
                reply = Err(7);
            }
            else
            {
                reply = Handle(cmd, Server.Find(id), q);
            }
            RetErrorMsg e = reply as RetErrorMsg;
            return MessageParse.Write(new NetPacketSend(e != null && e.RetCode != 0 ? (int)MsgType.ErrorMsg : (int)cmd, reply));
        }

        static RetErrorMsg Err(uint code)
        {
            return new RetErrorMsg { RetCode = code };
        }

        static object LoginMsg(NameValueCollection q, HttpListenerResponse resp)
        {
            string name = S(q, "a");
            if (!SignOk("1" + name + S(q, "ver") + S(q, "dev") + S(q, "device"), S(q, "sign")))
            {
                return Err(17);
            }
            Account a;
            if (name.Length == 0 || S(q, "r") == "1")
            {
                a = Server.NewAccount(null);
            }
            else
            {
                a = Server.Find(name);
                if (a == null)
                {
                    return Err(11);
                }
                if (!PassOk(a, S(q, "p")))
                {
                    return Err(5);
                }
            }
            a.Emulator |= S(q, "m") == "1";
            string sid = Server.NewKey();
            sessions[sid] = a.Id;
            resp.AppendHeader("Set-Cookie", "sid=" + sid + "; Path=/");
            RetLoginMsg r = new RetLoginMsg { Id = a.Id, Account = a.Name, Reward = a.Reward };
            a.Reward = null;
            return r;
        }

        static object Handle(CMD cmd, Account me, NameValueCollection q)
        {
            Account u = Server.Find(L(q, "u")) ?? (q["u"] == null ? me : null);
            Account t = Server.Find(L(q, "t"));
            uint item = N(q, "id");
            switch (cmd)
            {
                case CMD.CMD_SET_ACCOUNT:
                    me.Age = N(q, "n");
                    if (S(q, "p").Length > 0)
                    {
                        me.Pass = S(q, "p");
                    }
                    goto case CMD.CMD_USER;
                case CMD.CMD_USER:
                    me.Sex = N(q, "s");
                    me.ShowPos = S(q, "pos") == "1";
                    return Err(0);
                case CMD.CMD_SET_PASSWD:
                    me.Pass = S(q, "p");
                    return Err(0);
                case CMD.CMD_AUTH_CODE:
                    if (S(q, "tel").Length != 11)
                    {
                        return Err(38);
                    }
                    if (Server.Accounts.Values.Any(a => a != me && a.Phone == S(q, "tel")))
                    {
                        return Err(41);
                    }
                    SendCode(S(q, "tel"));
                    return Err(0);
                case CMD.CMD_BIND_PHONE:
                    Account named = Server.Find(S(q, "a"));
                    if (named != null && named != me)
                    {
                        return Err(10);
                    }
                    if (!CodeOk(q))
                    {
                        return Err(35);
                    }
                    me.Name = S(q, "a").Length > 0 ? S(q, "a") : me.Name;
                    me.Pass = S(q, "p");
                    me.Phone = S(q, "tel");
                    return Err(0);
                case CMD.CMD_FIND_EMONEY:
                    Account old = Server.Find(S(q, "a"));
                    if (old == null)
                    {
                        return Err(11);
                    }
                    if (old == me)
                    {
                        return Err(42);
                    }
                    if (old.Phone.Length == 0 || old.Phone != S(q, "tel"))
                    {
                        return Err(38);
                    }
                    if (old.EMoney == 0)
                    {
                        return Err(39);
                    }
                    me.EMoney += old.EMoney;
                    old.EMoney = 0;
                    return Err(0);
                case CMD.CMD_SET_EMULATE:
                    me.Emulator = true;
                    return Err(0);
            }
            bool byT = cmd == CMD.CMD_ADD_AUDIENCE || cmd == CMD.CMD_PHOTO_LIST || cmd == CMD.CMD_ADD_LOVE || cmd == CMD.CMD_LOVE_LIST;
            if (u == null || (byT && t == null))
            {
                return Err(11);
            }
            return Profile(cmd, me, u, t, q) ?? Social(cmd, me, u, t, q) ?? Shop.Handle(cmd, me, u, item, q) ?? Err(9);
        }

        static object Profile(CMD cmd, Account me, Account u, Account t, NameValueCollection q)
        {
            switch (cmd)
            {
                case CMD.CMD_GETUSERINFO:
                    return Detail(me, u);
                case CMD.CMD_SETHEAD:
                    if (S(q, "p").Length > 0)
                    {
                        Photo p = me.Photos.FirstOrDefault(x => x.Id.ToString() == S(q, "p"));
                        if (p == null)
                        {
                            return Err(6);
                        }
                        // Others see the photo (PassIcon) only once it has passed review.
                        me.NewIcon = p.Name;
                        if (p.State == 1)
                        {
                            me.PassIcon = p.Name;
                        }
                    }
                    else
                    {
                        me.Icon = N(q, "i");
                        me.NewIcon = me.PassIcon = "";
                    }
                    return Err(0);
                case CMD.CMD_SETUSERSIGIN:
                    me.Sign = S(q, "s");
                    return Err(0);
                case CMD.CMD_MATCHLIST:
                    RetMatchList matches = new RetMatchList();
                    matches.Datas.AddRange(u.Matches.OrderByDescending(m => m.Time).Take(20));
                    return matches;
                case CMD.CMD_ADD_AUDIENCE:
                    if (!t.Heard.Add(me.Id))
                    {
                        return Err(61);
                    }
                    t.AudioNum++;
                    return Err(0);
                case CMD.CMD_HONOR_LIST:
                    RetHonorList honors = new RetHonorList();
                    honors.Honors.AddRange(u.Honors);
                    return honors;
                case CMD.CMD_PHOTO_LIST:
                    RetPhotoList photos = new RetPhotoList();
                    foreach (Photo p in t.Photos)
                    {
                        RetPhotoList.PhotoInfo i = Server.Add(photos.Data);
                        i.Id = p.Id.ToString();
                        i.Thumb198 = i.UploadUrl = p.Name;
                        i.State = p.State;
                        i.IsShow = p.Shown.Contains(me.Id);
                        i.IsPraise = p.Praise.Contains(me.Id);
                        i.LaudNum = (uint)p.Praise.Count;
                        i.ShowNum = (uint)p.Shown.Count;
                    }
                    return photos;
            }
            Photo photo = Server.Accounts.Values.SelectMany(a => a.Photos).FirstOrDefault(p => p.Id.ToString() == S(q, "t"));
            switch (cmd)
            {
                case CMD.CMD_DEL_PHOTO:
                    if (photo == null || !me.Photos.Remove(photo))
                    {
                        return Err(6);
                    }
                    if (me.NewIcon == photo.Name)
                    {
                        me.NewIcon = me.PassIcon = "";
                    }
                    return Err(0);
                case CMD.CMD_SET_SHOW:
                case CMD.CMD_PHOTO_PRAISE:
                case CMD.CMD_PHOTO_PRAISE_CANCEL:
                    if (photo == null)
                    {
                        return Err(6);
                    }
                    if (cmd == CMD.CMD_SET_SHOW)
                    {
                        photo.Shown.Add(me.Id);
                    }
                    else if (cmd == CMD.CMD_PHOTO_PRAISE ? !photo.Praise.Add(me.Id) : !photo.Praise.Remove(me.Id))
                    {
                        return Err(cmd == CMD.CMD_PHOTO_PRAISE ? 59u : 60u);
                    }
                    return Err(0);
            }
            return null;
        }

        static RetDetailInfo Detail(Account me, Account u)
        {
            RetDetailInfo d = new RetDetailInfo();
            d.Id = u.Id;
            d.Account = u.Name;
            d.Sex = u.Sex;
            d.Age = u.Age;
            d.Icon = u.Icon;
            d.PassIcon = u.PassIcon;
            d.NewIcon = u.NewIcon;
            d.IconBox = u.IconBox;
            d.IBoxList.AddRange(u.IconBoxes);
            d.ShowPos = u.ShowPos;
            d.IsBind = u.Phone.Length > 0;
            d.CanModify = u.Phone.Length == 0;
            d.IsFollow = me.Follows.ContainsKey(u.Id);
            d.Sign = u.Sign;
            d.Level = u.Level;
            d.Scores = u.Stars;
            d.MaxLevel = u.MaxLevel;
            d.MaxScores = u.MaxStars;
            d.MaxWeight = u.MaxWeight;
            d.Money = u.Money;
            d.PlayNum = u.PlayNum;
            d.FirstNum = u.FirstNum;
            d.EatNum = u.EatNum;
            d.KillNum = u.KillNum;
            d.FansNum = (uint)u.Fans.Count();
            d.FollowNum = (uint)u.Follows.Count;
            d.StarNum = (uint)u.StarTimes.Count;
            d.LoveNum = (uint)u.LoveTimes.Count;
            d.LoveUseNum = FreeLoves - Loves(me);
            d.AudienceNum = u.AudioNum;
            d.AudienceUrl = u.AudioUrl;
            d.AudienceTime = u.AudioTime;
            d.OLState = u.State;
            return d;
        }

        static uint Loves(Account me)
        {
            if (me.LoveDay != Server.Today)
            {
                me.LoveDay = Server.Today;
                me.FreeLoves = 0;
            }
            return me.FreeLoves;
        }

        static int Fresh(ref int seen, int now)
        {
            int add = Math.Max(0, now - seen);
            seen = now;
            return add;
        }

        // The top 50 by what they gained since the period began, then by all they have; set gets (row, gained, all).
        static void Rank<T>(List<Account> all, List<T> rows, Func<Account, uint> inc, Func<Account, uint> total, Action<T, uint, uint> set) where T : new()
        {
            foreach (Account a in all.OrderByDescending(inc).ThenByDescending(total).Take(50))
            {
                set(Server.Add(rows, a), inc(a), total(a));
            }
        }

        static uint Since(NameValueCollection q)
        {
            uint t = N(q, "t");
            return Server.Now - (t == 1 ? 1u : t == 2 ? 7u : 30u) * 86400;
        }

        static object Social(CMD cmd, Account me, Account u, Account t, NameValueCollection q)
        {
            List<Account> all = Server.Accounts.Values.ToList();
            uint since = Since(q);
            switch (cmd)
            {
                case CMD.CMD_RELATION_STAT:
                    RetRelationStat st = new RetRelationStat();
                    st.FollowNum = (uint)u.Follows.Count;
                    st.FansNum = (uint)u.Fans.Count();
                    st.BlackNum = (uint)u.EatenBy.Count;
                    st.StarNum = (uint)u.StarTimes.Count;
                    if (u == me)
                    {
                        st.FollowAddNum = (uint)Fresh(ref me.SeenFollow, (int)st.FollowNum);
                        st.FansAddNum = (uint)Fresh(ref me.SeenFans, (int)st.FansNum);
                        st.BlackAddNum = (uint)Fresh(ref me.SeenBlack, (int)st.BlackNum);
                        st.StarAddNum = (uint)Fresh(ref me.SeenStar, (int)st.StarNum);
                        st.MsgAddNum = (uint)Fresh(ref me.SeenMsg, Server.Messages.Count(m => m.Board == me.Id));
                    }
                    return st;
                case CMD.CMD_FOLLOWLIST:
                    RetFollowList follows = new RetFollowList();
                    foreach (Account f in u.Follows.OrderByDescending(x => x.Value).Select(x => Server.Find(x.Key)))
                    {
                        // The news holds the match's time; the game reads the seconds since then.
                        string[] news = f.News.Split(new[] { ',' }, 2);
                        Server.Add(follows.players, f).Msg = news.Length < 2 ? f.News : (Server.Now - uint.Parse(news[0])) + "," + news[1];
                    }
                    return follows;
                case CMD.CMD_FANSLIST:
                    string[] range = S(q, "p").Split(',');
                    int from = range.Length > 1 ? int.Parse(range[0]) : 0, to = range.Length > 1 ? int.Parse(range[1]) : 6;
                    RetFansList fans = new RetFansList();
                    foreach (Account f in u.Fans.OrderByDescending(f => f.Follows[u.Id]).Skip(from).Take(to - from + 1))
                    {
                        Server.Add(fans.players, f);
                    }
                    return fans;
                case CMD.CMD_BLACKLIST:
                    RetBlackList black = new RetBlackList();
                    foreach (var e in u.EatenBy.OrderByDescending(x => x.Value))
                    {
                        Server.Add(black.players, Server.Find(e.Key)).BeEatNum = e.Value;
                    }
                    return black;
                case CMD.CMD_FOLLOW:
                    Account followed = q["a"] != null ? Server.Find(S(q, "a")) : Server.Find(L(q, "u"));
                    if (followed == null)
                    {
                        return Err(11);
                    }
                    if (followed == me)
                    {
                        return Err(16);
                    }
                    if (!me.Follows.ContainsKey(followed.Id))
                    {
                        if (me.Follows.Count >= MaxFollows)
                        {
                            return Err(15);
                        }
                        me.Follows[followed.Id] = Server.Now;
                    }
                    return Err(0);
                case CMD.CMD_UNFOLLOW:
                    me.Follows.Remove(u.Id);
                    return Err(0);
                case CMD.CMD_ADDSTAR:
                    if (u == me)
                    {
                        return Err(64);
                    }
                    u.StarTimes.Add(Server.Now);
                    return Err(0);
                case CMD.CMD_CHECK_FOLLOWS:
                    RetCheckFollows check = new RetCheckFollows();
                    foreach (string s in S(q, "f").Split(','))
                    {
                        var c = Server.Add(check.Follows);
                        c.Id = ulong.Parse(s);
                        c.IsFollow = me.Follows.ContainsKey(c.Id);
                    }
                    return check;
                case CMD.CMD_FRIENDSLIST:
                    RetFriendIdList friends = new RetFriendIdList();
                    friends.Players.AddRange(me.Follows.Keys);
                    return friends;
                case CMD.CMD_FRIENDLIST:
                    return new RetFriendList();
                case CMD.CMD_RECENTCONTACTS:
                    return new RetRecentContacts();
                case CMD.CMD_ADD_CONTACT:
                case CMD.CMD_DELETE_CONTACT:
                case CMD.CMD_VIEW_MAIL:
                    return Err(0);
                case CMD.CMD_MAIL_LIST:
                    return new ReqMailList();
                case CMD.CMD_ADD_LOVE:
                    if (t == me)
                    {
                        return Err(65);
                    }
                    uint code = 0;
                    if (Loves(me) < FreeLoves)
                    {
                        me.FreeLoves++;
                    }
                    else if (me.Money < 1)
                    {
                        return Err(22);
                    }
                    else
                    {
                        me.Money--;
                        code = 67;
                    }
                    t.LoveTimes.Add(Server.Now);
                    uint n;
                    t.Lovers.TryGetValue(me.Id, out n);
                    t.Lovers[me.Id] = n + 1;
                    return Err(code);
                case CMD.CMD_LOVE_LIST:
                    RetLoveList loves = new RetLoveList();
                    int page = Math.Max(1, (int)N(q, "p")), rows = Math.Max(1, (int)N(q, "r"));
                    foreach (var l in t.Lovers.OrderByDescending(x => x.Value).Skip((page - 1) * rows).Take(rows))
                    {
                        Server.Add(loves.Data, Server.Find(l.Key)).LoveNum = l.Value;
                    }
                    loves.PageNum = (uint)page;
                    loves.RowCount = (uint)t.Lovers.Count;
                    return loves;
                case CMD.CMD_EAT_NUM_RANK_LIST:
                    RetEatNumRankList eat = new RetEatNumRankList();
                    Rank(all, eat.Players, a => (uint)a.Matches.Where(m => m.Time >= since).Sum(m => m.EatNum), a => a.EatNum, (x, inc, total) => { x.IncEatNum = inc; x.AllEatNum = total; });
                    return eat;
                case CMD.CMD_FANS_NUM_RANK_LIST:
                    RetFansNumRankList fansRank = new RetFansNumRankList();
                    Rank(all, fansRank.Players, a => (uint)a.Fans.Count(f => f.Follows[a.Id] >= since), a => (uint)a.Fans.Count(), (x, inc, total) => { x.IncFanNum = inc; x.AllFanNum = total; });
                    return fansRank;
                case CMD.CMD_STARS_NUM_RANK_LIST:
                    RetStarsNumRankList stars = new RetStarsNumRankList();
                    Rank(all, stars.Players, a => (uint)a.StarTimes.Count(s => s >= since), a => (uint)a.StarTimes.Count, (x, inc, total) => { x.IncStarNum = inc; x.AllStarNum = total; });
                    return stars;
                case CMD.CMD_LOVE_NUM_RANK_LIST:
                    RetLoveNumRankList lovers = new RetLoveNumRankList();
                    Rank(all, lovers.Players, a => (uint)a.LoveTimes.Count(s => s >= since), a => (uint)a.LoveTimes.Count, (x, inc, total) => { x.IncLoveNum = inc; x.AllLoveNum = total; });
                    return lovers;
                case CMD.CMD_GLEVEL_RANKLIST:
                    bool now = N(q, "t") != 3;
                    RetGLevelRankList levels = new RetGLevelRankList();
                    foreach (Account a in all.OrderByDescending(a => now ? a.Level : a.MaxLevel).ThenByDescending(a => now ? a.Stars : a.MaxStars).Take(50))
                    {
                        var x = Server.Add(levels.Players, a);
                        x.Level = now ? a.Level : a.MaxLevel;
                        x.Stars = now ? a.Stars : a.MaxStars;
                    }
                    return levels;
                case CMD.CMD_TEAM_ADDR:
                    string key = Server.NewKey();
                    Team.Keys[key] = me;
                    return new RetTeamAddr { Address = Server.Host + ":" + Server.TeamPort, Key = key };
                case CMD.CMD_CHECK_TEAM:
                    return new ReqCheckTeam { OpenTime = 0 };
                case CMD.CMD_GIFT_LIST:
                    RetGiftList gifts = new RetGiftList();
                    foreach (Gift g in Server.Gifts.Where(g => g.To == u.Id))
                    {
                        var x = Server.Add(gifts.Gifts);
                        x.Id = g.From.Id;
                        x.Account = g.From.Name;
                        x.Time = g.Time;
                        x.WidgetId = g.Widget;
                    }
                    return gifts;
            }
            return Board(cmd, me, u, q);
        }

        static object Board(CMD cmd, Account me, Account u, NameValueCollection q)
        {
            List<Message> board = Server.Messages.Where(m => m.Board == u.Id).OrderByDescending(m => m.Id).ToList();
            uint mid = N(q, "mid");
            Message msg = Server.Messages.FirstOrDefault(m => m.Id == mid);
            switch (cmd)
            {
                case CMD.CMD_RECENT_MESSAGE:
                    RetRecentMessages recent = new RetRecentMessages();
                    recent.Datas.AddRange(board.Where(m => mid == 0 || m.Id < mid).Take(10).Select(m => ToMsg(me, m)));
                    recent.MsgNum = (uint)board.Count;
                    return recent;
                case CMD.CMD_NEW_MESSAGE:
                    RetNewMessages fresh = new RetNewMessages();
                    fresh.Datas.AddRange(board.Where(m => m.Id > mid).Reverse().Select(m => ToMsg(me, m)));
                    fresh.MsgNum = (uint)board.Count;
                    return fresh;
                case CMD.CMD_TOP_MESSAGE:
                    RetGetTopMessages top = new RetGetTopMessages();
                    top.Datas.AddRange(board.Where(m => m.Stars.Count > 0).OrderByDescending(m => m.Stars.Count).Take(3).Select(m => ToMsg(me, m)));
                    top.MsgNum = (uint)board.Count;
                    return top;
                case CMD.CMD_ADD_MESSAGE:
                case CMD.CMD_REPLY_MESSAGE:
                    if (cmd == CMD.CMD_REPLY_MESSAGE && msg == null)
                    {
                        return Err(6);
                    }
                    if (me.LastPost + PostGap > Server.Now)
                    {
                        return new RetErrorMsg { RetCode = 63, Params = me.LastPost + PostGap - Server.Now };
                    }
                    me.LastPost = Server.Now;
                    Message n = new Message();
                    n.Id = Server.Serial();
                    n.Board = msg != null ? msg.Board : u.Id;
                    n.Author = me;
                    n.Text = S(q, "t");
                    n.Time = Server.Now;
                    n.Quote = msg;
                    Server.Messages.Add(n);
                    return Err(0);
                case CMD.CMD_DEL_MESSAGE:
                    return Delete(me, msg) ? Err(0) : Err(6);
                case CMD.CMD_DEL_MESSAGE_MUTUAL:
                    foreach (string s in S(q, "mids").Split(','))
                    {
                        uint id;
                        uint.TryParse(s, out id);
                        Delete(me, Server.Messages.FirstOrDefault(m => m.Id == id));
                    }
                    return new RetDelMessages();
                case CMD.CMD_ADD_MESSAGE_STAR:
                    return msg == null ? Err(6) : msg.Stars.Add(me.Id) ? Err(0) : Err(59);
                case CMD.CMD_DEL_MESSAGE_STAR:
                    return msg == null ? Err(6) : msg.Stars.Remove(me.Id) ? Err(0) : Err(60);
            }
            return null;
        }

        static bool Delete(Account me, Message m)
        {
            return m != null && (m.Author == me || m.Board == me.Id) && Server.Messages.Remove(m);
        }

        static RecentMessage ToMsg(Account me, Message m)
        {
            RecentMessage r = new RecentMessage();
            r.MId = m.Id.ToString();
            r.UId = m.Author.Id;
            r.Account = m.Author.Name;
            r.Sex = m.Author.Sex;
            r.Icon = m.Author.Icon;
            r.PassIcon = m.Author.PassIcon;
            r.Text = m.Text;
            r.Time = m.Time;
            r.Stars = (uint)m.Stars.Count;
            r.CanStar = !m.Stars.Contains(me.Id);
            if (m.Quote != null)
            {
                r.RMId = m.Quote.Id.ToString();
                r.RAcc = m.Quote.Author.Name;
                r.RText = m.Quote.Text;
            }
            return r;
        }
    }

    // Items, currencies, tickets, boxes, compose and recycle, with ids and prices from ShopConfig.
    public static class Shop
    {
        static ShopConfig Conf(uint id)
        {
            ShopConfig c;
            return ShopConfig.EquipmentDictionary.TryGetValue((int)id, out c) ? c : null;
        }

        static Item Own(Account a, uint id)
        {
            Item it;
            if (a.Items.TryGetValue(id, out it) && (it.Num == 0 || it.Expire <= DateTime.Now))
            {
                a.Items.Remove(id);
                it = null;
            }
            return it;
        }

        public static void Give(Account a, uint id, uint num)
        {
            Item it = Own(a, id);
            if (it == null)
            {
                it = a.Items[id] = new Item();
            }
            it.Num += num;
            ShopConfig c = Conf(id);
            if (c != null && c.UseTime > 0)
            {
                it.Expire = (it.Expire == DateTime.MaxValue ? DateTime.Now : it.Expire).AddSeconds(c.UseTime * num);
            }
        }

        static void Take(Account a, uint id, uint num)
        {
            Item it = Own(a, id);
            it.Num -= num;
            Own(a, id);
        }

        // 0 when paid; beans (type 1), bbtang (type 2); real money (type 3) stays unpaid.
        static uint Pay(Account a, ShopConfig c)
        {
            uint price = (uint)c.Money;
            if (price == 0)
            {
                return 0;
            }
            if (c.MoneyType == 1)
            {
                if (a.Money < price)
                {
                    return 22;
                }
                a.Money -= price;
                return 0;
            }
            if (c.MoneyType == 2)
            {
                if (a.EMoney < price)
                {
                    return 49;
                }
                a.EMoney -= price;
                return 0;
            }
            return c.MoneyType == 3 ? 34u : 6u;
        }

        static RetErrorMsg Err(uint code)
        {
            return new RetErrorMsg { RetCode = code };
        }

        static void Use(Account a, uint id, ShopConfig c)
        {
            foreach (var i in a.Items.Where(i => i.Value.State == 2 && Conf(i.Key) != null && Conf(i.Key).EquipType == c.EquipType))
            {
                i.Value.State = 1;
            }
            a.Items[id].State = 2;
        }

        public static object Handle(CMD cmd, Account me, Account u, uint id, NameValueCollection q)
        {
            ShopConfig c = Conf(id);
            Item it = Own(me, id);
            if (me.TicketDay != Server.Today)
            {
                me.TicketDay = Server.Today;
                me.TicketBuys.Clear();
            }
            switch (cmd)
            {
                case CMD.CMD_GET_ITEMS:
                    RetWidgetShop shop = new RetWidgetShop();
                    shop.Money = me.Money;
                    shop.EMoney = me.EMoney;
                    shop.DEMoney = me.DEMoney;
                    shop.HEMoney = me.HEMoney;
                    foreach (uint key in me.Items.Keys.ToList().Where(k => Own(me, k) != null))
                    {
                        Item i = me.Items[key];
                        RetWidgetShop.WidNode n = Server.Add(shop.Objects);
                        n.Id = key;
                        n.Num = i.Num;
                        n.State = i.State;
                        n.RNum = i.Day == Server.Today ? i.RNum : 0;
                        n.Cd = i.Expire == DateTime.MaxValue ? 0 : (uint)(i.Expire - DateTime.Now).TotalSeconds;
                    }
                    return shop;
                case CMD.CMD_BUY:
                case CMD.CMD_EXCHANGE_EFFECT:
                case CMD.CMD_EXCHANGE_SKIN:
                    if (c == null || c.EquipType < 2 || c.EquipType > 5 || c.MoneyType == 0)
                    {
                        return Err(6);
                    }
                    uint paid = Pay(me, c);
                    if (paid == 0)
                    {
                        Give(me, id, (uint)c.PurchaseNum);
                    }
                    return Err(paid);
                case CMD.CMD_USE_WIDGET:
                case CMD.CMD_USE_EFFECT:
                case CMD.CMD_USE_SKIN:
                case CMD.CMD_ACTIVE_WIDGET:
                    if (it == null || c == null)
                    {
                        return Err(34);
                    }
                    if (c.UseTimesByDay > 0)
                    {
                        if (it.Day != Server.Today)
                        {
                            it.Day = Server.Today;
                            it.RNum = 0;
                        }
                        if (it.RNum >= c.UseTimesByDay)
                        {
                            return Err(56);
                        }
                        it.RNum++;
                    }
                    Use(me, id, c);
                    return Err(0);
                case CMD.CMD_UNLOAD_WIDGET:
                    if (it == null)
                    {
                        return Err(34);
                    }
                    it.State = 1;
                    return Err(0);
                case CMD.CMD_PRESENT_WIDGET:
                    if (it == null || c == null || !c.CanPresent || u == me)
                    {
                        return Err(34);
                    }
                    Take(me, id, 1);
                    Give(u, id, 1);
                    Server.Gifts.Add(new Gift { From = me, To = u.Id, Widget = id, Time = Server.Now });
                    return Err(0);
                case CMD.CMD_RECYCLE_WIDGET:
                    // "id:count,id:count"; each unit pays the item's RMoney (beans, or BBT for RMoneyType 2).
                    List<uint[]> back = new List<uint[]>();
                    foreach (string s in (q["ids"] ?? "").Split(','))
                    {
                        string[] pair = s.Split(':');
                        uint rid, num;
                        uint.TryParse(pair[0], out rid);
                        if (pair.Length != 2 || !uint.TryParse(pair[1], out num) || Conf(rid) == null || (num > 0 && (Own(me, rid) == null || Own(me, rid).Num < num)))
                        {
                            return Err(45);
                        }
                        back.Add(new uint[] { rid, num });
                    }
                    foreach (uint[] b in back.Where(b => b[1] > 0))
                    {
                        ShopConfig rc = Conf(b[0]);
                        Take(me, b[0], b[1]);
                        if (rc.RMoneyType == 2)
                        {
                            me.EMoney += (uint)rc.RMoney * b[1];
                        }
                        else
                        {
                            me.Money += (uint)rc.RMoney * b[1];
                        }
                    }
                    return Err(0);
                case CMD.CMD_ICONBOX_SET:
                    if (id != 0 && !me.IconBoxes.Contains(id))
                    {
                        return Err(34);
                    }
                    me.IconBox = id;
                    return Err(0);
                case CMD.CMD_ICONBOX_OPEN:
                    List<int> prizes = ShopConfig.EquipmentDictionary.Values.SelectMany(x => x.Formula.Keys).Distinct().Where(k => Conf((uint)k) != null && Conf((uint)k).Formula.Count == 0).ToList();
                    if (it == null || prizes.Count == 0)
                    {
                        return Err(45);
                    }
                    Take(me, id, 1);
                    RetOpenBox box = new RetOpenBox();
                    var prize = Server.Add(box.Objs);
                    prize.Id = (uint)prizes[Server.Rand.Next(prizes.Count)];
                    prize.Num = (uint)Server.Rand.Next(1, 4);
                    Give(me, prize.Id, prize.Num);
                    return box;
                case CMD.CMD_ICONBOX_COMPOSE:
                    if (c == null || c.Formula.Count == 0)
                    {
                        return Err(6);
                    }
                    if (c.Formula.Any(f => Own(me, (uint)f.Key) == null || me.Items[(uint)f.Key].Num < f.Value))
                    {
                        return Err(51);
                    }
                    bool used = c.Formula.Any(f => me.Items[(uint)f.Key].State == 2);
                    foreach (var f in c.Formula)
                    {
                        Take(me, (uint)f.Key, (uint)f.Value);
                    }
                    if (c.EquipType == 6)
                    {
                        foreach (uint lower in me.Items.Keys.Where(k => k / 10 == id / 10 && k != id).ToList())
                        {
                            used |= me.Items[lower].State == 2;
                            me.Items.Remove(lower);
                        }
                    }
                    Give(me, id, 1);
                    if (used)
                    {
                        Use(me, id, c);
                    }
                    return Err(0);
                case CMD.CMD_QUICKTICKET:
                    RetQuickTicket quick = new RetQuickTicket();
                    quick.TicketNum = me.Tickets;
                    quick.Playing = Rooms.List.Any(r => !r.Over && r.Model == 5 && r.Lives.ContainsKey(me.Id) && r.Lives[me.Id] > 0);
                    return quick;
                case CMD.CMD_TICKET_LIST:
                    RetTicketList tickets = new RetTicketList();
                    tickets.TicketNum = me.Tickets;
                    tickets.EMoney = me.EMoney;
                    foreach (var b in me.TicketBuys)
                    {
                        RetTicketList.TicketNode n = Server.Add(tickets.Tickets);
                        n.Id = b.Key;
                        n.Num = b.Value;
                    }
                    return tickets;
                case CMD.CMD_BUY_TICKET:
                    if (c == null || c.EquipType != 10)
                    {
                        return Err(6);
                    }
                    uint times;
                    me.TicketBuys.TryGetValue(id, out times);
                    if (c.PurchaseTimes > 0 && times >= c.PurchaseTimes)
                    {
                        return Err(50);
                    }
                    uint err = Pay(me, c);
                    if (err == 0)
                    {
                        me.Tickets += (uint)c.PurchaseNum;
                        me.TicketBuys[id] = times + 1;
                    }
                    return Err(err);
            }
            return null;
        }
    }
}
