/*
 * Tests the client's networking pieces against local loopback endpoints: a TcpListener standing in
 * for the game server, an HttpListener answering /msg forms, and a UdpClient receiving voice
 * datagrams. NetManager hands received messages and HTTP replies to callbacks only inside Update.
 * The Until helper pumps Update while polling, and every wait on a callback goes through it.
 * Static fields carry what the handlers receive back to the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityNetwork;
using usercmd;
using Xunit;

// Rules of the game's wire: TCP frames, the HTTP /msg envelope and its callbacks, the login sign, voice datagrams.
public class NetworkTests
{
    /// <summary>
    /// These stay null until the registered handler runs during a NetManager.Update call.
    /// </summary>
    static MsgLoginResult loginResult;
    static RetMatchList matchList;
    static void OnLoginResult(MsgLoginResult msg) { loginResult = msg; }
    static void OnMatchList(RetMatchList msg) { matchList = msg; }
    static void OnMsgLogin(MsgLogin msg) { }

    /// <summary>
    /// Polls up to 500 times with a 10 ms sleep each, about 5 s in all, and calls Update on each
    /// round so queued messages reach their callbacks. The final assert fails the test if the
    /// condition never came true.
    /// </summary>
    internal static void Until(NetManager net, Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Thread.Sleep(10);
            net.Update();
        }
        Assert.True(done());
    }

    [Fact]
    public void TcpFramesSmallAndCompressedReachTheirHandlersAndADropIsReportedOnce()
    {
        // Port 0 lets the OS pick a free port, which is read back for Connect.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        NetManager net = new NetManager();
        int closed = 0;
        net.listenClose(() => closed++);
        net.getMessageData.RegHandle<MsgLoginResult>(1, OnLoginResult);
        net.getMessageData.RegHandle<RetMatchList>(14, OnMatchList);
        net.Connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
        using (Socket peer = server.AcceptSocket())
        {
            Until(net, () => net.isConnected);
            net.Send(1, new MsgLogin { key = "k1", name = "玩家" });
            BytesStream recv = new BytesStream(4);
            // A frame is a 3-byte little-endian length, one compress byte, a 2-byte message number
            // and the body. The length counts the number plus the body, so a 10-byte body gives
            // length 12 and a 16-byte frame. Reading loops until the 6-byte header and the whole
            // frame have arrived.
            while (recv.Used < 6 || recv.Used < 4 + (recv.Buf[0] | recv.Buf[1] << 8 | recv.Buf[2] << 16))
            {
                BytesStream part = new BytesStream(256);
                part.Used = peer.Receive(part.Buf);
                recv.Append(part);
            }
            int len = recv.ReadInt24();
            bool compress = recv.ReadByte() > 0;
            int msgNo = recv.ReadInt16();
            MessageParse parse = new MessageParse();
            parse.curMessageData.RegHandle<MsgLogin>(1, OnMsgLogin);
            // Parsing needs a handler registered for number 1 so it knows to build a MsgLogin, and
            // the body is the length minus the 2 number bytes.
            MsgLogin login = (MsgLogin)parse.Read(msgNo, recv.ReadBytes(len - 2), compress).obj;
            Assert.Equal("k1", login.key);
            Assert.Equal("玩家", login.name);

            RetMatchList big = new RetMatchList();
            for (int i = 0; i < 100; i++) big.Datas.Add(new RetMatchList.MatchData { NickName = "player" + i, Rank = (uint)i });
            byte[] bigFrame = MessageParse.Write(new NetPacketSend(14, big));
            // Byte 3 is the compress flag, and a hundred entries are enough for Write to compress.
            Assert.Equal(1, bigFrame[3]);
            peer.Send(MessageParse.Write(new NetPacketSend(1, new MsgLoginResult { ok = true, id = 7, name = "玩家" })));
            // The frame is split after 10 bytes with a pause, so the client must join a frame that
            // arrives over two reads.
            peer.Send(bigFrame, 0, 10, SocketFlags.None);
            Thread.Sleep(50);
            peer.Send(bigFrame, 10, bigFrame.Length - 10, SocketFlags.None);
            Until(net, () => loginResult != null && matchList != null);
            Assert.Equal(7UL, loginResult.id);
            Assert.Equal(100, matchList.Datas.Count);
            Assert.Equal("player99", matchList.Datas[99].NickName);
        }
        // Leaving the using block closes the peer. The extra Update shows the drop is reported
        // only once.
        Until(net, () => closed == 1);
        net.Update();
        Assert.Equal(1, closed);
        Assert.False(net.isConnectedLoginOK);
        server.Stop();
    }

    [Fact]
    public void HttpReplyGoesToTheCallbackTypeOrAsRetErrorMsgToTheErrorCallbacks()
    {
        HttpListener http = LocalHttp.Start(out string url);
        List<string> forms = new List<string>();
        new Thread(() =>
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); } catch (HttpListenerException) { return; }
                // Each request is answered on its own thread, so a slow reply could be overtaken.
                ThreadPool.QueueUserWorkItem(delegate
                {
                    string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    lock (forms) forms.Add(form);
                    byte[] reply = null;
                    if (form.StartsWith("cmd=13&"))
                    {
                        ctx.Response.AppendHeader("Set-Cookie", "sid=s1; Path=/");
                        // The account is taken from the "a=" field and unescaped, so a value
                        // holding a space, "&", "=" and non-ASCII text must come back whole.
                        reply = MessageParse.Write(new NetPacketSend(13, new RetDetailInfo { Id = 5, Account = Uri.UnescapeDataString(form.Substring(form.IndexOf("a=") + 2)) }));
                    }
                    else if (form.StartsWith("cmd=19&")) reply = MessageParse.Write(new NetPacketSend(25, new RetErrorMsg { RetCode = 15 }));
                    else if (form.StartsWith("cmd=18&"))
                    {
                        Thread.Sleep(300);
                        reply = MessageParse.Write(new NetPacketSend(18, new RetErrorMsg()));
                    }
                    else ctx.Response.StatusCode = 500;
                    if (reply != null) ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.Close();
                });
            }
        }) { IsBackground = true }.Start();

        NetManager net = new NetManager();
        // Replies of this type are treated as errors and go to the error callbacks.
        net.RegHttpErrorType(typeof(RetErrorMsg));
        List<object> errs = new List<object>();
        List<string> connectErrs = new List<string>();
        int loads = 0;
        net.OnHttpMsgErrCallBack = errs.Add;
        net.OnHttpMsgConnectErrCallBack = connectErrs.Add;
        net.OnHttpMsgLoadStart = () => loads++;
        RetDetailInfo info = null;
        RetErrorMsg infoErr = null, followErr = null, star = null;
        bool followCalled = false;
        net.httpRequest<RetDetailInfo>(url, CMD.CMD_GETUSERINFO, (msg, err) => { info = msg; infoErr = err; }, 'u', 5UL, "a", "a b&c=玩家");
        Until(net, () => info != null);
        Assert.Null(infoErr);
        Assert.Equal("a b&c=玩家", info.Account);
        Assert.True(HttpClient.HaveCookie);
        Assert.Equal("sid=s1", HttpClient.SelfCookie["Cookie"]);

        // This request gets the RetErrorMsg reply, so the callback receives a null message with
        // the error. OnHttpMsgErrCallBack also receives that same object once.
        net.httpRequest<RetDetailInfo>(url, CMD.CMD_FOLLOW, (msg, err) => { followCalled = msg == null; followErr = err; }, 'u', 6);
        Until(net, () => followErr != null);
        Assert.True(followCalled);
        Assert.Equal(15u, followErr.RetCode);
        Assert.Same(followErr, Assert.Single(errs));

        // A slow reply is handed on before the reply to a request made after it.
        List<string> order = new List<string>();
        net.NeedLoading = false;
        // Here RetErrorMsg is the requested type, so it goes to the plain callback as a result.
        // The error list still holds one entry at the later check.
        net.httpRequest<RetErrorMsg>(url, CMD.CMD_ADDSTAR, msg => { star = msg; order.Add("star"); }, 'u', 6);
        net.httpRequest<RetDetailInfo>(url, CMD.CMD_GETUSERINFO, (msg, err) => order.Add("info"), 'u', 5UL, "a", "b");
        Until(net, () => order.Count == 2);
        // The star reply is delayed 300 ms, yet its callback still runs first, so replies are
        // handed on in request order.
        Assert.Equal(new[] { "star", "info" }, order);
        Assert.Equal(0u, star.RetCode);
        Assert.Equal(3, loads);

        bool called = false;
        // This command's form is "cmd=53&id=1", which the server answers with 500, so only the
        // connect-error callback fires.
        net.httpRequest<RetErrorMsg>(url, CMD.CMD_BUY, msg => called = true, "id", 1);
        Until(net, () => connectErrs.Count == 1);
        Assert.False(called);
        Assert.Single(errs);
        lock (forms) Assert.Contains("cmd=53&id=1", forms);
        http.Stop();
    }

    [Fact]
    public void ARefusedConnectClosesItsSocket()
    {
        NetManager net = new NetManager();
        // Nothing listens on the free port, so the connect is refused.
        net.Connect("127.0.0.1", LocalHttp.FreePort());
        System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // The private tcp and _socket fields are read by reflection, because the socket's closed
        // state is not exposed.
        object tcp = typeof(NetManager).GetField("tcp", own).GetValue(net);
        Socket refused = (Socket)typeof(NetTCPClient).GetField("_socket", own).GetValue(tcp);
        Assert.True(SpinWait.SpinUntil(() => refused.SafeHandle.IsClosed, 3000));
        Assert.False(net.isConnected);
        net.Destory();
    }

    [Fact]
    public void LoginSignIsTheLowerHexMd5OfTheUtf8Fields()
    {
        // This is the standard MD5 test vector for "abc", in lower-case hex.
        Assert.Equal("9098b617171e5464c43a69093fed6963", SecretInfo.ToMd5("abc"));
        // The fields are joined in this order with no separators, and the platform string is
        // URL-escaped before hashing.
        string sign = SecretInfo.ToMd5(1 + "玩家1" + "3.0.5" + "dev-1" + Uri.EscapeDataString(platform.platformString) + "YOUR_HTTP_LOGIN_SECRET_KEY");
        Assert.Equal("3d93c11ab7e9c5f4802f7565227a3b6c", sign);
        Assert.Equal("公告 <x/>", SecretInfo.FromBase64(SecretInfo.ToBase64("公告 <x/>")));
    }

    [Fact]
    public void VoiceDatagramIsSentOverUdpAndReadBack()
    {
        using (UdpClient relay = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            P2PWriteStream stream = new P2PWriteStream();
            // The byte written under MicMessageSe2C is read back below as P2PProtocal.MicSamples.
            stream.WriteProtocal((byte)P2PManager.Protocal.MicMessageSe2C);
            stream.WriteData(new P2PMicInfo(9, 3, 800, new byte[] { 1, 2, 3 }));
            P2PMessageManager.Instance.SendMessage(stream, (IPEndPoint)relay.Client.LocalEndPoint);
            IPEndPoint from = null;
            // Receive blocks until the datagram arrives and fills in the sender's endpoint.
            P2PReadStream read = new P2PReadStream(relay.Receive(ref from));
            Assert.Equal(P2PProtocal.MicSamples, read.ReadProtocal());
            P2PMicInfo info = new P2PMicInfo();
            info.Read(read);
            Assert.Equal(9UL, info.PlayerID);
            Assert.Equal(800, info.Offset);
            Assert.Equal(new byte[] { 1, 2, 3 }, info.Datas);
        }
    }
}
