/*
 * Carries voice chat over the P2P channel. MicPhoneCenter records the first microphone into a
 * one-second looping clip, reads new samples each frame while recording, compresses them on a
 * background thread through Loom, and sends them from the main thread to the IP endpoint. Received
 * packets are decoded off the main thread and written into a playback clip that starts 0.5 seconds
 * after the first packet. AudioDecoder chains sample scaling, a codec and zlib; the old variant
 * pairs MyAudioCodec's raw 16-bit bytes with narrow band, and the new one uses Speex in wide band.
 * Register and deregister messages, plus a 30-second re-register heartbeat, keep the player listed
 * with the server.
 */
using UnityEngine;
using System.Collections;
using MoPhoGames.USpeak.Codec;
using System.Net;
using Config;

public class AudioDecoder
{
    public ICodec Codec;
    public BandMode Mode = BandMode.Wide;
    /// <summary>
    /// Static, so both decoders share these buffers.
    /// </summary>
    private static System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
    private static System.Collections.Generic.List<short> tmp = new System.Collections.Generic.List<short>();
    /// <summary>
    /// true builds the Speex wide-band decoder; false builds the raw 16-bit narrow-band one.
    /// </summary>
    public static AudioDecoder Create(bool isNew)
    {
        if (isNew)
            return new AudioDecoder()
            {
                Codec = new MoPhoGames.USpeak.Codec.SpeexCodec(),
                Mode = BandMode.Wide
            };
        else
        {
            AudioDecoder a = new AudioDecoder();
            a.Codec = new MyAudioCodec();
            a.Mode = BandMode.Narrow;
            return a;
        }
    }

    /// <summary>
    /// Floats become 16-bit samples, then codec bytes, then a zlib stream.
    /// </summary>
    public byte[] CompressAudioData(float[] samples)
    {
        data.Clear();
        short[] datas = FloatsToShorts(samples);
        byte[] tmps = Codec.Encode(datas, Mode);
        data.AddRange(tmps);
        return zip(data.ToArray());
    }

    public float[] DecompressAudioData(byte[] data)
    {
        // Null or empty input returns one silent sample instead of null.
        if (data == null || data.Length == 0) return new float[1];
        byte[] unzipdata = unzip(data);
        short[] temp = Codec.Decode(unzipdata, Mode);
        tmp.Clear();
        tmp.AddRange(temp);
        return ShortsToFloats(tmp.ToArray());
    }

    private static byte[] zip(byte[] datas)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        zlib.ZOutputStream outZStream = new zlib.ZOutputStream(ms, zlib.zlibConst.Z_DEFAULT_COMPRESSION);
        outZStream.Write(datas, 0, datas.Length);
        // finish flushes the deflater so the MemoryStream holds the whole stream before it is
        // read.
        outZStream.finish();
        outZStream.Close();
        return ms.ToArray();
    }

    private static byte[] unzip(byte[] datas)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream(datas);
        zlib.ZInputStream unzipStream = new zlib.ZInputStream(ms);
        System.Collections.Generic.List<byte> unzipdatas = new System.Collections.Generic.List<byte>();
        byte[] buffer = new byte[4096];
        int r;
        System.Collections.Generic.List<byte> templist = new System.Collections.Generic.List<byte>();
        // Reads 4096-byte chunks and keeps only the first r bytes of each, stopping when read
        // returns zero or less.
        while ((r = unzipStream.read(buffer, 0, 4096)) > 0)
        {
            templist.AddRange(buffer);
            unzipdatas.AddRange(templist.GetRange(0, r));
            templist.Clear();
        }
        return unzipdatas.ToArray();
    }

    private static short[] FloatsToShorts(float[] samples)
    {
        short[] data = new short[samples.Length];
        for (int i = 0; i < samples.Length; i++)
        {
            // Scales the float range onto 16-bit: 0.5 becomes 16383 after truncation.
            data[i] = (short)(samples[i] * 32767);
        }
        return data;
    }
    private static float[] ShortsToFloats(short[] data)
    {
        float[] samples = new float[data.Length];
        for (int i = 0; i < samples.Length; i++)
        {
            // Divides by 32767 and clamps, so -32768 maps to -1 instead of just below it.
            samples[i] = Mathf.Clamp((float)data[i] / 0x7FFF, -1, 1);
        }
        return samples;
    }
}

