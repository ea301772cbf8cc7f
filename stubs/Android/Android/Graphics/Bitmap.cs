// Stands in for Android.Graphics.Bitmap and BitmapFactory of Mono.Android. There is no image codec and nothing is
// rasterised here, so a bitmap is its size and config only: BitmapFactory reads the size and type from the file header
// (PNG, JPEG, GIF, BMP, WebP), and Compress writes a transparent PNG of the bitmap's size, PNG being the one encoder
// this host has, whatever format is asked for (BitmapFactory reads the file back by its content, as Android does).
using System;
using System.IO;
using System.IO.Compression;
using Android.Content.Res;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            Width = width; Height = height; BitmapConfig = config;
        }

        public int Width { get; }
        public int Height { get; }
        public Config BitmapConfig { get; }
        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        // The subset (x, y, width, height) of source, scaled by the matrix.
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x < 0 || y < 0 || x + width > source.Width || y + height > source.Height) throw new Java.Lang.IllegalArgumentException("subset out of bounds");
            // Only the matrix's scale is used; Android sizes the result from the whole transformed
            // rectangle, so a rotation changes the size there.
            float sx = m?.ScaleX ?? 1f, sy = m?.ScaleY ?? 1f;
            return new Bitmap(Math.Max(1, (int)Math.Round(width * Math.Abs(sx))), Math.Max(1, (int)Math.Round(height * Math.Abs(sy))), source.BitmapConfig);
        }

        public void Recycle() => IsRecycled = true;

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Android throws IllegalStateException for a recycled bitmap and
            // IllegalArgumentException for a quality outside 0 to 100; quality is not checked
            // here.
            if (IsRecycled) throw new InvalidOperationException("Can't compress a recycled bitmap");
            Png.Write(stream, Width, Height);
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            readonly string name;
            Config(string name) { this.name = name; }
            public static Config Argb8888 { get; } = new Config("ARGB_8888");
            public override string ToString() => name;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            readonly string name;
            CompressFormat(string name) { this.name = name; }
            public static CompressFormat Webp { get; } = new CompressFormat("WEBP");
            public override string ToString() => name;
        }

        static class Png
        {
            static readonly uint[] crcTable = MakeTable();
            static uint[] MakeTable()
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                return t;
            }

            public static void Write(Stream stream, int width, int height)
            {
                stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                var header = new byte[13];
                BE(header, 0, width); BE(header, 4, height);
                header[8] = 8; header[9] = 6; // 8-bit RGBA
                Chunk(stream, "IHDR", header);
                var raw = new MemoryStream();
                using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                {
                    var row = new byte[1 + width * 4];
                    for (int y = 0; y < height; y++) z.Write(row);
                }
                Chunk(stream, "IDAT", raw.ToArray());
                Chunk(stream, "IEND", new byte[0]);
            }

            static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

            static void Chunk(Stream s, string type, byte[] data)
            {
                var len = new byte[4];
                BE(len, 0, data.Length);
                s.Write(len);
                var body = new byte[4 + data.Length];
                for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
                Array.Copy(data, 0, body, 4, data.Length);
                s.Write(body);
                uint crc = 0xFFFFFFFFu;
                foreach (byte b in body) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
                var c = new byte[4];
                BE(c, 0, (int)(crc ^ 0xFFFFFFFFu));
                s.Write(c);
            }
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; } = Bitmap.Config.Argb8888;
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        // Null when the file is missing or not an image; with InJustDecodeBounds only the Out* fields are filled.
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            byte[] head = null;
            try
            {
                // A null path throws here, while Android's DecodeFile catches the failure and
                // returns null.
                using var f = File.OpenRead(pathName);
                // Only the first 64 KiB is read, so a JPEG whose frame marker lies beyond it gives
                // null, where Android reads the whole file.
                head = new byte[(int)Math.Min(f.Length, 65536)];
                int read = 0, n;
                while (read < head.Length && (n = f.Read(head, read, head.Length - read)) > 0) read += n;
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return Decode(head, opts);
        }

        // Drawable resources are the Resources table's: a bitmap drawable gives its bitmap.
        public static Bitmap DecodeResource(Resources res, int id) => (res.GetDrawable(id) as Drawables.BitmapDrawable)?.Bitmap;

        static Bitmap Decode(byte[] head, Options opts)
        {
            if (opts != null) { opts.OutWidth = -1; opts.OutHeight = -1; opts.OutMimeType = null; }
            if (head == null || !ReadHeader(head, out int w, out int h, out string mime)) return null;
            int sample = 1;
            if (opts != null && opts.InSampleSize > 1) while (sample * 2 <= opts.InSampleSize) sample *= 2;
            w = Math.Max(1, w / sample);
            h = Math.Max(1, h / sample);
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; opts.OutMimeType = mime; }
            if (opts != null && opts.InJustDecodeBounds) return null;
            return Bitmap.CreateBitmap(w, h, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888);
        }

        static int BE16(byte[] b, int i) => b[i] << 8 | b[i + 1];
        static int LE16(byte[] b, int i) => b[i] | b[i + 1] << 8;
        static int BE32(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        static int LE32(byte[] b, int i) => b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24;
        static bool Ascii(byte[] b, int i, string s)
        {
            if (b.Length < i + s.Length) return false;
            for (int k = 0; k < s.Length; k++) if (b[i + k] != s[k]) return false;
            return true;
        }

        static bool ReadHeader(byte[] b, out int w, out int h, out string mime)
        {
            w = h = 0; mime = null;
            if (b.Length >= 24 && b[0] == 137 && Ascii(b, 1, "PNG") && Ascii(b, 12, "IHDR")) { w = BE32(b, 16); h = BE32(b, 20); mime = "image/png"; }
            else if (b.Length >= 10 && Ascii(b, 0, "GIF8")) { w = LE16(b, 6); h = LE16(b, 8); mime = "image/gif"; }
            else if (b.Length >= 26 && Ascii(b, 0, "BM")) { w = LE32(b, 18); h = Math.Abs(LE32(b, 22)); mime = "image/bmp"; }
            else if (b.Length >= 30 && Ascii(b, 0, "RIFF") && Ascii(b, 8, "WEBP"))
            {
                mime = "image/webp";
                if (Ascii(b, 12, "VP8 ")) { w = LE16(b, 26) & 0x3FFF; h = LE16(b, 28) & 0x3FFF; }
                else if (Ascii(b, 12, "VP8L")) { int bits = LE32(b, 21); w = (bits & 0x3FFF) + 1; h = ((bits >> 14) & 0x3FFF) + 1; }
                else if (Ascii(b, 12, "VP8X")) { w = (b[24] | b[25] << 8 | b[26] << 16) + 1; h = (b[27] | b[28] << 8 | b[29] << 16) + 1; }
            }
            else if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                // Walk the JPEG segments to the first start-of-frame marker.
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    int marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BE16(b, i + 5); w = BE16(b, i + 7); mime = "image/jpeg";
                        break;
                    }
                    i += 2 + BE16(b, i + 2);
                }
            }
            return mime != null && w > 0 && h > 0;
        }
    }
}
