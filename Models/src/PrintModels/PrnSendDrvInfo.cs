/*
 * Holds one receipt's content and layout settings, and draws it for printing or into a saved
 * image. The receipt items in PrnTicketInfoList are walked top to bottom, with a running vertical
 * offset that each item moves down by its height. DriverLabelPrintHandle and DriverPrintHandle
 * both have the PrintPageEventArgs signature of a PrintPage event handler, and each draws the
 * whole list on one page. PrintTicketImage draws only the text lines into a bitmap and writes it
 * to a file. Page sizes, logo paths and the end feed count are held as strings and parsed with
 * int.Parse during drawing.
 */
using System;
using System.Collections.Generic;

namespace Models.PrintModels
{
    /// <summary>
    /// 发送驱动小票信息
    /// </summary>
    [Serializable]
    public class PrnSendDrvInfo : NotificationObject
    {
        /// <summary>
        /// Backing list for PrnTicketInfoList. Each item is either a logo (a non-blank sPrnLogoPath
        /// longer than five characters) or a text line.
        /// </summary>
        private List<PrnTicketInfo> _PrnTicketInfoList;
        /// <summary>
        /// DriverPrintHandle draws the head logo, end logo and bill-number barcode only when this
        /// is 1. DriverLabelPrintHandle does not read it.
        /// </summary>
        public int ReceiptType;
        /// <summary>
        /// Together with ReceiptType 1 and a non-blank sPrnBillNo, this turns on the barcode in
        /// DriverPrintHandle.
        /// </summary>
        public bool bPrnBillNoBarCode;
        /// <summary>
        /// When true, InitFont replaces whatever font name it is given with "Songti SC".
        /// </summary>
        public bool bPrnBlodFont;
        /// <summary>
        /// The setter raises a change notification. The constructor assigns an empty list through
        /// it, so a new instance never starts with a null list.
        /// </summary>
        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get { return _PrnTicketInfoList; }
            set
            {
                _PrnTicketInfoList = value;
                this.RaisePropertyChanged("PrnTicketInfoList");
            }
        }
        //首部图片
        public string HeadLogoUrl = "";
        //尾部图片
        public string EndLogoUrl = "";
        /// <summary>
        /// 末尾进纸行数
        /// </summary>
        public string FeedingEndLines = "5";
        /// <summary>
        /// 小票长度 单位英寸
        /// </summary>
        public string ReceiptLength = "3";
        /// <summary>
        /// 小票打印纸宽度 58 80
        /// </summary>
        public string RepWidth = "58";
        /// <summary>
        /// 小票打印纸高度
        /// </summary>
        public string RepHeight = "48";
        //无线小票需要（小票条码）
        public string sPrnBillNo = "";
        //无线小票需要（来源二维码URI）
        public string SourceQrcodeURI = "";
        //无线小票需要（来源二维码文本）
        public string SourceQrcodeText = "";
        //无线小票需要（优惠券二维码URI）
        public string TicketQrcodeURI = "";
        //无线小票需要（优惠券二维码文本）
        public string TicketQrcodeText = "";

        public PrnSendDrvInfo()
        {
            PrnTicketInfoList = new List<PrnTicketInfo>();
        }

        /// <summary>
        /// Builds the font for one DriverPrintHandle text line. A solid value of 1 gives bold at
        /// fontsize + 3, so 9 becomes 12. Any other value gives regular at fontsize. The underline
        /// argument is not read.
        /// </summary>
        private System.Drawing.Font InitFont(string fontname, int fontsize, int solid, int underline)
        {
            if (bPrnBlodFont)
            {
                fontname = "Songti SC";
            }
            System.Drawing.Font font = null;
            if (solid == 1)
            {
                font = new System.Drawing.Font(fontname, fontsize + 3, System.Drawing.FontStyle.Bold);
            }
            else
            {
                font = new System.Drawing.Font(fontname, fontsize, System.Drawing.FontStyle.Regular);
            }
            return font;
        }

