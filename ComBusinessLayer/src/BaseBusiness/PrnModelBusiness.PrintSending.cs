/*
 * Turns a list of ticket lines into printer output along four routes. The first draws text through
 * a PrintDocument. The second writes a command byte stream to a cached serial port, and the third
 * sends a similar stream over TCP to port 9100. The fourth hands one merged stream to a Windows
 * printer by name. Each byte route adds a size command, the text and CRLF for every line, then a
 * feed and a partial cut, and PrinterCmdUtilsHelper.byteMerger joins the pieces. A last group
 * stores a device handle in a field that later write, read and close calls reuse, so OpenPrm must
 * run first; failures are mostly logged and mapped to EnumPrinterStatus values.
 */
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 票据打印类
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 串口打印

        /// <summary>
        /// PrintPage handler that draws every line of curPrnSendDrvInfo.PrnTicketInfoList as text,
        /// stacking lines downward from the top-left of the page. Lines with iSolid equal to 1 use
        /// bold 12-point text in a 20-unit box, and all others use regular 9-point text in a
        /// 15-unit box.
        /// </summary>
        private void DriverPrint(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Font myFont = new Font("宋体", 12, FontStyle.Bold);
            Font miniFont = new Font("宋体", 9, FontStyle.Regular);
            Brush myBrush = new SolidBrush(Color.Black);
            Pen myPen = new Pen(Color.Black);
            Point mPoint = new Point(10, 10);
            // The three formats map LabelAlign values to placements: near/near for 0, far/far for
            // 1 (right edge and bottom of the line box), and center/center for 2.
            StringFormat stringFormatDriver = new StringFormat();
            stringFormatDriver.LineAlignment = StringAlignment.Near;
            stringFormatDriver.Alignment = StringAlignment.Near;

            StringFormat stringFormatDriverCenter = new StringFormat();
            stringFormatDriverCenter.LineAlignment = StringAlignment.Center;
            stringFormatDriverCenter.Alignment = StringAlignment.Center;
            StringFormat stringFormatDriverRight = new StringFormat();
            stringFormatDriverRight.LineAlignment = StringAlignment.Far;
            stringFormatDriverRight.Alignment = StringAlignment.Far;
            float YPos = 0;
            float XPos = 0;
            // One factor scales both the line width taken from curRepWidth and the height limit
            // taken from curRepHeight.
            float ratioPrnX = 3.25f;
            float ratioPrnY = 3.25f;
            int itYLength = 5;
            int itYHeigth = 12;
            // Example: curRepWidth = "58" gives 58 * 3.25 = 188.5, truncated to 188, plus 30 =
            // 218. A non-numeric value makes int.Parse throw out of the handler.
            int itXWidth = (int)(int.Parse(curRepWidth) * ratioPrnX) + 30;
            String lineStr = "";
            foreach (PrnTicketInfo model in curPrnSendDrvInfo.PrnTicketInfoList)
            {
                lineStr = model.sPrnLineStr.Trim();
                // A line is drawn only while the cursor is at or above the scaled limit; for
                // example, "80" gives 260. Later lines still advance YPos, so once the limit is
                // passed nothing more is drawn.
                if ((int)YPos <= (int)(int.Parse(curRepHeight) * ratioPrnY))
                {
                    if (model.iSolid == 1L)
                    {
                        itYHeigth = 16 + 4;
                        RectangleF strR = new Rectangle((int)XPos, (int)YPos, itXWidth, itYHeigth);
                        int LabelAlign = 0;
                        LabelAlign = model.LabelAlign;
                        // A LabelAlign value other than 0, 1 or 2 draws nothing, but the line
                        // still takes up vertical space.
                        switch (LabelAlign)
                        {
                            case 0:
                                {
                                    e.Graphics.DrawString(lineStr, myFont, myBrush, strR, stringFormatDriver);
                                    break;
                                }
                            case 1:
                                {
                                    e.Graphics.DrawString(lineStr, myFont, myBrush, strR, stringFormatDriverRight);
                                    break;
                                }
                            case 2:
                                {
                                    e.Graphics.DrawString(lineStr, myFont, myBrush, strR, stringFormatDriverCenter);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    else
                    {
                        itYHeigth = 12 + 3;
                        RectangleF strRNormal = new Rectangle((int)XPos, (int)YPos, itXWidth, itYHeigth);
                        int LabelAlign = 0;
                        LabelAlign = model.LabelAlign;
                        switch (LabelAlign)
                        {
                            case 0:
                                {
                                    e.Graphics.DrawString(lineStr, miniFont, myBrush, strRNormal, stringFormatDriver);
                                    break;
                                }
                            case 1:
                                {
                                    e.Graphics.DrawString(lineStr, miniFont, myBrush, strRNormal, stringFormatDriverRight);
                                    break;
                                }
                            case 2:
                                {
                                    e.Graphics.DrawString(lineStr, miniFont, myBrush, strRNormal, stringFormatDriverCenter);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
                // Both counters advance after every line, whether drawn or not; only YPos feeds
                // the draw position and the limit check.
                itYLength += itYHeigth;
                YPos += itYHeigth;
            }
        }

        /// <summary>
        ///  检查打印机状态
        /// </summary>
        /// <returns></returns>
        private EnumPrinterStatus GetDriverPrinterStatus(PrnSendDrvInfo prnSend, PrinterParam prnParam)
        {
            // A blank printer name or the sentinel name returns SetInfoError before any
            // PrintDocument is created.
            if (string.IsNullOrWhiteSpace(prnParam.PrnName) || prnParam.PrnName == "无打印机")
            {
                return EnumPrinterStatus.SetInfoError;
            }
            // The status is found by actually printing. Normal means Print() returned; any
            // exception, such as an unknown printer name, is logged and reported as
            // NO_Printer_Exist.
            try
            {
                var printDoc = new System.Drawing.Printing.PrintDocument();
                // PrnWordWidth is set to "58" on the caller's object first. The paper width is
                // therefore always (int)(58 * 100 * 8 / 106.68) = 434, and the height is 12 * 100
                // * 9 / 10 = 1080, in the hundredths of an inch PaperSize uses.
                prnParam.PrnWordWidth = "58";
                printDoc.DefaultPageSettings.PaperSize = new PaperSize("NewPaper", (int)(double.Parse(prnParam.PrnWordWidth) * 100.0 * 8.0 / 106.68), 12 * 100 * 9 / 10);
                printDoc.PrinterSettings.PrinterName = prnParam.PrnName;
                // StandardPrintController prints without the progress dialog that the default
                // controller shows.
                printDoc.PrintController = new System.Drawing.Printing.StandardPrintController();
                printDoc.BeginPrint += new PrintEventHandler(BeforePrintHandle);
                // Page content comes from prnSend.DriverPrintHandle; the begin and end handlers
                // attached around it do nothing.
                printDoc.PrintPage += new PrintPageEventHandler(prnSend.DriverPrintHandle);
                printDoc.EndPrint += new PrintEventHandler(AfterPrintHandle);
                printDoc.Print();
                return EnumPrinterStatus.Normal;
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("DTdriver" + e.Message);
                return EnumPrinterStatus.NO_Printer_Exist;
            }
        }

        /// <summary>
        /// Attached as the BeginPrint handler in GetDriverPrinterStatus; has no body.
        /// </summary>
        private void BeforePrintHandle(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }

        /// <summary>
        /// Attached as the EndPrint handler in GetDriverPrinterStatus; has no body.
        /// </summary>
        private void AfterPrintHandle(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }

        /// <summary>
        /// 打印方法
        /// </summary>
        /// <param name="prnTicketInfoList"></param>
        /// <param name="prnParam"></param>
        /// <returns></returns>
        private EnumPrinterStatus RePrintInfoDetail(List<PrnTicketInfo> prnTicketInfoList, PrinterParam prnParam)
        {
            // The port object is built only when curPrnSerialPort is null, so the port name and baud
            // from that first call are kept afterwards. It is reopened on every call because the
            // finally below closes it. A bad baud string or a failed Open is swallowed here and
            // shows up as PrnError at the IsOpen test.
            try
            {
                if (curPrnSerialPort == null)
                {
                    Log4NetService.NotesToFile2("创建串口对象" + prnParam.PrnPort + "," + prnParam.PrnPort + ",波特率=" + prnParam.PrnBaud);
                    curPrnSerialPort = new System.IO.Ports.SerialPort(prnParam.PrnPort, Int32.Parse(prnParam.PrnBaud), Parity.None, 8);
                }

                if (!curPrnSerialPort.IsOpen)
                {
                    curPrnSerialPort.Open();
                }
            }
            catch
            {
            }
            // When the port could not be created or opened, nothing is written and PrnError is
            // returned.
            if (curPrnSerialPort != null && curPrnSerialPort.IsOpen)
            {
                List<byte[]> byteList = new List<byte[]>();
                byte[] sendData = null;
                try
                {
                    // The header logo is written straight to the port before any text, while the
                    // ticket lines are buffered and sent later.
                    if (System.IO.File.Exists(prnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(prnParam.HeadLogoUrl))
                    {
                        Image headImage = Image.FromFile(prnParam.HeadLogoUrl);
                        Bitmap headLogoUrl = new Bitmap(headImage);
                        headImage.Dispose();
                        byte[] btLogo = null;
                        byte[] nwLogo = null;
                        btLogo = PrinterCmdUtilsHelper.bmpToByte(headLogoUrl);
                        headLogoUrl.Dispose();
                        nwLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                        curPrnSerialPort.Write(btLogo, 0, btLogo.Length);
                        curPrnSerialPort.Write(nwLogo, 0, nwLogo.Length);
                    }
                    string lineStr = "";
                    foreach (PrnTicketInfo model in prnTicketInfoList)
                    {
                        lineStr = model.sPrnLineStr;
                        // iHeigtTimes.Value throws when it is null. The exception lands in the
                        // catch below, which returns PrnError after the finally closes the port.
                        byteList.Add(PrinterCmdUtilsHelper.fontSetTimes(model.iHeigtTimes.Value));
                        byteList.Add(System.Text.Encoding.Default.GetBytes(lineStr + "\r\n"));
                    }

                    sendData = PrinterCmdUtilsHelper.byteMerger(byteList);
                    // The merged buffer is decoded, split on '\n', and each piece is re-encoded
                    // and written with a single byte 10 after it, except after the last piece. For
                    // example, "AB\nCD" goes out as "AB", 10, "CD".
                    string[] result = System.Text.Encoding.Default.GetString(sendData).Split('\n');
                    int status = 0;
                    foreach (string st in result)
                    {
                        status++;
                        byte[] DataToSend = new byte[st.Length];
                        DataToSend = System.Text.Encoding.Default.GetBytes(st);
                        curPrnSerialPort.Write(DataToSend, 0, DataToSend.Length);
                        if (status != result.Length)
                        {
                            byte[] line = new byte[1];
                            line[0] = 10;
                            curPrnSerialPort.Write(line, 0, 1);
                        }
                    }

                    // The footer logo is written after the text and before the feed and cut.
                    if (System.IO.File.Exists(prnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(prnParam.EndLogoUrl))
                    {
                        Image endImage = Image.FromFile(prnParam.EndLogoUrl);
                        Bitmap endLogoUrl = new Bitmap(endImage);
                        endImage.Dispose();
                        byte[] btLogo = null;
                        byte[] nwLogo = null;
                        btLogo = PrinterCmdUtilsHelper.bmpToByte(endLogoUrl);
                        endLogoUrl.Dispose();
                        nwLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                        curPrnSerialPort.Write(btLogo, 0, btLogo.Length);
                        curPrnSerialPort.Write(nwLogo, 0, nwLogo.Length);
                    }
                    byteList.Clear();
                    try
                    {
                        // FeedingEndLines "2" yields nextLine(5). A null or non-numeric value
                        // keeps the default 3, which yields nextLine(6).
                        int feedLines = 3;
                        if (!int.TryParse(prnParam.FeedingEndLines, out feedLines)) { feedLines = 3; }
                        byteList.Add(PrinterCmdUtilsHelper.nextLine(feedLines + 3));
                    }
                    catch
                    { }
                    byteList.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                    sendData = PrinterCmdUtilsHelper.byteMerger(byteList);
                    curPrnSerialPort.Write(sendData, 0, sendData.Length);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("RePrintInfoDetail 打印异常：" + e.Message);
                    return EnumPrinterStatus.PrnError;
                }
                finally
                {
                    // Runs on success and on failure, so the port is closed at the end of every
                    // call and reopened at the start of the next.
                    if (curPrnSerialPort != null)
                    {
                        curPrnSerialPort.Close();
                    }
                }
                return EnumPrinterStatus.Normal;
            }
            else
            {
                return EnumPrinterStatus.PrnError;
            }
        }

        #endregion 串口打印

        #region 钱箱

        /// <summary>
        /// Sends one buffer over a new TCP connection to ip:port. Address, connect and send errors
        /// are only logged and nothing is returned, so the caller cannot tell whether the data
        /// arrived.
        /// </summary>
        private void SendMessageByIp(string ip, int port, byte[] data)
        {
            try
            {
                IPAddress ipv4 = IPAddress.Parse(ip);
                using (Socket sSockets = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
                {
                    try
                    {
                        sSockets.Connect(new IPEndPoint(ipv4, port));
                        sSockets.Send(data, data.Length, System.Net.Sockets.SocketFlags.None);
                        // Waits 50 ms after Send before the socket is closed.
                        Thread.Sleep(50);
                    }
                    catch (Exception e)
                    {
                        Log4NetService.NotesToFile(ip + "=" + port.ToString() + ",ERR:" + e.Message);
                    }
                    finally
                    {
                        if (sSockets != null)
                        {
                            sSockets.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("打印异常" + e.Message);
            }
        }

        /// <summary>
        /// 发送蜂鸣指令
        /// </summary>
        private void RePrintBeepIP(string ipAddress, int port, PrinterParam prnParam)
        {
            // A zero or negative beep count sends nothing.
            int fmcount = prnParam.fmcount;
            if (fmcount <= 0)
            {
                return;
            }
            // fmtime is divided by 100 with integer division: 350 becomes 3, and anything under
            // 100 becomes 0.
            int fmtime = prnParam.fmtime / 100;
            byte[] beepBit = PrinterCmdUtilsHelper.GetBeepCmd();
            byte[] postData = new byte[beepBit.Length + 3];
            beepBit.CopyTo(postData, 0);
            // Each value is masked to its low byte, and its decimal tens are moved into the high
            // nibble: 12 becomes 12 + 1 * 6 = 18 = 0x12, 7 stays 7, and 100 becomes 160.
            postData[beepBit.Length + 0] = (byte)((255 & fmcount) + (255 & fmcount) / 10 * 6);
            postData[beepBit.Length + 1] = (byte)((255 & fmtime) + (255 & fmtime) / 10 * 6);
            // The last byte after the two values is always 3.
            postData[beepBit.Length + 2] = 3;

            SendMessageByIp(ipAddress, port, postData);
        }

        #endregion 钱箱

        #region 网口打印

        /// <summary>
        /// 网口打印
        /// </summary>
        private EnumPrinterStatus RePrintInfoDetailIP(List<PrnTicketInfo> prnTicketInfoList, PrinterParam prnParam, t_print_infoDto prninfo)
        {
            // The address is parsed outside the try, so an invalid PrnIPAddress throws to the
            // caller instead of returning PrnError.
            IPAddress ipv4 = IPAddress.Parse(prnParam.PrnIPAddress);
            using (Socket sSockets = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
            {
                try
                {
                    List<byte[]> byteList = new List<byte[]>();
                    byte[] sendData = null;
                    string lineStr = "";
                    // This stream starts with init_printer, which the serial path does not send.
                    byteList.Add(PrinterCmdUtilsHelper.init_printer());
                    foreach (PrnTicketInfo model in prnTicketInfoList)
                    {
                        lineStr = model.sPrnLineStr;
                        byteList.Add(PrinterCmdUtilsHelper.fontSetTimes(model.iHeigtTimes.Value));
                        byteList.Add(System.Text.Encoding.Default.GetBytes(lineStr + "\r\n"));
                    }
                    // The feed is fixed at 3 lines. FeedingEndLines is not read here, and no logos
                    // are added.
                    byteList.Add(PrinterCmdUtilsHelper.nextLine(3));
                    byteList.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                    sendData = PrinterCmdUtilsHelper.byteMerger(byteList);
                    string[] result = System.Text.Encoding.Default.GetString(sendData).Split('\n');
                    // The connection opens only after the whole buffer is built, always on port
                    // 9100. The data is then split and re-sent with byte 10 separators, as on the
                    // serial path.
                    sSockets.Connect(new IPEndPoint(ipv4, 9100));
                    int status = 0;
                    foreach (string st in result)
                    {
                        status++;
                        byte[] DataToSend = new byte[st.Length];
                        DataToSend = System.Text.Encoding.Default.GetBytes(st);
                        sSockets.Send(DataToSend, DataToSend.Length, SocketFlags.None);
                        if (status != result.Length)
                        {
                            byte[] line = new byte[1];
                            line[0] = 10;
                            sSockets.Send(line, 1, SocketFlags.None);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("打印异常(Socket)" + e.Message);
                    // Returning from the catch skips the beep, while the finally still closes the
                    // socket.
                    return EnumPrinterStatus.PrnError;
                }
                finally
                {
                    if (sSockets != null)
                    {
                        sSockets.Close();
                    }
                }
            }
            // The beep needs both a positive fmcount and fmflag equal to 1. It goes out on a
            // second connection to the same address and port after the ticket socket has closed.
            if (prnParam.fmcount > 0 && prnParam.fmflag == 1)
            {
                RePrintBeepIP(prnParam.PrnIPAddress, 9100, prnParam);
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 检测打印机驱动打印
        /// </summary>
        /// <returns></returns>
        private EnumPrinterStatus RePrintDriver(List<PrnTicketInfo> prnTicketInfoList, PrinterParam prnParam, string prnLogUrl = "", string qrCarCodeStr = "")
        {
            // Builds one byte stream for the whole ticket in this order: header logo, lines, QR
            // image, caption, footer logo, feed, cut, beep. Any exception while loading images or
            // building the stream returns PrnError.
            try
            {
                List<byte[]> byteList = new List<byte[]>();
                byte[] sendData = null;
                string lineStr = "";
                // Header and footer logos come from CommBusiness.sysPrnParam rather than the
                // prnParam argument. The header is scaled to 600x600.
                if (System.IO.File.Exists(CommBusiness.sysPrnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.HeadLogoUrl))
                {
                    Image headImage = Image.FromFile(CommBusiness.sysPrnParam.HeadLogoUrl);
                    Bitmap headLogoUrl = new Bitmap(headImage, 600, 600);
                    headImage.Dispose();
                    byte[] btLogo = null;
                    byte[] nwLogo = null;
                    btLogo = PrinterCmdUtilsHelper.bmpToByte(headLogoUrl);
                    headLogoUrl.Dispose();
                    nwLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                    byteList.Add(btLogo);
                    byteList.Add(nwLogo);
                }
                foreach (PrnTicketInfo model in prnTicketInfoList)
                {
                    // A line whose sPrnLogoPath is longer than 5 characters prints as an image,
                    // and its text is not printed. The image is loaded from under the application
                    // base directory and scaled to imagewidth by imageheigth. A missing file
                    // throws and fails the whole ticket.
                    if (!string.IsNullOrWhiteSpace(model.sPrnLogoPath) && model.sPrnLogoPath.Length > 5)
                    {
                        Image lineImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + @"\" + model.sPrnLogoPath);
                        Bitmap headLogoUrl = new Bitmap(lineImage, model.imagewidth, model.imageheigth);
                        lineImage.Dispose();
                        byte[] btLogo = null;
                        byte[] nwLogo = null;
                        btLogo = PrinterCmdUtilsHelper.bmpToByte(headLogoUrl);
                        headLogoUrl.Dispose();
                        nwLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                        byteList.Add(btLogo);
                        byteList.Add(nwLogo);
                    }
                    else
                    {
                        lineStr = model.sPrnLineStr;
                        #region 特殊字符打印

                        // PrnPageType picks the size command, and the first substring match wins;
                        // the first page type adds two commands per line. A null PrnPageType
                        // throws and ends in PrnError.
                        if (prnParam.PrnPageType.Contains("自达58"))
                        {
                            byteList.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(model.iHeigtTimes.Value));
                            byteList.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(model.iHeigtTimes.Value));
                        }
                        else if (prnParam.PrnPageType.Contains("通用58"))
                        {
                            byteList.Add(PrinterCmdUtilsHelper.fontSetTimes58(model.iHeigtTimes.Value));
                        }
                        else if (prnParam.PrnPageType.Contains("讯业58"))
                        {
                            byteList.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(model.iHeigtTimes.Value));
                        }
                        else
                        {
                            byteList.Add(PrinterCmdUtilsHelper.fontSetTimes(model.iHeigtTimes.Value));
                        }
                        byteList.Add(System.Text.Encoding.Default.GetBytes(lineStr + "\r\n"));
                        #endregion
                        // When PrnRowHeightMore is exactly "1", an extra blank line follows each
                        // text line.
                        if (prnParam.PrnRowHeightMore == "1")
                        {
                            byteList.Add(System.Text.Encoding.Default.GetBytes("\r\n"));
                        }
                    }
                }
                // The prnLogUrl image goes through a QR-specific conversion. The first page type
                // uses the 58 variant and one CRLF after it; all others use the general variant
                // and two.
                if (System.IO.File.Exists(prnLogUrl) && !string.IsNullOrWhiteSpace(prnLogUrl))
                {
                    Image qrImage = Image.FromFile(prnLogUrl);
                    Bitmap headLogoUrl = new Bitmap(qrImage);
                    qrImage.Dispose();
                    byte[] btLogo = null;
                    byte[] enLogo = null;
                    if (prnParam.PrnPageType.Contains("自达58"))
                    {
                        btLogo = PrinterCmdUtilsHelper.qrCodeBmpToByte58(headLogoUrl);

                        enLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                    }
                    else
                    {
                        btLogo = PrinterCmdUtilsHelper.qrCodeBmpToByte(headLogoUrl);

                        enLogo = System.Text.Encoding.Default.GetBytes("\r\n\r\n");
                    }
                    headLogoUrl.Dispose();
                    byteList.Add(btLogo);
                    byteList.Add(enLogo);
                }
                if (!string.IsNullOrWhiteSpace(qrCarCodeStr))
                {
                    // The caption is placed after two blank lines and wrapped in square brackets.
                    byteList.Add(System.Text.Encoding.Default.GetBytes("\r\n\r\n[" + qrCarCodeStr + "]\r\n"));
                }
                if (System.IO.File.Exists(CommBusiness.sysPrnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.EndLogoUrl))
                {
                    // The footer logo is scaled to 300x300.
                    Image endImage = Image.FromFile(CommBusiness.sysPrnParam.EndLogoUrl);
                    Bitmap endLogoUrl = new Bitmap(endImage, 300, 300);
                    endImage.Dispose();
                    byte[] btLogo = null;
                    byte[] nwLogo = null;
                    btLogo = PrinterCmdUtilsHelper.bmpToByte(endLogoUrl);
                    endLogoUrl.Dispose();
                    nwLogo = System.Text.Encoding.Default.GetBytes("\r\n");
                    byteList.Add(btLogo);
                    byteList.Add(nwLogo);
                }
                try
                {
                    // Same parsing rule as the serial path: "0" gives nextLine(3), and a bad value
                    // keeps the default 3.
                    int feedLines = 3;
                    if (!int.TryParse(prnParam.FeedingEndLines, out feedLines)) { feedLines = 3; }
                    byteList.Add(PrinterCmdUtilsHelper.nextLine(feedLines + 3));
                }
                catch
                {
                }
                // Every page type except the first gets a partial cut. The first gets a cut only
                // when JudgeCutPage is exactly "true", and it uses the alternate cut command when
                // PrnPageType also contains the second substring checked here.
                if (!prnParam.PrnPageType.Contains("自达58"))
                {
                    byteList.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                }
                else
                {
                    if (prnParam.JudgeCutPage == "true")
                    {
                        if (prnParam.PrnPageType.Contains("合联速印58"))
                        {
                            byteList.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());
                        }
                        else
                        {
                            byteList.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                        }
                    }
                }

                // The beep bytes are built as in RePrintBeepIP but appended to this same stream.
                // fmflag is not checked, so any positive fmcount beeps.
                int fmcount = prnParam.fmcount;
                if (fmcount > 0)
                {
                    int fmtime = prnParam.fmtime / 100;
                    byte[] beepBit = PrinterCmdUtilsHelper.GetBeepCmd();
                    byte[] postData = new byte[beepBit.Length + 3];
                    beepBit.CopyTo(postData, 0);
                    postData[beepBit.Length + 0] = (byte)((255 & fmcount) + (255 & fmcount) / 10 * 6);
                    postData[beepBit.Length + 1] = (byte)((255 & fmtime) + (255 & fmtime) / 10 * 6);
                    postData[beepBit.Length + 2] = 3;
                    byteList.Add(postData);
                }
                sendData = PrinterCmdUtilsHelper.byteMerger(byteList);
                // The printer is addressed by PrnName; Normal is returned whenever this call
                // completes without throwing.
                RawPrinterHelper.SendBytesToPrinter(prnParam.PrnName, sendData);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("打印异常：" + e.Message);
                return EnumPrinterStatus.PrnError;
            }
            return EnumPrinterStatus.Normal;
        }
        #region 芯烨打印
        /// <summary>
        /// USB打印: the lines go to the USB port (e.g. "USB001") through OpenPrm, WritePrm and ClosePrm.
        /// </summary>
        private EnumPrinterStatus PrintUSBData(List<PrnTicketInfo> prnTicketInfoList, PrinterParam prnParam)
        {
            try
            {
                if (!OpenPrm(prnParam.PrnPort)) return EnumPrinterStatus.OffLine;
                List<byte[]> byteList = new List<byte[]> { PrinterCmdUtilsHelper.init_printer() };
                foreach (PrnTicketInfo model in prnTicketInfoList)
                {
                    byteList.Add(PrinterCmdUtilsHelper.fontSetTimes(model.iHeigtTimes ?? 0));
                    byteList.Add(System.Text.Encoding.Default.GetBytes(model.sPrnLineStr + "\r\n"));
                }
                byteList.Add(PrinterCmdUtilsHelper.nextLine(3));
                byteList.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                return WritePrm(PrinterCmdUtilsHelper.byteMerger(byteList)) ? EnumPrinterStatus.Normal : EnumPrinterStatus.PrnError;
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("USBdriver" + e.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                ClosePrm();
            }
        }
        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <param name="prnPortPara">"USB001"</param>
        /// <returns></returns>
        private bool OpenPrm(string prnPortPara)
        {
            // Stores the result of CreateFile for this port name in INVALID_HANDLE_VALUE, which WritePrm,
            // ReadPrm and ClosePrm all reuse. A value of -1 is reported as failure.
            INVALID_HANDLE_VALUE = CreateFile(prnPortPara, 0x40000000, 0, 0, 0x00000003, 0, 0);

            if (INVALID_HANDLE_VALUE != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 操作打印机-写
        /// </summary>
        /// <param name="prnData"></param>
        /// <returns></returns>
        private bool WritePrm(byte[] prnData)
        {
            // Returns false without writing while the stored handle is -1. Otherwise it passes the
            // whole array and a new NativeOverlapped, and returns WriteFile's result; the
            // value written to Pos is discarded.
            if (INVALID_HANDLE_VALUE != -1)
            {
                NativeOverlapped os = new NativeOverlapped();
                int Pos = 0;
                return WriteFile(INVALID_HANDLE_VALUE, prnData, prnData.Length, ref Pos, ref os);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 读取打印机相应信息
        /// </summary>
        private string ReadPrm()
        {
            string strRx = string.Empty;
            // Reads up to 3 bytes and joins their decimal values with no separator, so {1, 0, 18}
            // gives "1018". Unfilled bytes stay 0, so a read that returns nothing gives "000".
            int len = 3;
            int Pos = 0;
            System.Byte[] rxData = new Byte[len];
            ReadFile(INVALID_HANDLE_VALUE, rxData, 3, ref Pos, 0);
            if (rxData != null)
            {
                foreach (byte b in rxData)
                {
                    strRx += b.ToString();
                }
            }
            return strRx;
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns></returns>
        private bool ClosePrm()
        {
            // Passes the stored handle to CloseHandle and returns its result.
            return CloseHandle(INVALID_HANDLE_VALUE);
        }
        #endregion
        #endregion 网口打印
    }
}
