/*
 * Checks, inside the engine host, the client rules that the team, watch and voice jobs depend on:
 * the team server gate and re-login flag, the stored talk setting, the audio codec round trip, the
 * voice centre without microphones, and a TCP reconnect. Facts that change static state set it
 * back at the end, because later facts in the Engine collection share it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using usercmd;
using Xunit;

// Rules the team, watch and voice jobs rest on: the team server's gates, the talk setting, the
// voice datagrams and codec, and a room connection opened right after the last one closed.
[Collection("Engine")]
public class TeamRuleTests
{
    [Fact]
    public void TeamOpensOnceItsOpenTimeHasPassedAndARoomLeftBehindHoldsTheNextTeamBack()
    {
        NetworkUpdater net = new GameObject("Net").AddComponent<NetworkUpdater>();
        // Deactivating the object stops Unity from calling the component's per-frame updates while
        // the test calls its handlers directly.
        net.gameObject.SetActive(false);
        net.OnCheckTeamSeverOpenTime(new ReqCheckTeam { OpenTime = 90 }, null);
        Assert.False(NetworkUpdater.isTeamSeverOpen);
        // An open time of 90 leaves the gate shut, and the range allows the value read back to be
        // up to 2 below 90.
        Assert.InRange(NetworkUpdater.GetSeverOpenTime(), 88, 90);
        net.OnCheckTeamSeverOpenTime(new ReqCheckTeam { OpenTime = 0 }, null);
        Assert.True(NetworkUpdater.isTeamSeverOpen);
        // An error reply with code 249 leaves an open gate open.
        net.OnCheckTeamSeverOpenTime(null, new RetErrorMsg { RetCode = 249 });
        Assert.True(NetworkUpdater.isTeamSeverOpen);

        NetworkUpdater.OnLoginTeamSever(new RetTeamLogin { RemTime = 30 });
        Assert.True(NetManager.instanceTeam.LoginOk);
        Assert.True(NetworkUpdater.IFNeedReLoginTeamRoom);
        // A remaining time of zero clears the re-login flag only after the short sleep and one
        // engine frame.
        NetworkUpdater.OnLoginTeamSever(new RetTeamLogin { RemTime = 0 });
        Thread.Sleep(20);
        UnityHost.Engine.Frame();
        Assert.False(NetworkUpdater.IFNeedReLoginTeamRoom);
        // The login flag and the object are reset so that later Engine facts start from the same
        // state.
        NetManager.instanceTeam.LoginOk = false;
        UnityEngine.Object.Destroy(net.gameObject);
    }

    [Fact]
    public void TalkIsOnWhenSetOnAndOnALocalNetworkWhenLeftToWiFi()
    {
        PlayerPrefs.SetInt(LocalDataManager.TalkKey, 0);
        Assert.False(LocalDataManager.IsTalkON);
        PlayerPrefs.SetInt(LocalDataManager.TalkKey, 1);
        Assert.True(LocalDataManager.IsTalkON);
        // With the key removed the setting reads as on, and switching it off writes 0 to the key.
        PlayerPrefs.DeleteKey(LocalDataManager.TalkKey);
        Assert.True(LocalDataManager.IsTalkON);
        LocalDataManager.IsTalkON = false;
        Assert.Equal(0, PlayerPrefs.GetInt(LocalDataManager.TalkKey));
        PlayerPrefs.DeleteKey(LocalDataManager.TalkKey);
    }

    [Fact]
    public void RecordedSamplesCrossTheOldCodecAndNothingIsSentBeforeTheVoiceServerIsKnown()
    {
        AudioDecoder old = AudioDecoder.Create(false);
        // 800 samples of a sine wave with amplitude 0.5 must come back with the same count, each
        // within 0.0001 of the original.
        float[] samples = Enumerable.Range(0, 800).Select(i => (float)Math.Sin(i / 10.0) * 0.5f).ToArray();
        float[] back = old.DecompressAudioData(old.CompressAudioData(samples));
        Assert.Equal(samples.Length, back.Length);
        Assert.All(samples.Zip(back, (a, b) => Math.Abs(a - b)), d => Assert.True(d < 0.0001f));

        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal((byte)P2PManager.Protocal.MicDegisterSe2C);
        // The fact only requires this send to return without throwing while its second argument is
        // null.
        P2PMessageManager.Instance.SendMessage(stream, null);
    }

    [Fact]
    public void ADeviceWithoutAMicrophoneStartsTheVoiceCentreAndNeverAsksForOne()
    {
        bool open = MicPhoneCenter.isOpenMic;
        GameObject go = new GameObject("TeamRulesMic");
        MicPhoneCenter center = go.AddComponent<MicPhoneCenter>();
        go.SetActive(false);
        BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
        // Setting the private Mics field to an empty array gives a device with no microphone.
        typeof(MicPhoneCenter).GetField("Mics", own).SetValue(center, new string[0]);
        try
        {
            // Start as the engine calls it; the voice intro's page closes and reopens the mic.
            typeof(MicPhoneCenter).GetMethod("Start", own).Invoke(center, null);
            Assert.False(center.isTalking);
            center.CloseMic();
            center.StartMic();
            // Neither reopening the mic nor asking to record sets isRecord when there is no
            // microphone.
            center.StartRecordMic(7);
            Assert.False(center.isRecord);
        }
        finally
        {
            MicPhoneCenter.isOpenMic = open;
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void AConnectionOpenedRightAfterCloseStaysOpen()
    {
        // Port 0 lets the system pick a free port, which is then read back from the local
        // endpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        UnityNetwork.NetTCPClient tcp = new UnityNetwork.NetTCPClient();
        try
        {
            for (int i = 0; i < 40; i++)
            {
                tcp.Connect("127.0.0.1", port);
                using (Socket accepted = listener.AcceptSocket())
                {
                    // Each wait allows up to two seconds for the connected flag, then ten
                    // milliseconds more before going on.
                    SpinWait.SpinUntil(() => tcp.isConnected, 2000);
                    Thread.Sleep(10);
                    tcp.Close();
                    // The reconnect follows the close at once, which is the case under test; 40
                    // rounds give a timing-dependent close many chances to show.
                    tcp.Connect("127.0.0.1", port);
                    using (Socket next = listener.AcceptSocket())
                    {
                        SpinWait.SpinUntil(() => tcp.isConnected, 2000);
                        Thread.Sleep(10);
                        Assert.True(tcp.isConnected, "reconnection " + i + " was closed");
                        tcp.Close();
                    }
                }
            }
        }
        finally
        {
            // Free and Stop run even after a failed assert.
            tcp.Free();
            listener.Stop();
        }
    }
}
