// Stand-in for the USpeak codec API (MoPhoGames.USpeak.Codec); no Speex codec is served, so SpeexCodec carries PCM16 little-endian.
namespace MoPhoGames.USpeak.Codec
{
    public enum BandMode
    {
        Narrow,
        Wide,
        UltraWide
    }

    public interface ICodec
    {
        byte[] Encode(short[] data, BandMode mode);
        short[] Decode(byte[] data, BandMode mode);
    }

    public class SpeexCodec : ICodec
    {
        /// <summary>
        /// The band mode is ignored, unlike in a Speex encoder, and each sample takes two bytes: 3
        /// samples give 6 bytes.
        /// </summary>
        public byte[] Encode(short[] data, BandMode mode)
        {
            byte[] bytes = new byte[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                bytes[i * 2] = (byte)data[i];
                bytes[i * 2 + 1] = (byte)(data[i] >> 8);
            }
            return bytes;
        }

        public short[] Decode(byte[] data, BandMode mode)
        {
            short[] samples = new short[data.Length / 2];
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = (short)(data[i * 2] | data[i * 2 + 1] << 8);
            }
            return samples;
        }
    }
}