public class MicPhoneCenter : MonoBehaviour
{
    /// <summary>
    /// Recording rate in Hz; the record clip holds one second, which is Freq samples.
    /// </summary>
    public static int Freq = 8000;
    /// <summary>
    /// Playback clip length in seconds; StartPlayMic overwrites it.
    /// </summary>
    public static int RTime = 7;
    public static bool isOpenMic = true;

    private string[] Mics;

    public static MicPhoneCenter instance 
    {
        get;
        private set;
    }

    public System.Net.IPEndPoint IP
    {
        get;
        private set;
    }
    public void SetIP(string ipport)
    {
        string[] ipps = ipport.Split(':');
        IP = new IPEndPoint(System.Net.IPAddress.Parse(ipps[0]), int.Parse(ipps[1]));
    }

    private void Awake()
    {
        instance = this;
        Mics = Microphone.devices;
        // Voice is enabled only when the version check passes and the game config "MIC" exists
        // with value "1".
        isOpenMic = VersionTool.Instance.CheckVersion("2.5.0") && ConfigManager.Instance.GetGameConfig("MIC") != null && ConfigManager.Instance.GetGameConfig("MIC").Config == "1";
        OldAudioDecoder = AudioDecoder.Create(false);
        NewAudioDecoder = AudioDecoder.Create(true);
    }

    /// <summary>
    /// 旧解码器
    /// </summary>
    public AudioDecoder OldAudioDecoder;
    /// <summary>
    /// 新解码器
    /// </summary>
    public AudioDecoder NewAudioDecoder;

    private AudioSource aud;
    private void Start()
    {
        aud = gameObject.AddComponent<AudioSource>();
        // Initial playback clip of Freq * RTime samples, 8000 * 7 = 56000 by default; ReceiveMic
        // replaces it.
        aud.clip = AudioClip.Create("Mic", Freq * RTime, 1, Freq, false, false);
        isRecord = false;
        // Recording starts at once in a loop so GetPosition keeps advancing before any talk
        // session.
        if (Mics.Length > 0)
            RecordClip = Microphone.Start(Mics[0], true, 1, Freq);
    }

    public float OverTime;
    public ulong TalkingPlayerID;
    public string TalkingPlayerName=string.Empty;
    private int recordIndex;
    /// <summary>
    /// recordIndex at the start of a session; sent indexes are relative to it.
    /// </summary>
    private int offsetIndex;
    /// <summary>
    /// 正在录音
    /// </summary>
    public bool isRecord { get; private set; }
    /// <summary>
    /// 正在说话
    /// </summary>
    public bool isTalking { get { return Time.time < OverTime || aud.isPlaying; }}
    public AudioClip RecordClip;
    private int recordLength;
    public float RecordVolume;
    private float recordTime;
    private float complength;
    private float decomplength;
    /// <summary>
    /// 剩余时间
    /// </summary>
    public float leftTime { get; private set; }
    private bool isRegisted;
    /// <summary>
    /// Resets per-session fields; registration and the microphone are left as they are.
    /// </summary>
    public void Init()
    {
        isdelay = false;
        OverTime = 0;
        TalkingPlayerID = 0;
        TalkingPlayerName = string.Empty;
        recordIndex = offsetIndex = 0;
        isRecord = false;
        leftTime = 0;
        recordLength = 0;
    }

    public void StartRecordMic(uint time) 
    {
        // Ignored while recording or with no microphone; playback stops and other sounds are muted
        // before the session starts.
        if (isRecord || Mics.Length <= 0) return;
        aud.Stop();
        SoundManager.instance.setAllVol(0);
        // Session setup runs on the next Loom Update on the main thread, so isRecord stays false
        // until then.
        Loom.QueueOnMainThread(() =>
        {
            isRecord = true;
            leftTime = time;
            recordTime = 0;
            if (!Microphone.IsRecording(Mics[0]))
            {
                RecordClip = Microphone.Start(Mics[0], true, 1, Freq);
            }
            //当前录音进度
            recordIndex = Microphone.GetPosition(Mics[0]);
            // The session origin matches the current mic position, so the first packet's relative
            // index is 0.
            offsetIndex = recordIndex;
            complength = 0;
            decomplength = 0;
            TalkingPlayerName = LocalDataManager.PlayerName;
        });
    }

    /// <summary>
    /// Restores other sounds and logs the compressed bytes sent this session.
    /// </summary>
    public void EndRecordMic() 
    {
        SoundManager.instance.setAllVol(1);
        Debuger.Log("已发送：" + complength / 1024f + "KB");
        complength = 0;
        isRecord = false;
    }

