/*
 * Sends receipts and cash-drawer commands to receipt printers, and supplies helpers for ticket
 * layout. Receipts take three paths: NetPrnByNewProps writes to a TCP socket on port 9100,
 * poolPrnByNewProps hands bytes to a Windows printer by name through RawPrinterHelper, and
 * ComPrnByNewProps writes through CreateConnection, WriteByte and CloseConnection. Each builds a
 * list of byte chunks (font-size commands, encoded line text, logos, feed lines, cut command),
 * merges them with byteMerger and sends the result, logging failures and returning PrnError or
 * Normal. The port methods share the field ciiiKDDlO9g, so a connection must be created before
 * WriteByte or ReadString and closed afterwards. OpenDrawerCmd picks one of these channels on a
 * background thread; the remaining methods supply option lists, unit conversions, text
 * measurement, width-limited truncation and the installed printer list.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印业务逻辑类
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 打印机打开钱箱

        /// <summary>
        /// 网口操作钱箱
        /// </summary>
        /// <param name="ipAddressString"></param>
        /// <param name="port"></param>
        /// <param name="buffer"></param>
        private void NetPortCmd(string ipAddressString, int port, byte[] buffer)
        {
            // Two nested try blocks split the failures: the outer one logs a bad address string
            // from IPAddress.Parse, and the inner one logs connect or send errors while its
            // finally closes the socket. Neither rethrows, so callers such as
            // CashBoxDisplayOpendoor learn nothing about success.
            try
            {
                IPAddress ip = IPAddress.Parse(ipAddressString);
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    IPEndPoint point = new IPEndPoint(ip, port);
                    sock.Connect(point);
                    sock.Send(buffer, buffer.Length, SocketFlags.None);
                    // This 50 ms pause before the socket is closed in the finally block is the
                    // only difference from NetPortSend.
                    Thread.Sleep(50);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(ipAddressString + "|" + port.ToString() + "|" + ex.Message);
                }
                finally
                {
                    sock.Close();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("IP参数错误" + ex.Message);
            }
        }

        /// <summary>
        /// 蜂鸣提示
        /// </summary>
        /// <param name="ipAddressString"></param>
        /// <param name="port"></param>
        private void CashBoxDisplayOpendoor(string ipAddressString, int port)
        {
            int on = 3;//on工作时间 t1=on*100ms
            if (on <= 0)
            {
                return;
            }

            int off = 20;//off关闭时间 t2=off*100ms

            // The frame is the beep command head followed by three bytes: on-time, off-time and
            // repeat count.
            byte[] head = PrinterCmdUtilsHelper.GetBeepCmd();//enq指令

            byte[] groups = new byte[head.Length + 3];
            head.CopyTo(groups, 0);
            // The expression adds six for every full ten, which turns a decimal value below 100
            // into packed decimal digits: on = 3 gives 3 + 0 = 0x03, and off = 20 on the next line
            // gives 20 + 2*6 = 32 = 0x20. Because + binds tighter than &, the mask applies to the
            // sum.
            groups[head.Length] = (byte)(0x00FF & on + (0x00FF & on) / 10 * 0x06);//t1=？ * 100ms
            groups[head.Length + 1] = (byte)(0x00FF & off + (0x00FF & off) / 10 * 0x06);//t2=？ * 100ms
            groups[head.Length + 2] = 3;//蜂鸣器蜂鸣次数=3次
            // The frame is sent fire-and-forget; NetPortCmd logs and swallows any failure.
            NetPortCmd(ipAddressString, port, groups);
        }
        /// <summary>
        /// 网口打印
        /// </summary>
        /// <param name="prnTicketTemplates"></param>
        /// <param name="printerParam"></param>
        /// <param name="prnInfo"></param>
        /// <returns></returns>
        private EnumPrinterStatus NetPrnByNewProps(List<PrnTicketInfo> prnTicketTemplates, PrinterParam printerParam, t_print_infoDto prnInfo)
        {
            //交易数据
            string printData = "";
            string prnLineStr = "";
            string dataServerIPAddress = printerParam.PrnIPAddress;
            // The socket is created before the try so that the finally can close it on every path,
            // including a failed parse of PrnIPAddress.
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IPAddress ip = IPAddress.Parse(dataServerIPAddress);
                List<byte[]> datas = new List<byte[]>();
                byte[] dataTypes = null;
                // Each template line contributes a font-size command from its iHeigtTimes
                // multiplier, then its text and a line feed; iHeigtTimes.Value throws when null,
                // which lands in the catch and returns PrnError.
                foreach (var item in prnTicketTemplates)
                {
                    prnLineStr = item.sPrnLineStr;
                    datas.Add(PrinterCmdUtilsHelper.fontSetTimes(item.iHeigtTimes.Value));
                    datas.Add(Encoding.Default.GetBytes(prnLineStr + "\n"));
                }
                datas.Add(PrinterCmdUtilsHelper.nextLine(3));
                //切纸
                datas.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());

                // After merging, the bytes are decoded with Encoding.Default and split on '\n' so
                // each piece can be sent separately; the split also cuts at any 0x0A byte inside
                // the command chunks.
                dataTypes = PrinterCmdUtilsHelper.byteMerger(datas);


                printData = Encoding.Default.GetString(dataTypes);

                string[] printLines = printData.Split('\n');

                // The port is fixed at 9100 regardless of PrinterParam.
                sock.Connect(new IPEndPoint(ip, 9100));
                int i = 0;
                foreach (var item in printLines)
                {
                    i++;
                    byte[] toSendByte = new byte[item.Length];
                    toSendByte = Encoding.Default.GetBytes(item);
                    sock.Send(toSendByte, toSendByte.Length, SocketFlags.None);

                    //换行
                    if (i != printLines.Length)
                    {
                        // Split removed the separators, so a byte 10 is sent after every piece
                        // except the last: "a\nb" goes out as "a", 10, "b", matching the merged
                        // text.
                        byte[] toSendByte2 = new byte[1];
                        toSendByte2[0] = 10;
                        sock.Send(toSendByte2, 1, SocketFlags.None);
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("打印机网口打印异常" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                sock.Close();
            }

            // Normal is returned once every piece has been sent; it reflects no status read back
            // from the printer.
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 并口打印
        /// </summary>
        /// <param name="prnTicketTemplates">凭单格式</param>
        /// <param name="printerParam">打印机参数</param>
        /// <param name="qrcodeImgBase64">支付二维码图片路径</param>
        /// <param name="sAdLogoBase64Data">附加文本</param>
        /// <returns></returns>
        private EnumPrinterStatus poolPrnByNewProps(List<PrnTicketInfo> prnTicketTemplates, PrinterParam printerParam,
            string qrcodeImgBase64 = "", string sAdLogoBase64Data = "")
        {
            // The ticket is built in a fixed order: head logo, lines, QR image, extra text, end
            // logo, feed, cut. It is then sent in one call to the Windows printer named PrnName.
            try
            {
                List<byte[]> datas = new List<byte[]>();
                byte[] dataTypes = null;
                string prnLineStr = "";



                // The head and end logos come from the global CommBusiness.sysPrnParam, not from
                // printerParam; a missing file or blank path just skips the logo.
                if (File.Exists(CommBusiness.sysPrnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.HeadLogoUrl))
                {
                    Image headImage = Image.FromFile(CommBusiness.sysPrnParam.HeadLogoUrl);
                    // The head logo is stretched to 600x600 pixels before conversion, the end logo
                    // further down to 300x300; the source Image is disposed as soon as the Bitmap
                    // copy exists, which releases the file.
                    Bitmap bitmap1 = new Bitmap(headImage, 600, 600);
                    headImage.Dispose();
                    byte[] logoBytes1 = null;
                    byte[] logoBytes2 = null;
                    logoBytes1 = PrinterCmdUtilsHelper.bmpToByte(bitmap1);
                    bitmap1.Dispose();
                    logoBytes2 = Encoding.Default.GetBytes("\n");
                    datas.Add(logoBytes1);
                    datas.Add(logoBytes2);
                }
                foreach (var item in prnTicketTemplates)
                {
                    prnLineStr = item.sPrnLineStr;
                    // The page type is matched by substring in a fixed order, so a type containing
                    // both #833FXHY and #58XHY gets the two ZhenDa commands, not the 58 one.
                    if (printerParam.PrnPageType.Contains("#833FXHY"))
                    {
                        datas.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(item.iHeigtTimes.Value));
                        datas.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(item.iHeigtTimes.Value));
                    }
                    else if (printerParam.PrnPageType.Contains("#58XHY"))
                    {
                        datas.Add(PrinterCmdUtilsHelper.fontSetTimes58(item.iHeigtTimes.Value));
                    }
                    else if (printerParam.PrnPageType.Contains("#YanKeXHY"))
                    {
                        datas.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(item.iHeigtTimes.Value));
                    }
                    else
                    {
                        datas.Add(PrinterCmdUtilsHelper.fontSetTimes(item.iHeigtTimes.Value));
                    }

                    datas.Add(Encoding.Default.GetBytes(prnLineStr + "\r\n"));
                    // PrnRowHeightMore "D" adds an empty line after every ticket line, doubling
                    // the spacing.
                    if (printerParam.PrnRowHeightMore == "D")
                    {
                        datas.Add(Encoding.Default.GetBytes("\r\n"));
                    }
                }

                // qrcodeImgBase64 is read as an image file path; the 58 variant of the QR
                // conversion is followed by "\r\n", the others by "\n".
                if (File.Exists(qrcodeImgBase64) && !string.IsNullOrWhiteSpace(qrcodeImgBase64))
                {
                    Image qrImage = Image.FromFile(qrcodeImgBase64);
                    Bitmap bitmap9 = new Bitmap(qrImage);
                    qrImage.Dispose();
                    byte[] logoBytes = null;
                    byte[] logoBytes9 = null;
                    if (printerParam.PrnPageType.Contains("#58XHY"))
                    {
                        logoBytes = PrinterCmdUtilsHelper.qrCodeBmpToByte58(bitmap9);
                        logoBytes9 = Encoding.Default.GetBytes("\r\n");
                    }
                    else
                    {
                        logoBytes = PrinterCmdUtilsHelper.qrCodeBmpToByte(bitmap9);
                        logoBytes9 = Encoding.Default.GetBytes("\n");
                    }
                    bitmap9.Dispose();
                    //图片转字节集
                    datas.Add(logoBytes);
                    datas.Add(logoBytes9);
                }

                // sAdLogoBase64Data is printed as plain text framed by line feeds; it is not
                // decoded.
                if (!string.IsNullOrWhiteSpace(sAdLogoBase64Data))
                {
                    var logoBytes12 = Encoding.Default.GetBytes("\n" + sAdLogoBase64Data + "\n");
                    datas.Add(logoBytes12);
                }


                if (File.Exists(CommBusiness.sysPrnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.EndLogoUrl))
                {
                    Image endImage = Image.FromFile(CommBusiness.sysPrnParam.EndLogoUrl);
                    Bitmap bitmap9 = new Bitmap(endImage, 300, 300);
                    endImage.Dispose();
                    byte[] logoBytes1 = null;
                    byte[] logoBytes2 = null;
                    logoBytes1 = PrinterCmdUtilsHelper.bmpToByte(bitmap9);
                    bitmap9.Dispose();
                    logoBytes2 = Encoding.Default.GetBytes("\n");
                    datas.Add(logoBytes1);
                    datas.Add(logoBytes2);
                }


                try
                {
                    int iEndRows = 3;
                    int parsedRows;
                    // FeedingEndLines defaults to 3 when it does not parse, and three more lines
                    // are always added: "2" feeds 5 lines, while null or "abc" feeds 6.
                    if (int.TryParse(printerParam.FeedingEndLines, out parsedRows))
                    {
                        iEndRows = parsedRows;
                    }
                    datas.Add(PrinterCmdUtilsHelper.nextLine(iEndRows + 3));
                }
                catch { }

                //切纸
                if (!printerParam.PrnPageType.Contains("#58XHY"))
                {
                    // Non-58 paper is always partially cut; 58 paper is cut only when JudgeCutPage
                    // is "1", with the XinYe cut when the type also contains #833FXHY.
                    datas.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                }
                else
                {
                    if (printerParam.JudgeCutPage == "1")
                    {
                        if (printerParam.PrnPageType.Contains("#833FXHY"))
                        {
                            datas.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());

                        }
                        else
                        {
                            datas.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                        }
                    }
                }

                dataTypes = PrinterCmdUtilsHelper.byteMerger(datas);
                // The return value of SendBytesToPrinter is not checked; only an exception turns
                // the result into PrnError.
                RawPrinterHelper.SendBytesToPrinter(printerParam.PrnName, dataTypes);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("poolPrnByNewProps" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 建立串口连接
        /// </summary>
        private bool CreateConnection(string prnPort)
        {
            // The result of MUEiKu7YNrN is kept in the shared field ciiiKDDlO9g, which WriteByte,
            // ReadString and CloseConnection all use; -1 counts as failure.
            ciiiKDDlO9g = MUEiKu7YNrN(prnPort, 0x40000000, 0, 0, 3, 0, 0);
            if (ciiiKDDlO9g != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 向打印机输出代码
        /// </summary>
        /// <param name="array">要写入的字节数组</param>
        private bool WriteByte(byte[] array)
        {
            // When ciiiKDDlO9g is -1 nothing is written and false is returned; otherwise the whole
            // array goes to tkIiKWfdJ2p with a fresh rRKxsGiD7xoawdpgD9xJ, and its bool result is
            // the answer.
            if (ciiiKDDlO9g != -1)
            {
                rRKxsGiD7xoawdpgD9xJ OverLap = new rRKxsGiD7xoawdpgD9xJ();
                int feedback = 0;
                return tkIiKWfdJ2p(ciiiKDDlO9g, array, array.Length, ref feedback, ref OverLap);
            }
            return false;
        }
        /// <summary>
        /// 串口数据读取
        /// </summary>
        /// <returns>读取的数据</returns>
        private string ReadString()
        {
            // Up to three bytes are read; positions not filled stay 0, so the result always holds
            // three numbers.
            byte[] returnData = new byte[3];
            string returnString = string.Empty;
            int returnLength = 0;
            D8viK8TRHs6(ciiiKDDlO9g, returnData, 3, ref returnLength, 0);
            if (returnData != null)
            {
                foreach (var item in returnData)
                {
                    // Each byte is appended as its decimal value with no separator, so bytes 18,
                    // 0, 0 give "1800".
                    returnString += item.ToString();
                }
            }

            return returnString;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        private bool CloseConnection()
        {
            // Returns the result of RV8iKHo86NJ for the current ciiiKDDlO9g; the field itself is
            // left unchanged.
            return RV8iKHo86NJ(ciiiKDDlO9g);
        }

        /// <summary>
        /// 串口打印
        /// </summary>
        /// <returns></returns>
        private EnumPrinterStatus ComPrnByNewProps(List<PrnTicketInfo> prnTicketTemplates, PrinterParam printerParam)
        {
            //打开串口
            if (!CreateConnection(printerParam.PrnPort))
            {
                // This return happens before the try, so CloseConnection is not reached here; once
                // the open succeeds, the finally below closes the connection on every path.
                return EnumPrinterStatus.PrnError;
            }

            //读取打印机状态
            string printerDeviceStatus = "";
            // The status read is skipped for #YanKeXHY types; its result is only logged and does
            // not decide whether printing goes on.
            if (!printerParam.PrnPageType.Contains("#YanKeXHY"))
            {
                printerDeviceStatus = ReadString();
            }
            Log4NetService.NotesToFile("[COM/USB状态]ReadString：" + printerDeviceStatus);

            List<byte[]> datas = new List<byte[]>();
            byte[] dataTypes = null;
            try
            {
                // Unlike poolPrnByNewProps, the logos here come from printerParam and keep their
                // original size, and no QR code or extra text is added.
                if (File.Exists(printerParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(printerParam.HeadLogoUrl))
                {
                    Image headImage = Image.FromFile(printerParam.HeadLogoUrl);
                    Bitmap bitmap1 = new Bitmap(headImage);
                    headImage.Dispose();
                    byte[] logoBytes = null;
                    byte[] logoEnd9 = null;
                    logoBytes = PrinterCmdUtilsHelper.bmpToByte(bitmap1);
                    bitmap1.Dispose();
                    logoEnd9 = Encoding.Default.GetBytes("\n");
                    datas.Add(logoBytes);
                    datas.Add(logoEnd9);
                }
                string prnLineStr = "";
                foreach (var item in prnTicketTemplates)
                {
                    prnLineStr = item.sPrnLineStr;
                    if (printerParam.PrnPageType.Contains("#833FXHY"))
                    {
                        datas.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(item.iHeigtTimes.Value));
                        datas.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(item.iHeigtTimes.Value));
                    }
                    else if (printerParam.PrnPageType.Contains("#YanKeXHY"))
                    {
                        datas.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(item.iHeigtTimes.Value));
                    }
                    else if (printerParam.PrnPageType.Contains("#58XHY"))
                    {
                        // The KP58 command is chosen only when the type string contains both
                        // #58XHY and #KP58XHY.
                        if (printerParam.PrnPageType.Contains("#KP58XHY"))
                        {
                            datas.Add(PrinterCmdUtilsHelper.KP58fontSetTimes58(item.iHeigtTimes.Value));
                        }
                        else
                        {
                            datas.Add(PrinterCmdUtilsHelper.fontSetTimes58(item.iHeigtTimes.Value));
                        }
                    }
                    else
                    {
                        datas.Add(PrinterCmdUtilsHelper.fontSetTimes(item.iHeigtTimes.Value));
                    }
                    datas.Add(Encoding.Default.GetBytes(prnLineStr + "\r\n"));


                    if (printerParam.PrnRowHeightMore == "D")
                    {
                        datas.Add(Encoding.Default.GetBytes("\r\n"));
                    }

                }

                //结尾图片
                if (File.Exists(printerParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(printerParam.EndLogoUrl))
                {
                    Image endImage = Image.FromFile(printerParam.EndLogoUrl);
                    Bitmap bitmap9 = new Bitmap(endImage);
                    endImage.Dispose();
                    byte[] logoBytes = null;
                    byte[] logoEnd9 = null;
                    logoBytes = PrinterCmdUtilsHelper.bmpToByte(bitmap9);
                    bitmap9.Dispose();
                    logoEnd9 = Encoding.Default.GetBytes("\n");
                    datas.Add(logoBytes);
                    datas.Add(logoEnd9);
                }

                try
                {
                    int iEndRows = 3;
                    int parsedRows;
                    if (int.TryParse(printerParam.FeedingEndLines, out parsedRows))
                    {
                        iEndRows = parsedRows;
                    }
                    datas.Add(PrinterCmdUtilsHelper.nextLine(iEndRows + 3));
                }
                catch { }

                //切纸
                if (!printerParam.PrnPageType.Contains("#58XHY"))
                {
                    datas.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                }
                else
                {
                    if (printerParam.JudgeCutPage == "1")
                    {
                        if (printerParam.PrnPageType.Contains("#833FXHY"))
                        {
                            datas.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());
                        }
                        else
                        {
                            datas.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                        }
                    }
                }

                dataTypes = PrinterCmdUtilsHelper.byteMerger(datas);

                // A false write is logged and returned as PrnError; the finally still closes the
                // connection.
                if (!WriteByte(dataTypes))
                {
                    Log4NetService.NotesToFile("打印机串口打印异常");
                    return EnumPrinterStatus.PrnError;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("打印机串口打印异常" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                //关口连接
                CloseConnection();
            }

            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 网口发送数据
        /// </summary>
        /// <param name="ipAddressString"></param>
        /// <param name="port"></param>
        /// <param name="buffer"></param>
        private void NetPortSend(string ipAddressString, int port, byte[] buffer)
        {
            // Follows the same connect, send and close sequence as NetPortCmd but closes without a
            // pause; errors are logged and never rethrown.
            try
            {
                IPAddress ip = IPAddress.Parse(ipAddressString);
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    IPEndPoint point = new IPEndPoint(ip, port);
                    sock.Connect(point);
                    sock.Send(buffer, buffer.Length, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(ipAddressString + "|" + port.ToString() + "|" + ex.Message);
                }
                finally
                {
                    sock.Close();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("IP参数错误" + ex.Message);
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <param name="sDrawerPortType"></param>
        /// <param name="sPrintName"></param>
        /// <param name="sSendCmd"></param>
        public void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd)
        {
            // "NoOpen" disables the drawer entirely; any other unknown type reaches the thread,
            // logs the request and does nothing.
            if (sDrawerPortType == "NoOpen")
            {
                return;
            }

            // The work runs on a background STA thread, so the caller returns at once and the
            // thread does not keep the process alive; every exception is caught and logged inside
            // it.
            Thread thread = new Thread(() =>
            {
                try
                {
                    Log4NetService.NotesToFile("[OpenDrawerCmd]" + "|" + sSendCmd + "|" + sDrawerPortType + "|" + sPrintName);
                    //1并口默认打开
                    if (sDrawerPortType == "BingK")
                    {

                        // "请选择" is the placeholder that GetLabelPrnName puts first, so an unchosen
                        // printer sends nothing.
                        if (!string.IsNullOrWhiteSpace(sPrintName) && sPrintName != "请选择")
                        {
                            RawPrinterHelper.SendStringToPrinter(sPrintName, sSendCmd);
                        }
                    }
                    //2串口
                    else if (sDrawerPortType == "ComK")
                    {
                        if (CreateConnection(sPrintName))
                        {
                            // For this port type sSendCmd holds decimal byte values separated by
                            // '|': "27|112|0" becomes {27, 112, 0}; a part above 255 or not
                            // numeric throws and is logged by the catch below.
                            string[] cmdByte = sSendCmd.Split('|');
                            byte[] sendCmd = new byte[cmdByte.Length];
                            for (int i = 0; i < cmdByte.Length; i++)
                            {
                                sendCmd[i] = Convert.ToByte(cmdByte[i]);
                            }
                            WriteByte(sendCmd);
                        }
                        CloseConnection();
                    }
                    //3网口
                    else if (sDrawerPortType == "WangK")
                    {
                        // For the network type sPrintName is taken as the printer's IP address on
                        // port 9100 and the fixed beep frame is sent; sSendCmd is not used.
                        CashBoxDisplayOpendoor(sPrintName, 9100);
                    }
                    //4USB
                    else if (sDrawerPortType == "USBPort")
                    {
                        // Unlike the parallel branch, only null is rejected here; a blank or
                        // placeholder name is still passed on.
                        if (sPrintName != null)
                        {
                            RawPrinterHelper.SendStringToPrinter(sPrintName, sSendCmd);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(ex.Message);
                }
            }
            );

            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// 写txt文件
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="sContentStr"></param>
        public void WriteTxtFile(string sFileName, string sContentStr)
        {
            // Nothing is written when the file does not exist; AppendAllLines adds the text
            // followed by a line terminator, and the UTF-8 round trip returns the same text for
            // well-formed strings.
            string fileName = sFileName;
            byte[] data = Encoding.UTF8.GetBytes(sContentStr);
            List<string> str1 = new List<string>();
            str1.Add(Encoding.UTF8.GetString(data));
            if (File.Exists(fileName))
            {
                File.AppendAllLines(fileName, str1);
            }
        }

        /// <summary>
        /// 反射（Reflections）
        /// </summary>
        /// <param name="o"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private object GetValue(object o, string item)
        {
            // A public property is looked up first and wins over a public field of the same name;
            // when neither exists, a FormatException naming the member is thrown, and o must not
            // be null.
            Type myType = o.GetType();
            PropertyInfo myPropertyInfo = myType.GetProperty(item);
            if (myPropertyInfo != null)
            {
                return myPropertyInfo.GetValue(o, null);
            }
            FieldInfo myFieldInfo = myType.GetField(item);
            if (myFieldInfo != null)
            {
                return myFieldInfo.GetValue(o);
            }
            else
                throw new FormatException("属性代码不正确：" + item);

        }
        #endregion

        /// <summary>
        /// 凭单对齐方式
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemAlignment()
        {
            // Each option method returns a new collection per call, so a caller may change its
            // copy without affecting others.
            return new ObservableCollection<string>() { "左对齐", "右对齐", "居中对齐" };
        }

        /// <summary>
        /// 超宽打印
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemOverWidth()
        {
            return new ObservableCollection<string>() { "舍弃多余", "自动换行", "缩放字宽" };
        }

        /// <summary>
        /// 补单端口类型
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemRepPortType()
        {
            return new ObservableCollection<string>() { "系统端口", "IP端口" };
        }

        /// <summary>
        /// 补单数量
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemRepBeiShu()
        {
            // The multiples are the strings "1" to "4", not numbers.
            return new ObservableCollection<string>() { "1", "2", "3", "4" };
        }

        /// <summary>
        /// 毫米转为像素的方法
        /// A4  8.27，11.69
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public double MillimetersToPixelsWidth(double length)
        {
            // One inch is 25.4 mm, so pixels = mm * dpi / 25.4; for example, 80 mm at a GlobaldpiX
            // of 96 gives 302.36.
            return length * CommBusiness.GlobaldpiX / (25.4);
        }
        /// <summary>
        /// 获取宽度
        /// </summary>
        /// <param name="actItemWidth"></param>
        /// <param name="actFontNo"></param>
        /// <param name="actBold"></param>
        /// <returns></returns>
        public double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
            // The width is measured on actItemWidth copies of the full-width character 中 in
            // Microsoft YaHei at size actFontNo, bold only when actBold is 1; an actItemWidth of 0
            // measures an empty string.
            double width = 1;
            string sTemp = "";
            for (int i = 0; i < actItemWidth; i++)
            {
                sTemp += "中";
            }

            FontStretch stretch = new FontStretch();
            if (actBold == 1)
            {
                width = GetTextDisplayWidthHelper.GetTextDisplayWidth(sTemp, new System.Windows.Media.FontFamily("Microsoft YaHei"), FontStyles.Normal, FontWeights.Bold,
                     stretch,
                    actFontNo);

            }
            else
            {
                width = GetTextDisplayWidthHelper.GetTextDisplayWidth(sTemp, new System.Windows.Media.FontFamily("Microsoft YaHei"), FontStyles.Normal, FontWeights.Normal,
                     stretch,
                    actFontNo);
            }
            return width;
        }

        /// <summary>
        /// 获取高度
        /// </summary>
        /// <param name="actItemLines"></param>
        /// <param name="actFontNo"></param>
        /// <returns></returns>
        public double GetHeightPixesByFont(int actItemLines, int actFontNo)
        {
            // The fixed phrase is repeated actItemLines times on one line with no breaks and
            // measured with GDI+ through a temporary Panel's window handle; actFontNo is in
            // points, the default unit of System.Drawing.Font.
            string sTemp = "";
            for (int i = 0; i < actItemLines; i++)
            {
                sTemp += "中楚富丽萨克的房间里卡塞饭卡十九大疯狂";
            }
            var panel = new System.Windows.Forms.Panel();
            var graphics = System.Drawing.Graphics.FromHwnd(panel.Handle);
            var font = new System.Drawing.Font("Microsoft YaHei", actFontNo);
            var size = graphics.MeasureString(sTemp, font);
            double result = size.Height;

            font.Dispose();
            graphics.Dispose();
            panel.Dispose();
            return result;
        }

        public double GetPrnItemWidth(int actItemWidth, int actFontNo)
        {
            double size = 1;
            // The point size is converted to millimetres (1 pt = 25.4/72 mm). With actItemWidth 20
            // and actFontNo 9, that is 9*25.4/72 = 3.175, then 20/2 * 3.175 * 6.3 = 200.03.
            size = actFontNo * 25.4 / 72.0;
            return actItemWidth / 2.0 * size * 6.3;
        }
        public double GetPrnItemHeight(int actItemLines, int actFontNo)
        {
            double size = 1;
            // This uses the same point-to-millimetre size times 5.3 per line: 2 lines at font 9
            // give 2 * 3.175 * 5.3 = 33.66.
            size = actFontNo * 25.4 / 72.0;
            return actItemLines * size * 5.3;
        }
        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public string cutLeftSubstring(string str, int length)
        {
            // Null, empty or a negative length yield ""; a length of 0 also yields "" because the
            // loop never runs.
            if (str == null || str.Length == 0 || length < 0)
            {
                return "";
            }
            //获取所有的字符串
            var unicode = Encoding.Unicode;
            // In UTF-16 little-endian each char is two bytes; the low byte always counts 1 and the
            // high byte counts 1 more when non-zero, so characters below U+0100 have width 1 and
            // all others width 2.
            var bytes = unicode.GetBytes(str);
            int sum = 0;
            int i = 0;
            while (i < bytes.GetLength(0) && sum < length)
            {
                if (i % 2 == 0)
                {
                    sum++;
                }
                else
                {
                    if (bytes[i] > 0)
                    {
                        sum++;
                    }
                }
                i++;
            }
            //奇数边界值
            if (i % 2 == 1)
            {
                // Stopping on an odd index means the limit was reached after a character's low
                // byte. A non-zero high byte means a width-2 character would overflow, so it is
                // dropped; otherwise the width-1 character is kept whole. "a中b" with length 2
                // stops at i = 3, bytes[3] is 0x4E, so i becomes 2 and the result is "a"; with
                // length 3 it returns "a中".
                if (bytes[i] > 0)
                {
                    i--;
                }
                else
                {
                    i++;
                }
            }
            return unicode.GetString(bytes, 0, i);
        }

        /// <summary>
        /// 获取标签打印名称列表
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetLabelPrnName()
        {
            // The placeholder "请选择" always comes first; if enumerating installed printers throws,
            // the list holds only it.
            ObservableCollection<string> prnNames = new ObservableCollection<string>();
            prnNames.Add("请选择");
            try
            {
                foreach (string fPrinterName in PrinterSettings.InstalledPrinters)
                {
                    prnNames.Add(fPrinterName);
                }
            }
            catch
            {
            }
            return prnNames;
        }

        public void OpenDrawerCmdByPayway(t_bi_paywayDto payway)
        {
            if (payway == null)
            {
                return;
            }
            // The drawer opens only for a payment way whose opendrawer is 1, using the port type,
            // printer name and command from the global CommBusiness settings.
            if (payway.opendrawer == 1)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }

        public void OpenDrawerCmdByPayway(List<t_bi_paywayDto> list)
        {
            if (list == null)
            {
                return;
            }
            // At least one entry with opendrawer 1 opens the drawer once, however many match; an
            // empty list does nothing.
            if (list.FirstOrDefault(u => u.opendrawer == 1) != null)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }
    }
}
