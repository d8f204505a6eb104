/*
 * Renders text as System.Drawing images with ZXing, either as a QR code or as a Code 128 barcode.
 * Both methods keep no state and build a new BarcodeWriter on each call. DriverPrintHandle in
 * PrnSendDrvInfo calls GeneratorBar to draw the bill number.
 */
using ZXing;
using ZXing.Common;
using System.Drawing;

namespace Models.PrintModels
{
   public static class PrnMakeBarCode
    {
        /// <summary>  
        /// 生成二维码  
        /// </summary>  
        /// <param name="msg"></param>  
        /// <returns></returns>  
        public static Image GeneratorQR(string msg)
        {
            BarcodeWriter barCodeWriter = new BarcodeWriter();
            barCodeWriter.Format = BarcodeFormat.QR_CODE;
            // The UTF-8 hint lets non-ASCII text such as Chinese be encoded, and level H is the
            // highest QR error-correction level, so the code still scans when part of it is
            // damaged.
            barCodeWriter.Options.Hints.Add(EncodeHintType.CHARACTER_SET, "UTF-8");//支持中文  
            barCodeWriter.Options.Hints.Add(EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H);//容错级别   
            int heigthWidth = 256;
            barCodeWriter.Options.Height = heigthWidth;
            barCodeWriter.Options.Width = heigthWidth;
            barCodeWriter.Options.Margin = 0;//白边  
            // Encode builds the module matrix from msg, and Write renders that matrix at the
            // 256-pixel size set above.
            BitMatrix bitMatrix = barCodeWriter.Encode(msg);
            return barCodeWriter.Write(bitMatrix);
        }
        /// <summary>  
        /// 生成条形码  
        /// </summary>  
        /// <param name="msg">内容</param>  
        /// <returns></returns>  
        public static System.Drawing.Image GeneratorBar(string msg)
        {
            // With PureBarcode false, ZXing also prints the encoded text under the bars inside the
            // 150 by 60 image.
            EncodingOptions options = new EncodingOptions()
            {
                Width = 150,
                Height = 60,
                PureBarcode = false
            };
            BarcodeWriter bw = new BarcodeWriter();
            bw.Options = options;
            bw.Format = ZXing.BarcodeFormat.CODE_128;//条形码编码类型  
            return bw.Write(msg);
        } 
    }
}
