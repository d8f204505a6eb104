/*
 * Lays out a receipt and sends it either to a printer page or to an image file. Callers fill
 * PrnTicketInfoList and the public settings fields. DriverPrintHandle has the
 * PrintPageEventHandler signature and draws, top to bottom, an optional header logo, each
 * non-blank line in the font picked by GetPrnFontModle, an optional bill-number barcode from
 * PrnMakeBarCode, an optional footer logo and blank feed lines, all placed by one running y value.
 * PrintTicketImage instead draws every line in one fixed font onto a white bitmap and saves a
 * cropped copy under the application's img folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;

namespace Models.PrintModels
{
    //打印机驱动打印对象
    [Serializable]
    public class PrnSendDrvInfo : NotificationObject
    {
        private List<PrnTicketInfo> _PrnTicketInfoList;

        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get { return _PrnTicketInfoList; }
            set
            {
                _PrnTicketInfoList = value;
                this.RaisePropertyChanged(() => this.PrnTicketInfoList);
            }
        }//打印单据组装完类

        //小票抬头
        public string HeadLogoUrl = ""; //小票抬头图片路径
        public string EndLogoUrl = "";//小票结尾图片路径
        /// <summary>
        /// The value is parsed inside a try block when printing, so a non-numeric value only skips
        /// the feed lines.
        /// </summary>
        public string FeedingEndLines = "0";//小票走纸走行数
        /// <summary>
        /// The value is parsed with int.Parse wherever a logo is drawn. A non-numeric value there
        /// throws out of DriverPrintHandle, but in the barcode step the exception is swallowed.
        /// </summary>
        public string ReceiptLength = "300"; //小票长度，单位mm

        /// <summary>
        /// Only the value 1 turns on the header logo, the bill-number barcode and the footer logo.
        /// Any other value prints the text lines alone.
        /// </summary>
        public int ReceiptType = 0; //小票类型
        public string sPrnBillNo = "";//打印单号
        public bool bPrnBillNoBarCode = false;//是否打印单号条码
        public bool bPrnBlodFont = false;//打印字体是否为粗体
        //二维码图片
        public string SourceQrcodeURI = "";//源二维码文件地址
        public string SourceQrcodeText = "";//源二维码文件文本内容
        public string TicketQrcodeURI = "";//票据二维码文件地址
        public string TicketQrcodeText = "";//票据二维码文件文本内容
        public PrnSendDrvInfo()
        {
            PrnTicketInfoList = new List<PrnTicketInfo>();
        }
        //打印模式定义开始
        private Font GetPrnFontModle(string familyname, int nsize, int solid, int underliner)
        {
            if (bPrnBlodFont)
            {
                familyname = "微软雅黑";
            }
            Font font = null;
            if (solid == 1)
            {
                font = new Font(familyname, nsize + 3, FontStyle.Bold);
            }
            else
            {
                font = new Font(familyname, nsize, FontStyle.Regular);
            }
            return font;
        }

        /// <summary>
        /// 驱动打印处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverPrintHandle(object sender, PrintPageEventArgs e)
        {
            try
            {
                // A null or empty list leaves the page blank, and no logo or barcode is drawn.
                if (this.PrnTicketInfoList == null || this.PrnTicketInfoList.Count <= 0)
                {
                    return;
                }
                string str = "";
                double y = 0, x = 0;

                int w = 100;int h=100;
                //小票图片获取
                if (System.IO.File.Exists(HeadLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(HeadLogoUrl))
                {
                    // Example: with the default ReceiptLength of "300", len is 1875. It is the
                    // width that logos are clamped to and centred in.
                    int len = (int)(int.Parse(this.ReceiptLength) * 6.25);

                    y += 15;//标题换行

                    System.Drawing.Image img = System.Drawing.Image.FromFile(HeadLogoUrl);
                    //宽度一半
                    w = img.Width;
                    if (w > len)
                    {
                        w = len;//长度一半
                    }
                    h = img.Height;
                    if (h > 200)
                    {
                        h = 200;
                    }                    
                    // Example: a 500x300 logo with len 1875 gives w 500 and h 200, so it is drawn
                    // at x 687, y 15, scaled to 500x200. y then moves to 230.
                    Rectangle rect = new Rectangle((int)Convert.ToInt16((len - w) / 2), (int)y, w, h);
                    e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    img.Dispose();
                    y += h + 15;//图片高度  
                }
                Font font = new Font("宋体", 9, FontStyle.Bold);
                Brush myBrush = new SolidBrush(System.Drawing.Color.Black);

                // The header logo is drawn before this switch, and all text and later images use
                // Display units.
                e.Graphics.PageUnit = GraphicsUnit.Display;
                foreach (PrnTicketInfo row in this.PrnTicketInfoList)
                {
                    str = row.sPrnLineStr;
                    // Blank rows are skipped without moving y, unlike in PrintTicketImage.
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        // Each row's font replaces the previous one, so the old font is disposed
                        // first to release its GDI handle.
                        font.Dispose();
                        font = GetPrnFontModle("宋体",row.iPrnFontNo.Value, row.iSolid.Value, row.iUnderLine.Value);
                        e.Graphics.DrawString(str, font, myBrush, (int)x, (int)y);
                        // Row spacing is the font number plus 10, for example 19 for size 9, even
                        // when the bold font is 3 points larger.
                        y += row.iPrnFontNo.Value+10;
                        x = 0;
                    }
                }
                //单号条形码
                if (this.ReceiptType == 1 && this.bPrnBillNoBarCode && !string.IsNullOrWhiteSpace(this.sPrnBillNo))
                {
                    // Barcode failures are swallowed so that the text already drawn still prints.
                    try
                    {
                        int len = (int)(int.Parse(this.ReceiptLength) * 6.25);

                        y += 10;
                        System.Drawing.Image img = PrnMakeBarCode.GeneratorBar(this.sPrnBillNo);
                        //宽度一半
                        Rectangle rect = new Rectangle((int)Convert.ToInt16((len - 200) / 2), (int)y, 180, 60);
                        e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    }
                    catch
                    {
                    }
                }
                // h is reset so that the feed step below adds the footer logo height only when a
                // footer was drawn, and otherwise just 5.
                h = 0;
                //小票结尾
                if (System.IO.File.Exists(EndLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(EndLogoUrl))
                {
                    y += 20;//标题换行

                    int len = (int)(int.Parse(this.ReceiptLength) * 6.25);

                    y += 5;

                    System.Drawing.Image img = System.Drawing.Image.FromFile(EndLogoUrl);
                    //宽度一半
                    w = img.Width;
                    if (w > len)
                    {
                        w = len;//长度一半
                    }
                    h = img.Height;
                    if (h > 200)
                    {
                        h = 200;
                    }                    
                    Rectangle rect = new Rectangle((int)Convert.ToInt16((len - w) / 2), (int)y, w, h);
                    e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    img.Dispose();
                }
                //换行
                try
                {
                    // Example: FeedingEndLines "3" with no footer moves y by 5 and then by 19
                    // three times. Each pass draws an empty string, so only the page position
                    // grows.
                    if (int.Parse(this.FeedingEndLines) > 0)
                    {
                        //换行
                        y += h+5;
                        for (int i = 0; i < int.Parse(this.FeedingEndLines); i++)
                        {
                            str = "";
                            font.Dispose();
                            font = GetPrnFontModle("宋体", 9, 0, 0);
                            e.Graphics.DrawString(str, font, myBrush, (int)x, (int)y);
                            y += 19;
                            x = 0;
                        }
                    }
                }
                catch
                {
                }
                font.Dispose();
                myBrush.Dispose();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 整单小票模拟画图
        /// </summary>
        public int PrintTicketImage(string filename)
        {
            // Returns -1 for an empty or null list, -2 when the intermediate PNG is missing after
            // saving, and 1 on success.
            if (this.PrnTicketInfoList == null || this.PrnTicketInfoList.Count <= 0)
            {
                return -1;
            }
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string pathFile = baseDirectory + "img";
            string printFilename = pathFile + @"\print_" + filename + ".jpg";
            string readsrtLocation = null;
            string str = "";
            double y = 20, x = 5;
            int len = 400;//图片宽度400
            // A tall 400x10000 canvas holds the lines before the image is cropped to the height
            // actually used.
            System.Drawing.Bitmap bitmap = new Bitmap(len, 10000);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(System.Drawing.Color.White);
            Font font = new Font("宋体", 13);
            Brush myBrush = new SolidBrush(System.Drawing.Color.Black);
            foreach (PrnTicketInfo row in this.PrnTicketInfoList)
            {
                str = row.sPrnLineStr;
                graphics.DrawString(str, font, myBrush, (int)x, (int)y);
                // Every row, blank or not, moves y by 23, and only the first row is drawn at x 5.
                y += 23;
                x = 0;
            }

            // An intermediate PNG file with the same name is deleted first and then written again.
            readsrtLocation = pathFile + @"\print_" + filename + ".png";
            if (File.Exists(readsrtLocation))
            {
                File.Delete(readsrtLocation);
            }
            bitmap.Save(readsrtLocation, System.Drawing.Imaging.ImageFormat.Png);
            graphics.Dispose();
            bitmap.Dispose();
            if (!File.Exists(readsrtLocation))
            {
                return -2;
            }
            System.Drawing.Image image2 = System.Drawing.Image.FromFile(readsrtLocation);
            // Example: three rows end at y 89, so the saved image is 400 by 139 pixels, with 50
            // spare pixels below the last line.
            Rectangle displayRect = new Rectangle(0, 0, len, (int)y + 50);
            System.Drawing.Bitmap bitmap2 = new Bitmap(displayRect.Width, displayRect.Height);
            using (Graphics graphics2 = System.Drawing.Graphics.FromImage(bitmap2))
            {
                graphics2.DrawImage(image2, new Rectangle(0, 0, displayRect.Width, displayRect.Height), displayRect, GraphicsUnit.Pixel);
            }
            if (File.Exists(printFilename))
            {
                File.Delete(printFilename);
            }
            // The cropped image is saved in PNG format at the .jpg path, replacing any earlier
            // file, and the intermediate PNG is then deleted.
            bitmap2.Save(printFilename, System.Drawing.Imaging.ImageFormat.Png);
            bitmap2.Dispose();
            image2.Dispose();
            File.Delete(readsrtLocation);
            return 1;
        }
    }
}
