/*
 * Holds the settings and ticket lines for one receipt and turns them into output in one of two
 * ways. DriverPrintHandle is a PrintPage handler. It moves down the page with a running Y offset
 * and draws, in order: the head logo, each ticket line (an image or a text line), the bill-number
 * barcode, the QR image with its caption, the end logo and the feed lines. Each block adds its
 * height to that offset, so the order of the blocks sets the layout. PrintTicketImage draws only
 * the line texts onto a tall white bitmap, saves it, then crops it to the used height as a PNG
 * under Files\Printtemp. Both methods stop at once when PrnTicketInfoList is empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace Models.PrintModels
{
    [Serializable]
    public class PrnSendDrvInfo : NotificationObject
    {
        /// <summary>
        /// Only the value 1 turns on the head logo, the bill barcode and the end logo in
        /// DriverPrintHandle; the QR block does not check this field.
        /// </summary>
        public int ReceiptType = 0; //1 小票 2 报表
        public string HeadLogoUrl = "";
        public string EndLogoUrl = "";
        /// <summary>
        /// Parsed with int.Parse each time it is used, so text that is not a number throws inside
        /// the feed-line try and no feed lines are drawn.
        /// </summary>
        public string FeedingEndLines = "0";

        /// <summary>
        /// The barcode is drawn only when this is true, ReceiptType is 1 and sPrnBillNo is not
        /// blank.
        /// </summary>
        public bool bPrnBillNoBarCode = false;
        /// <summary>
        /// When true, CreateFont replaces every requested font name with one fixed font name.
        /// </summary>
        public bool bPrnBlodFont = false;

        private List<PrnTicketInfo> _prnTicketInfoList;

        /// <summary>
        /// Parsed and multiplied by 6.25 to give the drawable width used for clamping and centring,
        /// e.g. "80" gives 500; text that is not a number throws and the outer catch ends the page.
        /// </summary>
        public string ReceiptLength = "80";  //纸张宽度
        public string RepWidth = "80";  //小票宽度
        public string RepHeight = "297"; //小票高度

        /// <summary>
        /// The setter notifies only when the whole list is replaced; adding items to the List
        /// raises nothing.
        /// </summary>
        public List<PrnTicketInfo> PrnTicketInfoList { get { return _prnTicketInfoList; } set { _prnTicketInfoList = value; RaisePropertyChanged("PrnTicketInfoList"); } }

        /// <summary>
        /// Passed to PrnMakeBarCode.GeneratorBar to produce the barcode image.
        /// </summary>
        public string sPrnBillNo = "";

        public string SourceQrcodeURI = "";

        public string SourceQrcodeText = "";

        /// <summary>
        /// Must name an existing image file; it is drawn at a fixed 108x108 with TicketQrcodeText
        /// underneath.
        /// </summary>
        public string TicketQrcodeURI = "";

        public string TicketQrcodeText = "";

        public PrnSendDrvInfo()
        {
            // Starts with an empty list, so the draw methods see Count 0 rather than null before
            // any lines are added.
            PrnTicketInfoList = new List<PrnTicketInfo>();
        }

        /// <summary>
        /// @Custom  新建Font对象
        /// </summary>
        private Font CreateFont(string fontname, int size, int solid, int underline)
        {
            if (bPrnBlodFont)
            {
                fontname = "仿宋";
            }
            Font _font = null;
            // Bold lines are drawn 3 points larger than asked, e.g. size 9 with solid 1 gives 12pt
            // bold, while any other solid value gives regular at the given size.
            if (solid == 1)
            {
                _font = new Font(fontname, size + 3, System.Drawing.FontStyle.Bold);
            }
            else
            {
                _font = new Font(fontname, size, System.Drawing.FontStyle.Regular);
            }
            return _font;
        }

        /* @Custom  热敏打印驱动类绘制小票内容 */
        public void DriverPrintHandle(object sender, PrintPageEventArgs e)
        {
            // Every step runs inside this try with an empty catch, so a bad number, a missing file
            // or a null size ends drawing for the rest of the page without the print job throwing.
            try
            {
                // With no lines nothing is drawn at all, not even the logos or the QR code.
                if (PrnTicketInfoList == null || PrnTicketInfoList.Count <= 0)
                {
                    return;
                }
                //小票单行字符串
                string li_Str = "";

                //绘制 X
                double _left = 0;
                //绘制 Y
                double _top = 0;
                //图片宽度
                int _imgwidth = 100;
                //图片高度
                int _imgheight = 100;

                //打印单据头logo
                if (File.Exists(HeadLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(HeadLogoUrl))
                {
                    //长度/宽度
                    int _width = (int)(int.Parse(ReceiptLength) * 6.25);
                    // Leaves a 15-unit margin above the head logo.
                    _top = _top + 15;
                    //以originalImgPath为路径创建Image对象  
                    Image _img = Image.FromFile(HeadLogoUrl);

                    // The logo is clamped to the paper width and 200 units high, then stretched
                    // into that box, centred by x = (width - imgwidth) / 2; e.g. a 300x250 logo on
                    // 80 paper gives a 300x200 box at x = 100.
                    _imgwidth = _img.Width;
                    if (_imgwidth > _width)
                    {
                        _imgwidth = _width;
                    }
                    _imgheight = _img.Height;
                    if (_imgheight > 200)
                    {
                        _imgheight = 200;
                    }
                    //xDestination, yDestination, widthDestination, heightDestination  
                    Rectangle _ret = new Rectangle((int)Convert.ToInt16((_width - _imgwidth) / 2), (int)_top, _imgwidth, _imgheight);
                    e.Graphics.DrawImage(_img, _ret, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
                    _img.Dispose();
                    // Moves Y below the logo plus a 15-unit gap, so the ticket lines start under
                    // it.
                    _top = _top + _imgheight + 15;
                }

                //打印内容字符串
                Font _font = new Font("", 9, FontStyle.Bold);
                // This brush is shared by the ticket text, the QR caption and the feed lines.
                Brush _brush = new SolidBrush(Color.Black);

                //单位设置为打印机度量衡  
                //很关键，避免同一张e.Graphics在同一张页面打印打出怪异效果
                e.Graphics.PageUnit = GraphicsUnit.Display;
                // Each entry is drawn either as an image (when it carries a logo name) or as a
                // text line, never both.
                foreach (PrnTicketInfo _ticketInfo in PrnTicketInfoList)
                {
                    // A logo name longer than 5 characters is loaded from the Files folder under
                    // the application base directory, at the size given by imagewidth and
                    // imageheigth.
                    if (!string.IsNullOrWhiteSpace(_ticketInfo.sPrnLogoPath) && _ticketInfo.sPrnLogoPath.Length > 5)
                    {
                        //长度/宽度
                        int _width = (int)(int.Parse(ReceiptLength) * 6.25);
                        _top = _top + 15;
                        //以originalImgPath为路径创建Image对象  
                        Image _img = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + @"\Files\" + _ticketInfo.sPrnLogoPath);

                        _imgwidth = _ticketInfo.imagewidth;

                        if (_imgwidth > _width)
                        {
                            _imgwidth = _width;
                        }
                        // Unlike the head and end logos, the height here is used as given and not
                        // clamped to 200.
                        _imgheight = _ticketInfo.imageheigth;
                        //xDestination, yDestination, widthDestination, heightDestination  
                        Rectangle _ret = new Rectangle((int)Convert.ToInt16((_width - _imgwidth) / 2), (int)_top, _imgwidth, _imgheight);
                        e.Graphics.DrawImage(_img, _ret, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
                        _img.Dispose();
                        _top = _top + _imgheight + 15;
                    }
                    else
                    {
                        li_Str = _ticketInfo.sPrnLineStr;
                        // Blank text lines are skipped without moving Y, so they take no vertical
                        // space.
                        if (!string.IsNullOrWhiteSpace(li_Str))
                        {
                            // The Y step is the unbolded font size plus 10, e.g. size 9 moves down
                            // 19 units even when the bold font is drawn 3 points larger; a null
                            // size or weight throws here and the outer catch stops the page.
                            _font.Dispose();
                            _font = CreateFont("", _ticketInfo.iPrnFontNo.Value, _ticketInfo.iSolid.Value, 0);
                            //参数：就是你要打印的字符串，字体大小、左、上
                            e.Graphics.DrawString(li_Str, _font, _brush, (float)_left, (float)_top);
                            //设置下一行打印字体的Y坐标
                            _top = _top + _ticketInfo.iPrnFontNo.Value + 10;
                            _left = 0;
                        }
                    }
                }


                //打印单据条码
                if (ReceiptType == 1 && bPrnBillNoBarCode &&
                    !string.IsNullOrWhiteSpace(sPrnBillNo))
                {
                    // The barcode has its own try, so a failure here skips only the barcode and
                    // the QR code and end logo are still drawn.
                    try
                    {
                        //长度/宽度
                        int _width = (int)(int.Parse(ReceiptLength) * 6.25);
                        _top = _top + 10;
                        Image _img = PrnMakeBarCode.GeneratorBar(sPrnBillNo);

                        //xDestination, yDestination, widthDestination, heightDestination
                        Rectangle _ret = new Rectangle((int)Convert.ToInt16((_width - 200) / 2), (int)_top, 180, 60);

                        e.Graphics.DrawImage(_img, _ret, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
                        _top = _top + 60;
                    }
                    catch
                    {

                    }
                }


                //二维码
                if (!string.IsNullOrWhiteSpace(TicketQrcodeURI) && File.Exists(TicketQrcodeURI))
                {
                    // The caption always uses a fixed 9pt regular font, whatever the ticket lines
                    // used.
                    _font.Dispose();
                    _font = new Font("微软雅黑", 9, FontStyle.Regular);

                    _top = _top + 10;
                    //长度/宽度
                    int _width = (int)(int.Parse(ReceiptLength) * 6.25);
                    //以originalImgPath为路径创建Image对象  
                    Image _img = Image.FromFile(TicketQrcodeURI);

                    // The QR source image is scaled to 108x108 whatever its own size.
                    _imgwidth = 108;
                    _imgheight = 108;
                    //xDestination, yDestination, widthDestination, heightDestination  
                    Rectangle _ret = new Rectangle(
                        (int)Convert.ToInt16((_width - _imgwidth) / 2
                        ), (int)_top,
                        _imgwidth,
                        _imgheight);
                    e.Graphics.DrawImage(_img, _ret, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
                    _img.Dispose();
                    _top = _top + _imgheight + 10;
                    // The caption is placed at x = (width - 170) / 2, e.g. 165 on 80 paper,
                    // directly under the QR image.
                    e.Graphics.DrawString(TicketQrcodeText, _font, _brush, (float)Convert.ToInt16((_width - 170) / 2), (float)_top);
                }

                _imgheight = 0;
                //打印单据底部logo
                if (File.Exists(EndLogoUrl) && ReceiptType == 1 && !string.IsNullOrWhiteSpace(EndLogoUrl))
                {
                    // The end logo sits 25 units below the previous content in total, and is
                    // clamped and centred like the head logo.
                    _top += 20;
                    //长度/宽度
                    int _width = (int)(int.Parse(ReceiptLength) * 6.25);

                    _top = _top + 5;

                    //以originalImgPath为路径创建Image对象  
                    Image _img = Image.FromFile(EndLogoUrl);

                    _imgwidth = _img.Width;
                    if (_imgwidth > _width)
                    {
                        _imgwidth = _width;
                    }
                    _imgheight = _img.Height;
                    if (_imgheight > 200)
                    {
                        _imgheight = 200;
                    }

                    //xDestination, yDestination, widthDestination, heightDestination  
                    Rectangle _ret = new Rectangle((int)Convert.ToInt16((_width - _imgwidth) / 2), (int)_top, _imgwidth, _imgheight);
                    e.Graphics.DrawImage(_img, _ret, 0, 0, _img.Width, _img.Height, GraphicsUnit.Pixel);
                    _img.Dispose();
                }

                //打印单据底部空行打印
                try
                {
                    // The start offset adds _imgheight, the end logo's height (0 if none), and
                    // each feed line then adds 19 units.
                    if (int.Parse(FeedingEndLines) > 0)
                    {
                        _top = _top + _imgheight + 5;
                        for (int i = 0; i < int.Parse(FeedingEndLines); i++)
                        {
                            li_Str = "";
                            _font.Dispose();
                            _font = CreateFont("", 9, 0, 0);
                            e.Graphics.DrawString(li_Str, _font, _brush, (float)_left, (float)_top);
                            _top = _top + 19;
                            _left = 0;
                        }
                    }
                }
                catch
                {

                }
                _font.Dispose();
                _brush.Dispose();

            }
            catch
            {

            }
        }


        /* @Custom  打印小票，移动热敏打印机Image画打印内容 */
        public int PrintTicketImage(string filename)
        {
            // Returns -1 for no lines, -2 when the first PNG was not written and 1 on success.
            if (PrnTicketInfoList == null || PrnTicketInfoList.Count <= 0)
            {
                return -1;
            }
            // The Printtemp folder under Files must already exist, since Bitmap.Save throws for a
            // missing directory and this method has no catch.
            string imgUrl = AppDomain.CurrentDomain.BaseDirectory + @"Files";

            //最终打印的图片路径
            string strPrnTempPath = imgUrl + @"\Printtemp\" + filename + @".png"; 

            string li_Str = ""; //单行内容
            //绘制意见参数默认值
            double _left = 5;
            // The first line starts at (5, 20); every later line starts at x = 0.
            double _top = 20;

            //空白图片的宽、高,请根据热敏打印机纸张规格修改宽、高
            int imgheight = 400;
            // Bitmap takes width then height, so the canvas is 400 wide and 10000 tall.
            int imgwidth = 10000;
            //定义一张自定义大小的图   
            Bitmap _bitmap = new Bitmap(imgheight, imgwidth);
            //创建绘图对象  
            Graphics _g = Graphics.FromImage(_bitmap);
            //将背景清空为白色  
            _g.Clear(Color.White);
            //用宋体13号黑色字体打印文字  
            Font _font = new Font("宋体", 13);
            //画刷  
            Brush _brush = new SolidBrush(Color.Black);
            // Every line moves down 23 pixels whatever its text, and the crop keeps 50 pixels
            // below the last line; e.g. 10 lines end at Y = 250, giving a 400x300 result.
            foreach (PrnTicketInfo lin in PrnTicketInfoList)
            {
                li_Str = lin.sPrnLineStr;
                _g.DrawString(li_Str, _font, _brush, (float)_left, (float)_top);
                _top += 23;
                _left = 0;
            }

            //另存为Png  
            string strRealPath = imgUrl + @"\Printtemp\" + filename + @"_r.png";

            // Deleting first makes the Exists check after Save reflect only this save.
            if (System.IO.File.Exists(strRealPath))
            {
                System.IO.File.Delete(strRealPath);
            }
            _bitmap.Save(strRealPath, System.Drawing.Imaging.ImageFormat.Png);
            _g.Dispose();
            _font.Dispose();
            _brush.Dispose();
            _bitmap.Dispose();
            // Reports -2 instead of going on to crop a file that was not written.
            if (!System.IO.File.Exists(strRealPath))
            {
                return -2;
            }

            //原始图片  
            Image _img = Image.FromFile(strRealPath);

            //原始图片中需要截取部分的坐标（左上角坐标，宽和高）  
            Rectangle _rec = new Rectangle(0, 0, imgheight, (int)_top + 50);

            //生成新图片  
            Bitmap _oldbitmap = new Bitmap(_rec.Width, _rec.Height);

            //创建绘图对象  
            Graphics _oldgc = Graphics.FromImage(_oldbitmap);
            //截取原图相应区域写入新图片  
            _oldgc.DrawImage(_img, new Rectangle(0, 0, _rec.Width, _rec.Height), _rec, GraphicsUnit.Pixel);

            /*最终打印的图片存储位置*/
            if (System.IO.File.Exists(strPrnTempPath))
            {
                System.IO.File.Delete(strPrnTempPath);
            }
            _oldbitmap.Save(strPrnTempPath, System.Drawing.Imaging.ImageFormat.Png);
            _oldgc.Dispose();
            _oldbitmap.Dispose();
            // Image.FromFile keeps the file locked until it is disposed, so this must come before
            // the temporary file is deleted.
            _img.Dispose();

            //释放资源  
            System.IO.File.Delete(strRealPath);

            // Only the cropped PNG at strPrnTempPath is left on disk.
            return 1;
        }
    }
}
