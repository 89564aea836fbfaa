/*
 * Each frame, Update takes every datagram queued by P2PMessageManager, reads its tag byte and
 * hands the rest to MicPhoneCenter. Init starts the receiving, and tags other than the three
 * handled are skipped.
 */
using UnityEngine;

/// <summary>
/// Hands the voice datagrams to MicPhoneCenter on the main thread.
/// </summary>
public class P2PWorkUpdate : MonoBehaviour
{
    public static P2PWorkUpdate instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        P2PMessageManager.Instance.Init();
    }

    void Update()
    {
        byte[] data;
        // The loop runs until the queue is empty, so all datagrams that arrived since the last
        // frame are handled in this Update.
        while ((data = P2PMessageManager.Instance.GetMessage()) != null)
        {
            P2PReadStream stream = new P2PReadStream(data);
            byte protocal = stream.ReadProtocal();
            switch (protocal)
            {
                // The stream is already past the tag byte, so OnRegisterMic reads from the data
                // that follows it.
                case P2PProtocal.RegisterMic:
                    MicPhoneCenter.instance.OnRegisterMic(stream);
                    break;
                case P2PProtocal.MicSamples:
                case P2PProtocal.MicSamples2:
                    P2PMicInfo info = new P2PMicInfo();
                    info.Read(stream);
                    // MicSamples are raw 8 kHz PCM (OldAudioDecoder); MicSamples2 take the Speex default.
                    if (protocal == P2PProtocal.MicSamples)
                        MicPhoneCenter.instance.ReceiveMic(info, MicPhoneCenter.Freq);
                    else
                        MicPhoneCenter.instance.ReceiveMic(info);
                    break;
            }
        }
    }
}
