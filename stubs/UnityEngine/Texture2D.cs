// Stand-in for the Unity engine: Texture2D and its PNG conversion. Nothing is rendered, so a texture's
// pixels are blank unless it was loaded from an image, and it encodes to a real PNG of its size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGB24 = 3
    }

    public class Texture2D : Texture
    {
        internal byte[] _png;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mip chain are ignored; only the size is kept, where Unity allocates
            // pixels of that format.
            this.width = width;
            this.height = height;
        }

        // Reads from the screen, where nothing is drawn.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Unity copies the screen rectangle into the texture; here the arguments are ignored,
            // and any loaded image is dropped so the PNG comes out blank.
            _png = null;
        }

        public void Apply()
        {
        }
    }

    public static class ImageConversion
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex._png != null)
            {
                return (byte[])tex._png.Clone();
            }
            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] header = new byte[13];
            WriteInt(header, 0, tex.width);
            WriteInt(header, 4, tex.height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + tex.width * 4];
                for (int y = 0; y < tex.height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Takes a PNG's size and keeps the image; other data is refused.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Unity also decodes JPG data; here anything without the PNG signature returns false
            // and leaves the texture unchanged.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(Signature))
            {
                return false;
            }
            tex.width = ReadInt(data, 16);
            tex.height = ReadInt(data, 20);
            tex._png = (byte[])data.Clone();
            return true;
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteInt(length, 0, data.Length);
            png.Write(length, 0, 4);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            png.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(body));
            png.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFF;
        }

        private static void WriteInt(byte[] target, int offset, int value)
        {
            target[offset] = (byte)(value >> 24);
            target[offset + 1] = (byte)(value >> 16);
            target[offset + 2] = (byte)(value >> 8);
            target[offset + 3] = (byte)value;
        }

        private static int ReadInt(byte[] source, int offset)
        {
            return (source[offset] << 24) | (source[offset + 1] << 16) | (source[offset + 2] << 8) | source[offset + 3];
        }
    }
}
