/*
 * Renders text as printable images with ZXing: either a 256-pixel square QR code or a 150 by 60
 * Code 128 barcode, each returned as a System.Drawing image.
 */
using System;
using System.Drawing;
using System.Windows;
using ZXing;
using ZXing.Common;

namespace Models.PrintModels
{
    public static class PrnMakeBarCode
    {
        public static Image GeneratorQR(String msg)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            // A new writer on every call brings a fresh hint dictionary, so these Add calls never
            // meet an existing key; level H lets the code survive the most damage.
            writer.Options.Hints.Add(EncodeHintType.CHARACTER_SET, G5Cv3T8ImCH4qJqV2IW5.CYMtGC8IBrO3bE4kvZTG.JwA8IZe2npe(501959223 ^ 501969215));
            writer.Options.Hints.Add(EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H);
            int size = 256;
            writer.Options.Height = size;
            writer.Options.Width = size;
            writer.Options.Margin = 0;
            var bitMatrix = writer.Encode(msg);
            return writer.Write(bitMatrix);
        }

        public static Image GeneratorBar(String msg)
        {
            EncodingOptions options = new EncodingOptions
            {
                Width = 150,
                Height = 60,
                PureBarcode = false
            };
            BarcodeWriter writer = new BarcodeWriter() { Options = options, Format = BarcodeFormat.CODE_128 };
            return writer.Write(msg);
        }
    }
}
