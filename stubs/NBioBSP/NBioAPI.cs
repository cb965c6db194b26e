// Stand-in for Nitgen's eNBioBSP SDK (NITGEN.SDK.NBioBSP.dll) and its eNBioScan-C1 reader, which
// can't be had here: written from what NitgenClient's Scanner calls, not from Nitgen's SDK.
// The finger on the reader is a 260 x 330 8-bit grayscale raw image file named by the environment
// variable NBIOBSP_FINGER_IMAGE; the device does not open while it is unset. Quality is the image's
// contrast, NFIQ follows from it, the ISO template holds the image's 5 x 5 block means behind an FMR
// header, and a match scores the correlation of two templates from 0 to 100000. The ISO image and
// the WSQ only wrap the raw image behind a FIR header and a WSQ start marker: nothing is compressed.
namespace NITGEN.SDK.NBioBSP
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public class NBioAPI
    {
        public const uint NONE = 0;
        public const uint DEVICE_OPEN_FAIL = 0x101;
        public const uint CAPTURE_TIMEOUT = 0x204;
        public const uint INVALID_TEMPLATE = 0x301;
        public const string FingerVariable = "NBIOBSP_FINGER_IMAGE";
        private const int Width = 260;
        private const int Height = 330;
        private const int Block = 5;
        private static readonly byte[] FmrHeader = Wrap(Encoding.ASCII.GetBytes("FMR\0 20\0"), new byte[0]);

        public static string GetErrorDescription(uint errorCode)
        {
            switch (errorCode)
            {
                case NONE:
                    return "Success";
                case DEVICE_OPEN_FAIL:
                    return "Device open failed: " + FingerVariable + " is not set";
                case CAPTURE_TIMEOUT:
                    return "Capture timed out";
                default:
                    return "Invalid template";
            }
        }

        public uint OpenDevice()
        {
            return Environment.GetEnvironmentVariable(FingerVariable) == null ? DEVICE_OPEN_FAIL : NONE;
        }

        public string GetSerialNo()
        {
            return "NBIOBSP-STANDIN";
        }

        public uint Capture(int quality, int timeout, out byte[] rawImage, out int imageQuality)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (true)
            {
                string path = Environment.GetEnvironmentVariable(FingerVariable);
                rawImage = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                imageQuality = rawImage.Length == Width * Height ? GetQuality(rawImage) : -1;
                if (imageQuality >= quality)
                {
                    return NONE;
                }
                if (DateTime.Now >= end)
                {
                    return CAPTURE_TIMEOUT;
                }
                Thread.Sleep(100);
            }
        }

        public int GetNfiq(byte[] rawImage)
        {
            return 1 + (100 - GetQuality(rawImage)) / 25;
        }

        public byte[] GetBmp(byte[] rawImage)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                int offset = 14 + 40 + 256 * 4;
                writer.Write(Encoding.ASCII.GetBytes("BM"));
                writer.Write(offset + rawImage.Length);
                writer.Write(0);
                writer.Write(offset);
                writer.Write(40);
                writer.Write(Width);
                writer.Write(Height);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(0);
                writer.Write(rawImage.Length);
                writer.Write(0);
                writer.Write(0);
                writer.Write(256);
                writer.Write(0);
                for (int i = 0; i < 256; i++)
                {
                    writer.Write(i * 0x010101);
                }
                for (int y = Height - 1; y >= 0; y--)
                {
                    writer.Write(rawImage, y * Width, Width);
                }
                return stream.ToArray();
            }
        }

        public byte[] GetIsoTemplate(byte[] rawImage)
        {
            int columns = Width / Block;
            byte[] features = new byte[columns * (Height / Block)];
            for (int i = 0; i < features.Length; i++)
            {
                int sum = 0;
                for (int y = i / columns * Block; y < i / columns * Block + Block; y++)
                {
                    for (int x = i % columns * Block; x < i % columns * Block + Block; x++)
                    {
                        sum += rawImage[y * Width + x];
                    }
                }
                features[i] = (byte)(sum / (Block * Block));
            }
            return FmrHeader.Concat(features).ToArray();
        }

        public byte[] GetIsoImage(byte[] rawImage)
        {
            return Wrap(Encoding.ASCII.GetBytes("FIR\0 10\0"), rawImage);
        }

        public byte[] GetWsq(byte[] rawImage)
        {
            return Wrap(new byte[] { 0xFF, 0xA0 }, rawImage);
        }

        public uint MatchIso(byte[] probeTemplate, byte[] galleryTemplate, out int score)
        {
            score = 0;
            int length = FmrHeader.Length + (Width / Block) * (Height / Block);
            if (probeTemplate.Length != length || galleryTemplate.Length != length
                || !probeTemplate.Take(FmrHeader.Length).SequenceEqual(FmrHeader)
                || !galleryTemplate.Take(FmrHeader.Length).SequenceEqual(FmrHeader))
            {
                return INVALID_TEMPLATE;
            }
            double[] probe = Centered(probeTemplate.Skip(FmrHeader.Length));
            double[] gallery = Centered(galleryTemplate.Skip(FmrHeader.Length));
            double norm = Math.Sqrt(probe.Sum(p => p * p) * gallery.Sum(g => g * g));
            double correlation = norm == 0 ? 0 : probe.Zip(gallery, (p, g) => p * g).Sum() / norm;
            score = (int)Math.Round(Math.Max(0, correlation) * 100000);
            return NONE;
        }

        private static int GetQuality(byte[] rawImage)
        {
            double[] pixels = Centered(rawImage);
            return Math.Min(100, (int)(2 * Math.Sqrt(pixels.Sum(p => p * p) / pixels.Length)));
        }

        private static double[] Centered(System.Collections.Generic.IEnumerable<byte> values)
        {
            double[] centered = values.Select(v => (double)v).ToArray();
            double mean = centered.Average();
            return centered.Select(v => v - mean).ToArray();
        }

        private static byte[] Wrap(byte[] header, byte[] body)
        {
            return header.Concat(new byte[] { Width >> 8, Width & 0xFF, Height >> 8, Height & 0xFF }).Concat(body).ToArray();
        }
    }
}
