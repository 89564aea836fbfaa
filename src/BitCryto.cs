using System;

/// <summary>
/// The cipher of the hidden "key" asset. The asset is not shipped, so GameData uses its own
/// placeholder and no decoder is written here.
/// </summary>
public class BitCryto
{
    public BitCryto(short[] key)
    {
    }

    public void Reset()
    {
    }

    public byte Decode(byte b)
    {
        throw new NotSupportedException("BitCryto has no decoder");
    }
}
