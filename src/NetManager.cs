using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ProtoBuf.Meta;
using UnityEngine;
using UnityNetwork;

/// <summary>
/// One server connection (room or team) over NetTCPClient, plus the HTTP /msg channel. Handlers,
/// close events and HTTP callbacks all run in Update, on the main thread.
/// </summary>
public class NetManager
{
    public static readonly NetManager instance = new NetManager();
    public static readonly NetManager instanceTeam = new NetManager();

    private const float HeartInterval = 5f;
    private NetTCPClient tcp = new NetTCPClient();
    private bool wasConnected;
    private Action onClose;
    private Type httpErrorType;
    private Queue<Action> httpReplies = new Queue<Action>();
    private BlockingCollection<Action> httpJobs = new BlockingCollection<Action>();

    public bool LoginOk { get; set; }
    public int HaertTimeScale { get; set; }
    public float SendHeartTime { get; private set; }
    /// <summary>
    /// Shows the waiting UI for the next httpRequest only; reset to true after each request.
    /// </summary>
    public bool NeedLoading { get; set; }
    public Action OnHttpMsgLoadStart;
    public Action OnHttpMsgLoadOver;
    public Action<object> OnHttpMsgErrCallBack;
    public Action<string> OnHttpMsgConnectErrCallBack;

    public NetManager()
    {
        HaertTimeScale = 1;
        NeedLoading = true;
        // One worker posts the /msg requests in the order they are made, so no reply overtakes an earlier one.
        new Thread(() =>
        {
            foreach (Action job in httpJobs.GetConsumingEnumerable()) job();
        }) { IsBackground = true }.Start();
    }

    public bool isConnected { get { return tcp.isConnected; } }
    public bool isConnectedLoginOK { get { return tcp.isConnected && LoginOk; } }
    public MessageData getMessageData { get { return tcp.curMessageParse.curMessageData; } }

    public bool Connect(string ip, int port)
    {
        LoginOk = false;
        return tcp.Connect(ip, port);
    }

    /// <summary>
    /// A deliberate close: the close listener is not told. clear also drops the messages not yet handled.
    /// </summary>
    public void Disconnect(bool clear = false)
    {
        wasConnected = false;
        LoginOk = false;
        tcp.Close();
        if (clear)
        {
            tcp.curNetPool.CleanAll();
        }
    }

    /// <summary>
    /// onClose runs once when a connection drops without Disconnect.
    /// </summary>
    public void listenClose(Action onClose)
    {
        this.onClose = onClose;
    }

    /// <summary>
    /// Any frame sent puts the next heartbeat off by HeartInterval × HaertTimeScale seconds.
    /// </summary>
    public void Send(int msgNo, object msg)
    {
        tcp.curNetPool.AddSendPacket(msgNo, msg);
        SendHeartTime = Time.realtimeSinceStartup + HeartInterval * HaertTimeScale;
    }

    public void Update()
    {
        // A null packet (unregistered msgNo) ends this frame's batch; the rest waits for the next.
        NetPacketRecv packet;
        while ((packet = tcp.curNetPool.GetRecvPacket()) != null)
        {
            packet.exce();
        }
        while (true)
        {
            Action reply;
            lock (httpReplies)
            {
                if (httpReplies.Count == 0) break;
                reply = httpReplies.Dequeue();
            }
            reply();
        }
        if (wasConnected && !tcp.isConnected)
        {
            wasConnected = false;
            LoginOk = false;
            if (onClose != null) onClose();
        }
        else
        {
            wasConnected = tcp.isConnected;
        }
    }

    public void Destory()
    {
        tcp.Free();
    }

    public void RegHttpErrorType(Type t)
    {
        httpErrorType = t;
    }

    /// <summary>
    /// For status-only commands (T = RetErrorMsg) cb always gets the status, RetCode 0 on success.
    /// </summary>
    public void httpRequest<T>(string url, usercmd.CMD cmd, Action<T> cb, params object[] kv)
    {
        httpRequest(url, cmd, typeof(T), kv, (msg, err) =>
        {
            object o = msg ?? err;
            if (cb != null && o is T) cb((T)o);
        });
    }

    /// <summary>
    /// cb gets (reply, null) on success and (null, error) when the server answers an error.
    /// </summary>
    public void httpRequest<T>(string url, usercmd.CMD cmd, Action<T, usercmd.RetErrorMsg> cb, params object[] kv)
    {
        httpRequest(url, cmd, typeof(T), kv, (msg, err) =>
        {
            if (cb != null) cb((T)msg, err as usercmd.RetErrorMsg);
        });
    }

    /// <summary>
    /// POSTs "cmd=N&amp;k=v…" (values URL-encoded). The reply body is one frame as on TCP: msgNo N
    /// holds the reply type, msgNo 25 (MsgType.ErrorMsg) the error type. A transport or decoding
    /// failure goes to OnHttpMsgConnectErrCallBack alone.
    /// </summary>
    private void httpRequest(string url, usercmd.CMD cmd, Type type, object[] kv, Action<object, object> done)
    {
        bool loading = NeedLoading;
        NeedLoading = true;
        if (loading && OnHttpMsgLoadStart != null) OnHttpMsgLoadStart();
        StringBuilder form = new StringBuilder("cmd=").Append((int)cmd);
        for (int i = 0; i + 1 < kv.Length; i += 2)
        {
            form.Append('&').Append(kv[i]).Append('=').Append(Uri.EscapeDataString(Convert.ToString(kv[i + 1], CultureInfo.InvariantCulture)));
        }
        httpJobs.Add(delegate
        {
            Action reply;
            try
            {
                byte[] data = UnityNetwork.HttpClient.Post(url, form.ToString());
                BytesStream bs = new BytesStream(data.Length);
                bs.Write(data);
                int len = bs.ReadInt24();
                bool compress = bs.ReadByte() > 0;
                int msgNo = bs.ReadInt16();
                byte[] body = bs.ReadBytes(len - 2);
                if (compress) body = MessageParse.DecompressData(body);
                bool isErr = msgNo != (int)cmd;
                if (isErr && msgNo != (int)usercmd.MsgType.ErrorMsg) throw new InvalidDataException("msgNo " + msgNo);
                object msg = RuntimeTypeModel.Default.Deserialize(new MemoryStream(body), null, isErr ? httpErrorType : type);
                reply = () =>
                {
                    if (isErr && OnHttpMsgErrCallBack != null) OnHttpMsgErrCallBack(msg);
                    done(isErr ? null : msg, isErr ? msg : null);
                };
            }
            catch (Exception e)
            {
                reply = () =>
                {
                    if (OnHttpMsgConnectErrCallBack != null) OnHttpMsgConnectErrCallBack(e.Message);
                };
            }
            lock (httpReplies)
            {
                httpReplies.Enqueue(() =>
                {
                    if (loading && OnHttpMsgLoadOver != null) OnHttpMsgLoadOver();
                    reply();
                });
            }
        });
    }
}
