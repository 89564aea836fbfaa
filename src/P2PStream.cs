/*
 * P2PWriteStream fills a memory buffer for one datagram, and P2PReadStream reads a received
 * datagram back. Every value on the read side must be read in the order it was written. The
 * protocol byte goes first, so the reader calls ReadProtocal before the data. P2PMicInfo keeps
 * both orders in step for its own fields.
 */
using System.IO;

/// <summary>
/// Voice datagram writer: a protocol byte, then little-endian values; byte arrays carry an int length.
/// </summary>
public class P2PWriteStream
{
    private MemoryStream ms = new MemoryStream();
    private BinaryWriter writer;

    public P2PWriteStream()
    {
        writer = new BinaryWriter(ms);
    }

    public void WriteProtocal(byte protocal) { writer.Write(protocal); }
    public void WriteULong(ulong v) { writer.Write(v); }
    public void WriteUInt(uint v) { writer.Write(v); }
    public void WriteInt(int v) { writer.Write(v); }
    public void WriteBytes(byte[] v)
    {
        // The length is a 4-byte int, so 3 bytes of data go out as 7.
        writer.Write(v.Length);
        writer.Write(v);
    }
    public void WriteData(P2PStreamData data) { data.Write(this); }
    /// <summary>
    /// This returns everything written so far, and the stream can still take more writes.
    /// </summary>
    public byte[] ToArray() { return ms.ToArray(); }
}

public class P2PReadStream
{
    private BinaryReader reader;

    public P2PReadStream(byte[] data)
    {
        reader = new BinaryReader(new MemoryStream(data));
    }

    public byte ReadProtocal() { return reader.ReadByte(); }
    public ulong ReadULong() { return reader.ReadUInt64(); }
    public uint ReadUInt() { return reader.ReadUInt32(); }
    public int ReadInt() { return reader.ReadInt32(); }
    /// <summary>
    /// The length comes first; if the datagram ends early, BinaryReader gives back fewer bytes
    /// rather than throwing.
    /// </summary>
    public byte[] ReadBytes() { return reader.ReadBytes(reader.ReadInt32()); }
}

/// <summary>
/// One piece of a speaker's recording: Offset is its sample position in the clip, Datas the encoded samples.
/// </summary>
public class P2PMicInfo : P2PStreamData
{
    public ulong PlayerID;
    public int Index;
    public int Offset;
    public byte[] Datas;

    public P2PMicInfo() { }

    public P2PMicInfo(ulong playerId, int index, int offset, byte[] datas)
    {
        PlayerID = playerId;
        Index = index;
        Offset = offset;
        Datas = datas;
    }

    /// <summary>
    /// The layout is an 8-byte id, a 4-byte index, a 4-byte offset, a 4-byte length and then the
    /// samples, which is 20 bytes plus the payload. Read takes them back in the same order.
    /// </summary>
    public void Write(P2PWriteStream stream)
    {
        stream.WriteULong(PlayerID);
        stream.WriteInt(Index);
        stream.WriteInt(Offset);
        stream.WriteBytes(Datas);
    }

    public void Read(P2PReadStream stream)
    {
        PlayerID = stream.ReadULong();
        Index = stream.ReadInt();
        Offset = stream.ReadInt();
        Datas = stream.ReadBytes();
    }
}