    public void StartPlayMic(uint totaltime, uint lefttime) 
    {
        // Only the total is used; it sets the length of the next clip ReceiveMic creates.
        RTime = (int)totaltime;
    }

    public void Update()
    {
        if (isRecord)
        {
            // leftTime counts down in seconds; once it drops below zero the session ends.
            if (leftTime < 0)
            {
                EndRecordMic();
                recordTime = 0;
                return;
            }
            recordTime += Time.deltaTime;
            leftTime -= Time.deltaTime;
            // New samples since the last read inside the looping Freq-sample buffer: recordIndex
            // 15900 wraps to 7900, and with position 200 the result is (200 - 7900 + 8000) % 8000
            // = 300.
            recordLength = (Microphone.GetPosition(Mics[0]) - recordIndex % Freq + Freq) % Freq;
            
            if (recordLength > 0) 
            {
                float[] tempSamples = new float[recordLength];
                RecordClip.GetData(tempSamples, recordIndex % Freq);
                RecordVolume = GetVolume(tempSamples) * 1.5f;
                PreSendMic(recordIndex, recordLength, tempSamples);
                // recordIndex keeps growing; it is reduced modulo Freq only when reading the clip.
                recordIndex += recordLength;
            }
        }else if (PlayerManager.instance.SelfPlayers!=null && PlayerManager.instance.SelfPlayers.Count > 0 && (Time.time-heartTime>30)&&LocalDataManager.IsTalkON && !this.isTalking)
        {
            heartTime = Time.time;
            RegisterMic();
        }
    }

    public float GetVolume(float[] samples)
    {
        // Peak absolute value among at most the first 30 samples.
        float maxvol = 0;
        int i = 0;
        for (i = 0; i < 30 && i < samples.Length; i++)
            if (maxvol < Mathf.Abs(samples[i])) maxvol = Mathf.Abs(samples[i]);
        return maxvol;
    }

    public byte[] Sample2Byte(float[] samples)
    {
        // Outgoing audio always uses the old raw-sample decoder.
        return OldAudioDecoder.CompressAudioData(samples);
    }

    public float[] Byte2Sample(byte[] inData,bool isNew = true)
    {
        if (isNew)
            return NewAudioDecoder.DecompressAudioData(inData);
        return OldAudioDecoder.DecompressAudioData(inData);
    }

    /// <summary>
    /// Layout is protocol byte, player ID, room ID, then team ID only when it is above zero;
    /// isRegisted is set without waiting for a reply, and OnRegisterMic only logs.
    /// </summary>
    public void RegisterMic()
    {
        Debuger.Log("注册1");
        if (!isOpenMic) return;
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal((byte)P2PManager.Protocal.MicRegisterSe2C);
        stream.WriteULong(LocalDataManager.ID);
        stream.WriteUInt(PlayerManager.instance.RoomID);
        if (PlayerManager.instance.TeamID>0)
            stream.WriteUInt(PlayerManager.instance.TeamID);
        P2PMessageManager.Instance.SendMessage(stream, IP);
        isRegisted = true;
        isdelay = false;
        Debuger.Log("注册2");
    }


    /// <summary>
    /// 反注册
    /// </summary>
    public void DegisterMic()
    {
        // Unlike registering, this message carries no team ID; playback stops and any recording
        // ends.
        if (!isOpenMic) return;
        Debuger.Log("反注册");
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal((byte)P2PManager.Protocal.MicDegisterSe2C);
        stream.WriteULong(LocalDataManager.ID);
        stream.WriteUInt(PlayerManager.instance.RoomID);
        P2PMessageManager.Instance.SendMessage(stream, IP);
        isRegisted = false;
        isdelay = false;
        if (aud.isPlaying) aud.Stop();
        EndRecordMic();
    }
    private float heartTime = -10;

    /// <summary>
    /// 收到注册成功信息
    /// </summary>
    public void OnRegisterMic(P2PReadStream stream)
    {
        ulong id = stream.ReadULong();
        if (id == LocalDataManager.ID) Debuger.Log("注册成功");
    }

    private void PreSendMic(int index, int length, float[] samples)
    {
        // Compression runs on a pool thread and sending goes back to the main thread, which reads
        // offsetIndex when the send runs.
        Loom.RunAsync(() =>
        {
            int curindex = index;
            int templength = length;
            float[] tempsamples = new float[templength];
            System.Array.Copy(samples, tempsamples, templength);
            byte[] tempBytes = Sample2Byte(tempsamples);
            // The same relative position is sent as both index and offset.
            Loom.QueueOnMainThread(() => { SendMic(curindex - offsetIndex, curindex - offsetIndex, tempBytes); });
        });
    }

