using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class P2PManager
{
    /// <summary>
    /// Tags of the datagrams to the voice server, the P2PProtocal values.
    /// </summary>
    public enum Protocal : byte
    {
        MicRegisterSe2C = P2PProtocal.RegisterMic,
        MicMessageSe2C = P2PProtocal.MicSamples,
        MicDegisterSe2C = P2PProtocal.DegisterMic,
    }
}

/// <summary>
/// The UDP socket to the voice server. A background thread queues what arrives; P2PWorkUpdate
/// takes it on the main thread.
/// </summary>
public class P2PMessageManager
{
    public static readonly P2PMessageManager Instance = new P2PMessageManager();

    private UdpClient udp = new UdpClient(0);
    private Queue<byte[]> received = new Queue<byte[]>();
    private Thread recvThread;

    /// <summary>
    /// Drops the datagram while no voice server is known (no RetVoiceInfo yet).
    /// </summary>
    public void SendMessage(P2PWriteStream stream, IPEndPoint ip)
    {
        if (ip == null)
        {
            return;
        }
        byte[] data = stream.ToArray();
        udp.Send(data, data.Length, ip);
    }

    /// <summary>
    /// Drops what is queued and starts receiving on first use.
    /// </summary>
    public void Init()
    {
        lock (received)
        {
            received.Clear();
        }
        if (recvThread == null)
        {
            recvThread = new Thread(Receive);
            recvThread.IsBackground = true;
            recvThread.Start();
        }
    }

    /// <summary>
    /// Returns null when nothing is queued.
    /// </summary>
    public byte[] GetMessage()
    {
        lock (received)
        {
            return received.Count > 0 ? received.Dequeue() : null;
        }
    }

    private void Receive()
    {
        IPEndPoint from = null;
        while (true)
        {
            try
            {
                byte[] data = udp.Receive(ref from);
                lock (received)
                {
                    received.Enqueue(data);
                }
            }
            catch (SocketException)
            {
                // An ICMP "port unreachable" from an earlier send surfaces here; keep listening.
            }
        }
    }
}
