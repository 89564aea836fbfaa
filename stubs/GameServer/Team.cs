// Stand-in for the game's team server: login by the key of CMD_TEAM_ADDR,
// online friends, invites, answers, the member list, one room for the team, rename, dissolve and
// the server notice push.
using System;
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public class TeamGroup
    {
        public uint Id;
        public Account Leader;
        public List<Account> Members = new List<Account>();
        public HashSet<ulong> Invited = new HashSet<ulong>();
    }

    public static class Team
    {
        public const int MaxMembers = 5;
        public static Dictionary<string, Account> Keys = new Dictionary<string, Account>();
        static uint nextTeam;

        public static void Start()
        {
            Dictionary<int, Type> types = new Dictionary<int, Type>();
            types[(int)TeamCmd.Login] = typeof(ReqTeamLogin);
            types[(int)TeamCmd.FriendList] = typeof(ReqOnlineFriendList);
            types[(int)TeamCmd.TeamInvite] = typeof(ReqTeamInvite);
            types[(int)TeamCmd.DoInvite] = typeof(ReqDoInvite);
            types[(int)TeamCmd.InviteList] = typeof(ReqTeamInviteList);
            types[(int)TeamCmd.StartGame] = typeof(ReqStartGame);
            types[(int)TeamCmd.ChangeName] = typeof(ReqChangeName);
            types[(int)TeamCmd.DissTeam] = typeof(RetDissolveTeam);
            types[(int)TeamCmd.HeartBeat] = typeof(ReqHeartBeat);
            types[(int)TeamCmd.JoinTeam] = typeof(ReqJoinTeamGame);
            types[(int)TeamCmd.TxtPrivChat] = typeof(ReqTxtPrivChat);
            Conn.Listen(Server.TeamPort, types, Handle, c =>
            {
                if (c.Acc != null && c.Acc.TeamConn == c)
                {
                    c.Acc.TeamConn = null;
                    // A member who goes away while the team waits leaves it; one in a team room may come back.
                    if (c.Acc.Team != null && !Rooms.List.Any(r => !r.Over && r.Team == c.Acc.Team))
                    {
                        Leave(c.Acc);
                    }
                }
            });
        }

        public static void PushNotice(uint seconds)
        {
            foreach (Account a in Server.Accounts.Values.Where(x => x.TeamConn != null))
            {
                a.TeamConn.Send((int)TeamCmd.SendNotice, new RetSendNotice { LastTm = seconds });
            }
        }

        static void Handle(Conn c, int msgNo, object msg)
        {
            if (msgNo == (int)TeamCmd.Login)
            {
                ReqTeamLogin login = (ReqTeamLogin)msg;
                Account who;
                if (!Keys.TryGetValue(login.Key ?? "", out who))
                {
                    c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 7 });
                    return;
                }
                Keys.Remove(login.Key);
                if (who.TeamConn != null)
                {
                    who.TeamConn.Close();
                }
                c.Acc = who;
                who.TeamConn = c;
                who.TeamName = string.IsNullOrEmpty(login.Name) ? who.Name : login.Name;
                Room room = Rooms.TeamRoomOf(who);
                c.Send((int)TeamCmd.Login, new RetTeamLogin { RemTime = room != null ? room.Left : 0 });
                return;
            }
            Account a = c.Acc;
            if (a == null)
            {
                return;
            }
            TeamGroup t = a.Team;
            switch (msgNo)
            {
                case (int)TeamCmd.FriendList:
                    RetOnlineFriendList list = new RetOnlineFriendList();
                    foreach (Account f in a.Follows.Keys.Select(Server.Find).Where(f => f != null))
                    {
                        Server.Add(list.Players, f).State = f.Team != null ? (uint)PlayerGameState.Team : f.TeamConn == null ? (uint)PlayerGameState.Offline : f.State;
                    }
                    c.Send((int)TeamCmd.FriendList, list);
                    break;
                case (int)TeamCmd.TeamInvite:
                    if (t == null)
                    {
                        t = New(a);
                    }
                    if (t.Leader != a)
                    {
                        c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 30 });
                        return;
                    }
                    foreach (Account f in ((ReqTeamInvite)msg).Ids.Select(Server.Find).Where(f => f != null && f.TeamConn != null && f.Team == null))
                    {
                        t.Invited.Add(f.Id);
                        f.TeamConn.Send((int)TeamCmd.TeamInvite, new RetTeamInvite { LeaderId = a.Id, LeaderName = a.TeamName });
                    }
                    Push(t);
                    break;
                case (int)TeamCmd.DoInvite:
                    Answer(c, a, (ReqDoInvite)msg);
                    break;
                case (int)TeamCmd.InviteList:
                    c.Send((int)TeamCmd.InviteList, Members(t ?? New(a)));
                    break;
                case (int)TeamCmd.StartGame:
                    if (t == null)
                    {
                        t = New(a);
                    }
                    if (t.Leader != a)
                    {
                        c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 30 });
                        return;
                    }
                    Room r = Rooms.Open(4, t);
                    foreach (Account m in t.Members.Where(m => m.TeamConn != null))
                    {
                        m.TeamConn.Send((int)TeamCmd.StartGame, new RetStartGame { Address = Server.Host + ":" + Server.RoomPort, Key = Rooms.NewTicket(m, m.TeamName, r, null) });
                    }
                    break;
                case (int)TeamCmd.ChangeName:
                    a.TeamName = ((ReqChangeName)msg).Name;
                    c.Send((int)TeamCmd.ChangeName, new RetChangeName { RetCode = 0 });
                    if (t != null)
                    {
                        Push(t);
                    }
                    break;
                case (int)TeamCmd.DissTeam:
                    Leave(a);
                    break;
                case (int)TeamCmd.JoinTeam:
                    Room room = Rooms.List.FirstOrDefault(x => x.Id == ((ReqJoinTeamGame)msg).RoomId && x == Rooms.TeamRoomOf(a));
                    if (room == null)
                    {
                        c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 32 });
                        return;
                    }
                    c.Send((int)TeamCmd.StartGame, new RetStartGame { Address = Server.Host + ":" + Server.RoomPort, Key = Rooms.NewTicket(a, a.TeamName, room, null) });
                    break;
                case (int)TeamCmd.TxtPrivChat:
                    ReqTxtPrivChat chat = (ReqTxtPrivChat)msg;
                    Account to = Server.Find(chat.ToId);
                    if (to != null && to.TeamConn != null)
                    {
                        to.TeamConn.Send((int)TeamCmd.TxtPrivChat, new RetTxtPrivChat { FromId = a.Id, Msg = chat.Msg });
                    }
                    break;
            }
        }

        static void Answer(Conn c, Account a, ReqDoInvite m)
        {
            Account leader = Server.Find(m.LeaderId);
            TeamGroup t = leader != null ? leader.Team : null;
            if (m.Options == 1)
            {
                if (t == null || !t.Invited.Contains(a.Id))
                {
                    c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 29 });
                    return;
                }
                if (t.Members.Count >= MaxMembers)
                {
                    c.Send((int)TeamCmd.ErrorCmd, new RetErrorCmd { RetCode = 28 });
                    return;
                }
                if (a.Team != null)
                {
                    Quit(a.Team, a);
                }
                t.Invited.Remove(a.Id);
                t.Members.Add(a);
                a.Team = t;
            }
            else if (t != null)
            {
                t.Invited.Remove(a.Id);
                if (a.Team == t)
                {
                    Quit(t, a);
                }
            }
            c.Send((int)TeamCmd.DoInvite, new RetDoInvite { RetCode = 0 });
            if (t != null)
            {
                Push(t);
            }
        }

        // The leader's leaving dissolves the team; another member's only takes him out.
        static void Leave(Account a)
        {
            TeamGroup t = a.Team;
            if (t != null && t.Leader == a)
            {
                foreach (Account m in t.Members)
                {
                    m.Team = null;
                    if (m != a && m.TeamConn != null)
                    {
                        m.TeamConn.Send((int)TeamCmd.DissTeam, new RetDissolveTeam());
                    }
                }
                t.Members.Clear();
            }
            else if (t != null)
            {
                Quit(t, a);
            }
        }

        static TeamGroup New(Account leader)
        {
            TeamGroup t = new TeamGroup();
            t.Id = ++nextTeam;
            t.Leader = leader;
            t.Members.Add(leader);
            leader.Team = t;
            return t;
        }

        static void Quit(TeamGroup t, Account a)
        {
            t.Members.Remove(a);
            a.Team = null;
            if (t.Leader == a && t.Members.Count > 0)
            {
                t.Leader = t.Members[0];
            }
            Push(t);
        }

        static RetTeamInviteList Members(TeamGroup t)
        {
            RetTeamInviteList list = new RetTeamInviteList();
            foreach (Account m in t.Members)
            {
                RetTeamInviteList.MemberData d = Server.Add(list.Players, m);
                d.Name = m.TeamName;
                d.IsLeader = m == t.Leader;
            }
            return list;
        }

        static void Push(TeamGroup t)
        {
            RetTeamInviteList list = Members(t);
            foreach (Account m in t.Members.Where(m => m.TeamConn != null))
            {
                m.TeamConn.Send((int)TeamCmd.InviteList, list);
            }
        }
    }
}