    public void SendMic(int index, int offset, byte[] datas)
    {
        // Running total of compressed bytes, logged by EndRecordMic.
        complength += datas.Length;
        P2PMicInfo info = new P2PMicInfo(LocalDataManager.ID, index, offset, datas);
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal((byte)P2PManager.Protocal.MicMessageSe2C);
        stream.WriteData(info);
        P2PMessageManager.Instance.SendMessage(stream, IP);
    }

    public void ReceiveMic(P2PMicInfo info,int curFreq = 16000)
    {
        // Own packets are dropped while not registered.
        if (info.PlayerID == LocalDataManager.ID && !isRegisted) { Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@"); return; }
        if (!(aud.isPlaying || isdelay))
        {
            Debuger.Log("收到语音");
            decomplength = 0;
            // A fresh clip is created only when nothing is playing or waiting: 16000 * 7 + 16000 /
            // 4 = 116000 samples at the default rate.
            aud.clip = AudioClip.Create("Mic", curFreq * RTime + curFreq/4, 1, curFreq, false, false);
            StartCoroutine(delayPlay(info.Offset));
        }
        decomplength += info.Datas.Length;
        Loom.RunAsync(() =>
        {
            // A 16000 Hz packet is decoded with the Speex decoder, any other rate with the raw
            // one.
            float[] temp = Byte2Sample(info.Datas, curFreq == 16000);
            Loom.QueueOnMainThread(() =>
            {
                try
                {
                    if (temp != null)
                        aud.clip.SetData(temp, info.Offset);
                }
                catch (System.Exception e)
                {
                    Debuger.Log(e.Message);
                }
            });
        });

    }
    /// <summary>
    /// True during the 0.5-second wait so later packets do not restart the clip.
    /// </summary>
    bool isdelay;

    private System.Collections.IEnumerator delayPlay(int offset)
    {
        isdelay = true;
        // The wait lets several packets fill the clip before playback begins.
        yield return new WaitForSeconds(0.5f);
        if (isRegisted)
        {
            aud.Play();
            // Playback starts at the first packet's offset, not at the clip start.
            aud.timeSamples = offset;
            isdelay = false;
            // Other sounds stay at 30% volume while a voice plays and return to full once it
            // stops.
            SoundManager.instance.setAllVol(0.3f);
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (!aud.isPlaying) 
                {
                    SoundManager.instance.setAllVol(1);
                    TalkingPlayerID = 0;
                    isdelay = false;
                    Debuger.Log("已接收：" + decomplength / 1024f + "KB");
                    yield break;
                }
            }
        }
        // If deregistered during the wait, nothing plays and the flag is cleared.
        isdelay = false;
    }

    public void CloseMic()
    {
        if (Mics.Length > 0)
            Microphone.End(Mics[0]);
    }

    public void StartMic()
    {
        if (Mics.Length > 0)
            RecordClip = Microphone.Start(Mics[0], true, 1, Freq);
    }
}

/// <summary>
/// Passes 16-bit samples through as two bytes each in BitConverter's byte order, so 3 samples give
/// 6 bytes.
/// </summary>
public class MyAudioCodec : MoPhoGames.USpeak.Codec.ICodec
{
    public byte[] Encode(short[] data, BandMode mode)
    {
        // Empty input yields two zero bytes, which decode back to one silent sample.
        if (data == null || data.Length == 0) return new byte[2];
        byte[] datas = new byte[data.Length * 2];
        for (int i = 0; i < data.Length; i++) 
        {
            byte[] tempdatas = System.BitConverter.GetBytes(data[i]);
            datas[i * 2] = tempdatas[0];
            datas[i * 2 + 1] = tempdatas[1];
        }
        return datas;
    }

    public short[] Decode(byte[] data, BandMode mode)
    {
        // Odd-length input yields one silent sample.
        if (data.Length % 2 != 0) return new short[1];
        int datalen = data.Length / 2;
        short[] datas = new short[datalen];
        for (int i = 0; i < datalen; i++)
        {
            byte[] para = new byte[]{data[i*2],data[i*2+1]};
            datas[i] = System.BitConverter.ToInt16(para, 0);
        }
        return datas;
    }
}