        /// <summary>
        /// 打印事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverLabelPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Any exception in this method, such as a failed int.Parse or a missing image file, is
            // caught here, ends drawing for the page and is passed on to the caller.
            try
            {
                if (PrnTicketInfoList == null || PrnTicketInfoList.Count <= 0)
                {
                    return;
                }
                // The 12pt bold font is used for rows with iSolid 1 and the 9pt regular font for
                // all other rows. Both are created once per page.
                System.Drawing.Font font1 = new System.Drawing.Font("宋体", 12, System.Drawing.FontStyle.Bold);
                System.Drawing.Font font = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Regular);
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                //画线笔
                System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black);
                System.Drawing.Point startPoint = new System.Drawing.Point(10, 10);

                System.Drawing.StringFormat sfLeft = new System.Drawing.StringFormat();
                sfLeft.LineAlignment = System.Drawing.StringAlignment.Near;
                sfLeft.Alignment = System.Drawing.StringAlignment.Near;

                System.Drawing.StringFormat sfCenter = new System.Drawing.StringFormat();
                sfCenter.LineAlignment = System.Drawing.StringAlignment.Center;
                sfCenter.Alignment = System.Drawing.StringAlignment.Center;

                System.Drawing.StringFormat sfRight = new System.Drawing.StringFormat();
                sfRight.LineAlignment = System.Drawing.StringAlignment.Far;
                sfRight.Alignment = System.Drawing.StringAlignment.Far;

                // The vertical offset runs top to bottom. The left offset stays 0, so every text
                // rectangle starts at the left edge.
                float iTopPosition = 0;
                float iLeftPosition = 0;
                float fpercentage = 3.25f;
                float fpercentage6 = 3.25f;
                int iFontHeight = 5;
                int iFontHeight2 = 12;
                // Text width derived from paper width. With RepWidth "58": 58 * 3.25 = 188.5,
                // truncated to 188, plus 30 gives 218.
                int iLineWidth = (int)(int.Parse(this.RepWidth) * fpercentage) + 30;
                string strPrint = "";
                int imagewidth = 100;
                int imageheigth = 100;
                //打印头图片
                if (System.IO.File.Exists(this.HeadLogoUrl) && !string.IsNullOrWhiteSpace(this.HeadLogoUrl))
                {
                    // The head logo is clipped to the line width and to 200 high. The offset then
                    // moves past it with 15 units of padding above and below.
                    iTopPosition += 15;
                    System.Drawing.Image img1 = System.Drawing.Image.FromFile(this.HeadLogoUrl);
                    imagewidth = img1.Width;
                    if (imagewidth > iLineWidth)
                    {
                        imagewidth = iLineWidth;
                    }
                    imageheigth = img1.Height;
                    if (imageheigth > 200)
                    {
                        imageheigth = 200;
                    }
                    System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                    e.Graphics.DrawImage(img1, rect1, 0, 0, img1.Width, img1.Height, System.Drawing.GraphicsUnit.Pixel);
                    img1.Dispose();
                    iTopPosition = iTopPosition + imageheigth + 15;
                }


                foreach (PrnTicketInfo model in PrnTicketInfoList)
                {
                    //是图片
                    if (!string.IsNullOrWhiteSpace(model.sPrnLogoPath) && model.sPrnLogoPath.Length > 5)
                    {
                        // Logo items reset the line width from ReceiptLength instead: "3" * 6.25 =
                        // 18.75, truncated to 18. The narrower width stays in effect for every
                        // later text line and for the end logo.
                        iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                        iTopPosition += 15;
                        // The backslash-to-slash replacement is written back into the model, so
                        // its setter raises change notifications as a side effect of drawing.
                        model.sPrnLogoPath = model.sPrnLogoPath.Replace("\\", "/");
                        // Item logo paths are read relative to the application base directory.
                        System.Drawing.Image img = System.Drawing.Image.FromFile(System.AppDomain.CurrentDomain.BaseDirectory + "/" + model.sPrnLogoPath);
                        // Item logos use the size stored on the model, not the file's size. Only
                        // the width is clipped and the height is not capped at 200.
                        imagewidth = model.imagewidth;
                        if (imagewidth > iLineWidth)
                        {
                            imagewidth = iLineWidth;
                        }
                        imageheigth = model.imageheigth;
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                        e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
                        img.Dispose();
                        iTopPosition = iTopPosition + imageheigth + 15;
                    }
                    //是文本
                    else
                    {
                        // A text line is drawn only while its top is within RepHeight * 3.25 (48
                        // gives 156). Lines below that limit are skipped, but the offset still
                        // advances for them.
                        strPrint = model.sPrnLineStr.Trim();
                        //打印范围判断
                        if ((int)iTopPosition <= (int)(int.Parse(this.RepHeight) * fpercentage6))
                        {
                            if (model.iSolid == 1)
                            {
                                // Bold rows take a 20-unit-high rectangle.
                                iFontHeight2 = 20;
                                System.Drawing.RectangleF rect = new System.Drawing.Rectangle((int)iLeftPosition, (int)iTopPosition, iLineWidth, iFontHeight2);
                                // LabelAlign 0 is left, 1 right and 2 centre. Any other value
                                // draws nothing, though the row height is still consumed.
                                switch (model.LabelAlign)
                                {
                                    case 0:
                                        e.Graphics.DrawString(strPrint, font1, brush, rect, sfLeft);
                                        break;
                                    case 1:
                                        e.Graphics.DrawString(strPrint, font1, brush, rect, sfRight);
                                        break;
                                    case 2:
                                        e.Graphics.DrawString(strPrint, font1, brush, rect, sfCenter);
                                        break;
                                }
                            }
                            else
                            {
                                // Regular rows take a 15-unit-high rectangle.
                                iFontHeight2 = 15;
                                System.Drawing.RectangleF rect = new System.Drawing.Rectangle((int)iLeftPosition, (int)iTopPosition, iLineWidth, iFontHeight2);
                                switch (model.LabelAlign)
                                {
                                    case 0:
                                        e.Graphics.DrawString(strPrint, font, brush, rect, sfLeft);
                                        break;
                                    case 1:
                                        e.Graphics.DrawString(strPrint, font, brush, rect, sfRight);
                                        break;
                                    case 2:
                                        e.Graphics.DrawString(strPrint, font, brush, rect, sfCenter);
                                        break;
                                }
                            }
                        }
                        iFontHeight = iFontHeight + iFontHeight2;
                        // The offset advances by the row height whether or not the line was drawn,
                        // so skipped rows keep their place.
                        iTopPosition = iTopPosition + iFontHeight2;
                    }
                }

                //打印尾部图片
                if (System.IO.File.Exists(this.EndLogoUrl) && !string.IsNullOrWhiteSpace(this.EndLogoUrl))
                {
                    // The end logo sits 25 below the last row and is clipped like the head logo.
                    // Nothing is drawn after it.
                    iTopPosition += 20;
                    iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                    iTopPosition = iTopPosition + 5;
                    System.Drawing.Image img11 = System.Drawing.Image.FromFile(this.EndLogoUrl);
                    imagewidth = img11.Width;
                    if (imagewidth > iLineWidth)
                    {
                        imagewidth = iLineWidth;
                    }
                    imageheigth = img11.Height;
                    if (imageheigth > 200)
                    {
                        imageheigth = 200;
                    }
                    System.Drawing.Rectangle rect11 = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                    e.Graphics.DrawImage(img11, rect11, 0, 0, img11.Width, img11.Height, System.Drawing.GraphicsUnit.Pixel);
                    img11.Dispose();
                }
            }
            catch { throw; }
        }


        /// <summary>
        /// 打印事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Free-form receipt layout: text uses each item's font size and boldness, is always
            // drawn at the left edge and ignores LabelAlign. Width comes from ReceiptLength in
            // every branch, for example "3" gives 18. Any exception ends the page and is passed on.
            try
            {
                if (PrnTicketInfoList == null || PrnTicketInfoList.Count <= 0)
                {
                    return;
                }
                string lineText = "";
                double iLeftPosition = 0;
                double iTopPosition = 0;

                int imagewidth = 100;
                int imageheigth = 100;
                //打印头图片
                if (System.IO.File.Exists(this.HeadLogoUrl) && this.ReceiptType == 1 && !string.IsNullOrWhiteSpace(this.HeadLogoUrl))
                {
                    // The head logo is clipped to the line width and to 200 high, then the offset
                    // moves past it with 15 units of padding on each side.
                    int iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                    iTopPosition = iTopPosition + 15;
                    System.Drawing.Image img1 = System.Drawing.Image.FromFile(this.HeadLogoUrl);
                    imagewidth = img1.Width;
                    if (imagewidth > iLineWidth)
                    {
                        imagewidth = iLineWidth;
                    }
                    imageheigth = img1.Height;
                    if (imageheigth > 200)
                    {
                        imageheigth = 200;
                    }
                    System.Drawing.Rectangle rect1 = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                    e.Graphics.DrawImage(img1, rect1, 0, 0, img1.Width, img1.Height, System.Drawing.GraphicsUnit.Pixel);
                    img1.Dispose();
                    iTopPosition = iTopPosition + imageheigth + 15;
                }

                System.Drawing.Font font = new System.Drawing.Font("黑体", 9, System.Drawing.FontStyle.Bold);
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                // The page unit is switched to Display only after the head logo is drawn, so the
                // head logo uses the Graphics object's prior unit.
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;

                foreach (PrnTicketInfo model in PrnTicketInfoList)
                {
                    //是图片
                    if (!string.IsNullOrWhiteSpace(model.sPrnLogoPath) && model.sPrnLogoPath.Length > 5)
                    {
                        // Logo items are placed as in DriverLabelPrintHandle: the path is relative
                        // to the base directory and the size comes from the model, with the width
                        // clipped.
                        int iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                        iTopPosition = iTopPosition + 15;
                        model.sPrnLogoPath = model.sPrnLogoPath.Replace("\\", "/");
                        System.Drawing.Image img = System.Drawing.Image.FromFile(System.AppDomain.CurrentDomain.BaseDirectory + "/" + model.sPrnLogoPath);
                        imagewidth = model.imagewidth;
                        if (imagewidth > iLineWidth)
                        {
                            imagewidth = iLineWidth;
                        }
                        imageheigth = model.imageheigth;
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                        e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
                        img.Dispose();
                        iTopPosition = iTopPosition + imageheigth + 15;
                    }
                    //是文本
                    else
                    {
                        lineText = model.sPrnLineStr;
                        // Blank lines are skipped entirely and add no vertical space.
                        if (!string.IsNullOrWhiteSpace(lineText))
                        {
                            // sPrnFont is not used; the name passed in is fixed unless
                            // bPrnBlodFont overrides it. Casting a null iPrnFontNo or iSolid
                            // throws, and the outer catch ends the page.
                            font.Dispose();
                            font = InitFont("宋体", (int)model.iPrnFontNo, (int)model.iSolid, 0);
                            //打印字符串Left
                            e.Graphics.DrawString(lineText, font, brush, (int)iLeftPosition, (int)iTopPosition);
                            // Line advance is the font size plus 10, so a size-9 line moves the
                            // offset down 19.
                            iTopPosition = iTopPosition + ((int)model.iPrnFontNo) + 10;
                            iLeftPosition = 0;
                        }
                    }
                }

                //是小票 则打印小票条码
                if (this.ReceiptType == 1 && bPrnBillNoBarCode && !string.IsNullOrWhiteSpace(sPrnBillNo))
                {
                    // Its own try block means a barcode failure still lets the QR code, end logo
                    // and feed lines draw.
                    try
                    {
                        int iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                        iTopPosition = iTopPosition + 10;

                        System.Drawing.Image imgqrcode = PrnMakeBarCode.GeneratorBar(sPrnBillNo);
                        // The barcode image is scaled into a fixed 180 x 60 box.
                        System.Drawing.Rectangle rectqrcode = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - 200) / 2), (int)iTopPosition, 180, 60);
                        e.Graphics.DrawImage(imgqrcode, rectqrcode, 0, 0, imgqrcode.Width, imgqrcode.Height, System.Drawing.GraphicsUnit.Pixel);
                        iTopPosition = iTopPosition + 60;
                    }
                    catch
                    {
                    }
                }

                // The ticket QR image, read from a file path, is drawn at a fixed 108 x 108 and
                // centred on the line width, with TicketQrcodeText below it.
                if (!string.IsNullOrWhiteSpace(this.TicketQrcodeURI) && System.IO.File.Exists(this.TicketQrcodeURI))
                {
                    //设置用来显示底部二维码文字说明的字体
                    font = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Regular);

                    iTopPosition = iTopPosition + 10;
                    int iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                    System.Drawing.Image imgqrcode = System.Drawing.Image.FromFile(this.TicketQrcodeURI);
                    imagewidth = 108;
                    imageheigth = 108;
                    System.Drawing.Rectangle rectqrcode = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                    e.Graphics.DrawImage(imgqrcode, rectqrcode, 0, 0, imgqrcode.Width, imgqrcode.Height, System.Drawing.GraphicsUnit.Pixel);
                    iTopPosition = iTopPosition + imageheigth + 10;
                    // The caption's x is (line width - 170) / 2, giving its own fixed horizontal
                    // placement apart from the image's centring.
                    e.Graphics.DrawString(this.TicketQrcodeText, font, brush, System.Convert.ToInt16((iLineWidth - 170) / 2), (int)iTopPosition);
                }

                imageheigth = 0;
                //打印尾部图片
                if (System.IO.File.Exists(this.EndLogoUrl) && this.ReceiptType == 1 && !string.IsNullOrWhiteSpace(this.EndLogoUrl))
                {
                    // The end logo is clipped to the line width and 200 high. The offset is not
                    // moved past it here; the feed-line step below adds its height.
                    iTopPosition = iTopPosition + 20;
                    int iLineWidth = (int)(int.Parse(this.ReceiptLength) * 6.25);
                    iTopPosition = iTopPosition + 5;
                    System.Drawing.Image img11 = System.Drawing.Image.FromFile(this.EndLogoUrl);
                    imagewidth = img11.Width;
                    if (imagewidth > iLineWidth)
                    {
                        imagewidth = iLineWidth;
                    }
                    imageheigth = img11.Height;
                    if (imageheigth > 200)
                    {
                        imageheigth = 200;
                    }
                    System.Drawing.Rectangle rect11 = new System.Drawing.Rectangle(System.Convert.ToInt16((iLineWidth - imagewidth) / 2), (int)iTopPosition, imagewidth, imageheigth);
                    e.Graphics.DrawImage(img11, rect11, 0, 0, img11.Width, img11.Height, System.Drawing.GraphicsUnit.Pixel);
                    img11.Dispose();
                }
                //打印末行进纸
                try
                {
                    // An unparsable FeedingEndLines is caught by this inner try, so it only drops
                    // the feed lines.
                    if (int.Parse(this.FeedingEndLines) > 0)
                    {
                        // imageheigth holds the end logo's height, or 0 if none was drawn. The
                        // offset moves past that height before feeding.
                        iTopPosition += imageheigth;
                        iTopPosition += 5;

                        // Each feed line prints "# " 19 units below the previous one. With the
                        // default "5", five marks are printed.
                        for (int iLine = 0; iLine < int.Parse(this.FeedingEndLines); iLine++)
                        {
                            lineText = "# ";
                            font = InitFont("宋体", 9, 0, 0);
                            e.Graphics.DrawString(lineText, font, brush, (int)iLeftPosition, (int)iTopPosition);
                            iTopPosition = iTopPosition + 19;
                            iLeftPosition = 0;
                        }
                    }
                }
                catch
                {
                }
            }
            catch { throw; }
        }


        /// <summary>
        /// Renders only the text of each item into an image file and returns a status code. It
        /// returns -1 for an empty list, -2 if the temporary PNG was not written, and 1 on success.
        /// The "img" folder under the base directory must already exist.
        /// </summary>
        public int PrintTicketImage(string filename)
        {
            if (PrnTicketInfoList == null || PrnTicketInfoList.Count <= 0)
            {
                return -1;
            }
            string localPath = System.AppDomain.CurrentDomain.BaseDirectory + "img";
            // The final output path: the img folder, then "img", then filename, then ".jpg".
            string filepathjpg = localPath + "\\img" + filename + ".jpg";
            string lineText = "";
            double iTopPosition = 20;
            double iLeftPosition = 5;
            int iLineWidth = 400;
            // A fixed 400-wide, 10000-high white canvas; lines past that height fall outside it.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(iLineWidth, 10000);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
            g.Clear(System.Drawing.Color.White);
            System.Drawing.Font font = new System.Drawing.Font("宋体", 13);
            System.Drawing.Brush fontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            // Logos are not drawn; logo items add their usually empty text and still take a row.
            foreach (PrnTicketInfo model in PrnTicketInfoList)
            {
                lineText = model.sPrnLineStr;
                // The first line starts at x = 5, and the left offset is reset to 0 for every line
                // after it. Each line moves the offset down 23.
                g.DrawString(lineText, font, fontBrush, (int)iLeftPosition, (int)iTopPosition);
                iTopPosition = iTopPosition + 23;
                iLeftPosition = 0;
            }
            // A temporary PNG of the whole canvas is written, then read back so it can be cropped.
            string saveFile = localPath + "//img" + filename + ".png";
            if (System.IO.File.Exists(saveFile))
            {
                System.IO.File.Delete(saveFile);
            }
            image.Save(saveFile, System.Drawing.Imaging.ImageFormat.Png);
            g.Dispose();
            image.Dispose();
            font.Dispose();
            fontBrush.Dispose();
            if (!System.IO.File.Exists(saveFile))
            {
                return -2;
            }

            System.Drawing.Image img = System.Drawing.Image.FromFile(saveFile);

            // The crop height is the final offset plus 50. For example, three lines give 20 + 3 *
            // 23 = 89, so the crop is 400 x 139.
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, iLineWidth, (int)(iTopPosition + 50));
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(rect.Width, rect.Height);
            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(bitmap);
            g2.DrawImage(img, new System.Drawing.Rectangle(0, 0, rect.Width, rect.Height), rect, System.Drawing.GraphicsUnit.Pixel);
            if (System.IO.File.Exists(filepathjpg))
            {
                System.IO.File.Delete(filepathjpg);
            }
            // Any older output file is deleted first, then the cropped bitmap is saved under the
            // .jpg path.
            bitmap.Save(filepathjpg, System.Drawing.Imaging.ImageFormat.Png);
            g2.Dispose();
            bitmap.Dispose();
            img.Dispose();

            // The temporary file is removed after the Image loaded from it is disposed, since that
            // Image holds the file open.
            System.IO.File.Delete(saveFile);
            return 1;

        }



    }
}
