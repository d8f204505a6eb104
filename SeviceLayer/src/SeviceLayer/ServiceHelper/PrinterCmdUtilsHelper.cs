/*
 * ESC/POS command bytes for receipt printers (init, font size, line feed, cut, beep, raster
 * images) and the raw send of a command to a Windows printer queue. Only the members the
 * printing code calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace SeviceLayer.ServiceHelper
{
    public static class PrinterCmdUtilsHelper
    {
        public const byte ESC = 0x1B, FS = 0x1C, GS = 0x1D;

        /// <summary>ESC @: reset the printer.</summary>
        public static byte[] init_printer() { return new byte[] { ESC, 0x40 }; }

        /// <summary>ESC d n: print and feed n lines.</summary>
        public static byte[] nextLine(int lineNum) { return new byte[] { ESC, 0x64, (byte)Math.Max(0, Math.Min(255, lineNum)) }; }

        /// <summary>GS V 66 0: feed to the cutter and cut partially.</summary>
        public static byte[] feedPaperCutPartial() { return new byte[] { GS, 0x56, 0x42, 0x00 }; }

        /// <summary>For printers without the feed-and-cut form: ESC d 3, then GS V 1 (partial cut).</summary>
        public static byte[] XinYefeedPaperCutPartial() { return new byte[] { ESC, 0x64, 0x03, GS, 0x56, 0x01 }; }

        /// <summary>GS ! n: character size, times 0..7 in both width and height.</summary>
        public static byte[] fontSetTimes(int times)
        {
            int t = Math.Max(0, Math.Min(7, times));
            return new byte[] { GS, 0x21, (byte)((t << 4) | t) };
        }

        /// <summary>ESC ! n on 58 mm printers: double width and height for any size above 0.</summary>
        public static byte[] fontSetTimes58(int times) { return new byte[] { ESC, 0x21, (byte)(times > 0 ? 0x30 : 0x00) }; }

        /// <summary>FS ! n: double width and height of Chinese characters for any size above 0.</summary>
        public static byte[] ZhenDaCHNfontSetTimes(int times) { return new byte[] { FS, 0x21, (byte)(times > 0 ? 0x0C : 0x00) }; }

        /// <summary>ESC ! n: double width and height of ASCII characters for any size above 0.</summary>
        public static byte[] ZhenDaENfontSetTimes(int times) { return fontSetTimes58(times); }

        /// <summary>GS ! n limited to double size.</summary>
        public static byte[] YanKefontSetTimes(int times) { return fontSetTimes(times > 0 ? 1 : 0); }

        /// <summary>ESC C: the buzzer command; the caller appends count, time and mode.</summary>
        public static byte[] GetBeepCmd() { return new byte[] { ESC, 0x43 }; }

        public static byte[] byteMerger(List<byte[]> byteList)
        {
            var all = new List<byte>();
            foreach (byte[] b in byteList)
            {
                if (b != null) all.AddRange(b);
            }
            return all.ToArray();
        }

        /// <summary>GS v 0: the image as a raster bit image, dark pixels printed.</summary>
        public static byte[] bmpToByte(Bitmap bmp)
        {
            int widthBytes = (bmp.Width + 7) / 8;
            var data = new List<byte> { GS, 0x76, 0x30, 0x00, (byte)(widthBytes % 256), (byte)(widthBytes / 256), (byte)(bmp.Height % 256), (byte)(bmp.Height / 256) };
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int xb = 0; xb < widthBytes; xb++)
                {
                    byte b = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = xb * 8 + bit;
                        if (x >= bmp.Width) continue;
                        Color c = bmp.GetPixel(x, y);
                        if (c.A > 127 && (c.R * 299 + c.G * 587 + c.B * 114) / 1000 < 128) b |= (byte)(0x80 >> bit);
                    }
                    data.Add(b);
                }
            }
            return data.ToArray();
        }

        /// <summary>A QR code image on an 80 mm printer (at most 576 dots wide).</summary>
        public static byte[] qrCodeBmpToByte(Bitmap bmp) { return bmpToByte(FitWidth(bmp, 576)); }

        /// <summary>A QR code image on a 58 mm printer (at most 384 dots wide).</summary>
        public static byte[] qrCodeBmpToByte58(Bitmap bmp) { return bmpToByte(FitWidth(bmp, 384)); }

        private static Bitmap FitWidth(Bitmap bmp, int maxWidth)
        {
            if (bmp.Width <= maxWidth) return bmp;
            return new Bitmap(bmp, maxWidth, bmp.Height * maxWidth / bmp.Width);
        }

        /// <summary>"1B 70 00 3C" (separators allowed) to bytes.</summary>
        public static byte[] StrToToHexByte(string hexString)
        {
            hexString = (hexString ?? "").Replace(" ", "").Replace(",", "");
            if (hexString.Length % 2 != 0) hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
            return returnBytes;
        }

        /// <summary>Sends the command bytes to the named printer queue.</summary>
        public static bool sendCmdToPrint(string printerName, byte[] cmd, Encoding encoding)
        {
            return RawPrinterHelper.SendBytesToPrinter(printerName, cmd);
        }
    }
}
