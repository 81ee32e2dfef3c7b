// Stand-in for the game's server, which cannot be had: the image it serves for a shared page,
// a 2x2 RGB PNG built by a minimal encoder (zlib from the framework, CRC-32 by hand).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
    public static class Png
    {
        public static byte[] TwoByTwo()
        {
            // Each row: filter byte 0, then two RGB pixels.
            byte[] raw = { 0, 255, 0, 0, 0, 255, 0, 0, 0, 0, 255, 255, 255, 255 };
            MemoryStream idat = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(idat, CompressionLevel.Optimal, true))
                zlib.Write(raw, 0, raw.Length);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            // width 2, height 2, bit depth 8, colour type 2 (RGB)
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 2, 0, 0, 0, 2, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(MemoryStream output, string type, byte[] data)
        {
            MemoryStream body = new MemoryStream();
            body.Write(Encoding.ASCII.GetBytes(type));
            body.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body.ToArray())
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteUInt(output, (uint)data.Length);
            output.Write(body.ToArray());
            WriteUInt(output, ~crc);
        }

        static void WriteUInt(MemoryStream output, uint value)
        {
            output.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
