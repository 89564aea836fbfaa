// Stand-in for the game's voice relay: UDP register/deregister, and the
// samples of one player relayed to the others registered in the same room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Voice
    {
        class Peer
        {
            public ulong Id;
            public uint Room;
            public IPEndPoint End;
        }

        static UdpClient udp;
        static Dictionary<string, Peer> peers = new Dictionary<string, Peer>();

        public static void Start()
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Server.VoicePort));
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    try
                    {
                        byte[] data = udp.Receive(ref from);
                        lock (Server.Lock)
                        {
                            Handle(data, from);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("voice: " + e.Message);
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        static void Handle(byte[] data, IPEndPoint from)
        {
            if (data.Length == 0)
            {
                return;
            }
            string key = from.ToString();
            byte tag = data[0];
            if (tag == (byte)P2PManager.Protocal.MicRegisterSe2C)
            {
                P2PReadStream s = new P2PReadStream(data);
                s.ReadProtocal();
                Peer p = new Peer();
                p.Id = s.ReadULong();
                p.Room = s.ReadUInt();
                p.End = from;
                peers[key] = p;
                P2PWriteStream ack = new P2PWriteStream();
                ack.WriteProtocal(tag);
                ack.WriteULong(p.Id);
                byte[] bytes = ack.ToArray();
                udp.Send(bytes, bytes.Length, from);
            }
            else if (tag == (byte)P2PManager.Protocal.MicDegisterSe2C)
            {
                peers.Remove(key);
            }
            else
            {
                Peer p;
                if (peers.TryGetValue(key, out p))
                {
                    foreach (Peer o in peers.Values.Where(o => o.Room == p.Room && o != p).ToList())
                    {
                        udp.Send(data, data.Length, o.End);
                    }
                }
            }
        }
    }
}
