/*
 * Turns receipt lines and printer settings into one printer byte stream and sends it, opens the
 * cash drawer on a background thread, and reads and writes receipt template rows and print models
 * in the local database. Printing goes through one path: an optional header logo, then a font-size
 * command and text for each line, then an optional footer logo, paper feed and an optional cut,
 * all merged by byteMerger and sent by sendCmdToPrintPro. Drawer and template methods read shared
 * settings from CommBusiness, such as the printer name, drawer port and command, and the store
 * sid. The other members measure text and millimetres for the layout designer, or return fixed
 * option lists for its drop-downs.
 */
using Models;
using Models.DtoModels;
using Models.ModelHelper;
using Models.PayModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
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
using System.Text;
using System.Threading;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IBaseBusiness.IPrnModelBusiness
    {
        private EnumPrinterStatus PrnTicketStr(List<PrnTicketInfo> sPrnWinStrLine, PrinterParam sPrnParam)
        {
            // Stops with PrnError before building anything when IsPrnPort rejects the configured
            // port.
            Log4NetService.NotesToFile("1 PrnTicketStr InforStr " + sPrnParam.PrnPort);
            if (!IsPrnPort(sPrnParam.PrnPort))
            {
                return EnumPrinterStatus.PrnError;
            }
            string disparetypeCmd = "";
            if (!sPrnParam.PrnPageType.Contains("58"))
            {
                disparetypeCmd = disparetype();
            }
            Log4NetService.NotesToFile("2 PrnTicketStr CMD " + disparetypeCmd);
            List<byte[]> list = new List<byte[]>();
            byte[] array = null;
            try
            {
                // File.Exists is false for null or empty paths, so a missing or blank logo path
                // adds nothing. A found logo is followed by a newline so the first text line
                // starts below it.
                if (File.Exists(sPrnParam.HeadLogoUrl) && !string.IsNullOrWhiteSpace(sPrnParam.HeadLogoUrl))
                {
                    Image headImage = Image.FromFile(sPrnParam.HeadLogoUrl);
                    Bitmap bitmap = new Bitmap(headImage);
                    headImage.Dispose();
                    byte[] item = PrinterCmdUtilsHelper.bmpToByte(bitmap);
                    bitmap.Dispose();
                    byte[] item2 = System.Text.Encoding.Default.GetBytes("\n");
                    list.Add(item);
                    list.Add(item2);
                }
                string text = "";
                // For each line, a font-size command comes first and then its text, so the size
                // applies to that text.
                foreach (PrnTicketInfo item3 in sPrnWinStrLine)
                {
                    text = item3.sPrnLineStr;
                    // The order of the branches matters because the checks use Contains. A page
                    // type containing both "80" and "QPK" takes the "80" branch, and "58MM" types
                    // split on "KP". A null iHeigtTimes makes .Value throw, and the outer catch
                    // turns that into PrnError.
                    if (sPrnParam.PrnPageType.Contains("80"))
                    {
                        list.Add(PrinterCmdUtilsHelper.ZhenDaCHNfontSetTimes(item3.iHeigtTimes.Value));
                        list.Add(PrinterCmdUtilsHelper.ZhenDaENfontSetTimes(item3.iHeigtTimes.Value));
                    }
                    else if (sPrnParam.PrnPageType.Contains("QPK"))
                    {
                        list.Add(PrinterCmdUtilsHelper.YanKefontSetTimes(item3.iHeigtTimes.Value));
                    }
                    else if (sPrnParam.PrnPageType.Contains("58MM"))
                    {
                        if (sPrnParam.PrnPageType.Contains("KP"))
                        {
                            list.Add(PrinterCmdUtilsHelper.KP58fontSetTimes58(item3.iHeigtTimes.Value));
                        }
                        else
                        {
                            list.Add(PrinterCmdUtilsHelper.fontSetTimes58(item3.iHeigtTimes.Value));
                        }
                    }
                    else
                    {
                        list.Add(PrinterCmdUtilsHelper.fontSetTimes(item3.iHeigtTimes.Value));
                    }
                    // Text is encoded with the system default ANSI code page, not UTF-8.
                    list.Add(System.Text.Encoding.Default.GetBytes(text + "\n"));
                    // When PrnRowHeightMore is "0", a full-width space is added after each line.
                    if (sPrnParam.PrnRowHeightMore == "0")
                    {
                        list.Add(System.Text.Encoding.Default.GetBytes("　"));
                    }
                }
                // The footer logo bytes come before the feed and the cut in the stream.
                if (File.Exists(sPrnParam.EndLogoUrl) && !string.IsNullOrWhiteSpace(sPrnParam.EndLogoUrl))
                {
                    Image endImage = Image.FromFile(sPrnParam.EndLogoUrl);
                    Bitmap bitmap2 = new Bitmap(endImage);
                    endImage.Dispose();
                    byte[] item = PrinterCmdUtilsHelper.bmpToByte(bitmap2);
                    bitmap2.Dispose();
                    byte[] item2 = System.Text.Encoding.Default.GetBytes("\n");
                    list.Add(item);
                    list.Add(item2);
                }
                try
                {
                    // If FeedingEndLines does not parse, the default 3 is kept. For example, "2"
                    // becomes nextLine(5).
                    int num = 3;
                    if (!int.TryParse(sPrnParam.FeedingEndLines, out num)) { num = 3; }
                    list.Add(PrinterCmdUtilsHelper.nextLine(num + 3));
                }
                catch
                {
                }
                // Page types without "不切纸" always get a partial cut. Those with it get a cut only
                // when JudgeCutPage is "1", using the XinYe variant when the type also contains
                // "1下午1:884".
                if (!sPrnParam.PrnPageType.Contains("不切纸"))
                {
                    list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                }
                else if (sPrnParam.JudgeCutPage == "1")
                {
                    if (sPrnParam.PrnPageType.Contains("1下午1:884"))
                    {
                        list.Add(PrinterCmdUtilsHelper.XinYefeedPaperCutPartial());
                    }
                    else
                    {
                        list.Add(PrinterCmdUtilsHelper.feedPaperCutPartial());
                    }
                }
                array = PrinterCmdUtilsHelper.byteMerger(list);
                sendCmdToPrintPro(array);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("PrnTicketStr sPrnParam:" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                // Runs on both success and failure, so ReleasePrnMemory is called on every path
                // after the port check.
                ReleasePrnMemory();
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// Sends raw bytes to a printer over TCP and never throws to its caller. A bad IP string is
        /// logged with the "IPPrinter" prefix, and connect or send errors are logged with the
        /// address and port.
        /// </summary>
        private void SendCommToPort(string strIp, int portNum, byte[] cmd)
        {
            try
            {
                IPAddress address = IPAddress.Parse(strIp);
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(new IPEndPoint(address, portNum));
                    socket.Send(cmd, cmd.Length, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile(strIp + "  " + portNum.ToString() + " " + ex.Message);
                }
                finally
                {
                    // Closing in finally releases the socket even when Connect or Send fails.
                    if (socket != null)
                    {
                        socket.Close();
                    }
                }
            }
            catch (Exception ex2)
            {
                Log4NetService.NotesToFile("IPPrinter: " + ex2.Message);
            }
        }

        /// <summary>
        /// Does nothing when the drawer port type equals "钱箱禁用". Otherwise the command is sent on a
        /// background STA thread, so the caller is not blocked and the thread does not keep the
        /// process alive.
        /// </summary>
        public void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd)
        {
            if (!(sDrawerPortType == "钱箱禁用"))
            {
                Thread thread = new Thread(delegate ()
                {
                    // "0" selects the fixed 12-byte sequence below. Any other value is the
                    // configured command string.
                    if (sSendCmd == "0")
                    {
                        byte[] cmd = new byte[12]
                        {
                            27,
                            112,
                            2,
                            60,
                            120,
                            27,
                            112,
                            3,
                            60,
                            120,
                            27,
                            117
                        };
                        PrinterCmdUtilsHelper.sendCmdToPrint(sPrintName, cmd, Encoding.GetEncoding("GB2312"));
                    }
                    else
                    {
                        string text = sSendCmd;
                        // A command string containing an uppercase "X" is first run through ToHex
                        // before StrToToHexByte turns it into bytes.
                        if (text.IndexOf("X") != -1)
                        {
                            text = Models.HelperModel.BaseTextHelper.ToHex(sSendCmd);
                        }
                        byte[] cmd = PrinterCmdUtilsHelper.StrToToHexByte(text);
                        PrinterCmdUtilsHelper.sendCmdToPrint(sPrintName, cmd, Encoding.GetEncoding("GB2312"));
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Appends the content plus a line break only when the file already exists; a missing file
        /// is never created. The UTF-8 encode and decode returns the same text for well-formed
        /// strings.
        /// </summary>
        public void WriteTxtFile(string sFileName, string sContentStr)
        {
            string path = sFileName;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sContentStr);
            List<string> list = new List<string>();
            list.Add(Encoding.UTF8.GetString(bytes));
            if (File.Exists(path))
            {
                File.AppendAllLines(path, list);
            }
        }

        /// <summary>
        /// Reads a member value by name, checking public properties first and then public fields,
        /// with a case-sensitive match. It throws FormatException when neither exists.
        /// </summary>
        private object GetProperty(object item, string proName)
        {
            Type type = item.GetType();
            System.Reflection.PropertyInfo property = type.GetProperty(proName);
            if (property != null)
            {
                return property.GetValue(item, null);
            }
            System.Reflection.FieldInfo field = type.GetField(proName);
            if (field != null)
            {
                return field.GetValue(item);
            }
            throw new FormatException("数据格式无法解析：" + proName);
        }

        /// <summary>
        /// 获得项目布局格式集合
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemAlignment()
        {
            // Each call returns a new collection, so a caller can change its copy without
            // affecting others.
            return new ObservableCollection<string> { "左对齐", "右对齐", "居中对齐" };
        }

        /// <summary>
        /// 获得项目超出格式集合
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemOverWidth()
        {
            return new ObservableCollection<string> { "不缩进", "缩至一行", "半角全角缩小" };
        }

        /// <summary>
        /// 获得项目打印端口类型数据源
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemRepPortType()
        {
            return new ObservableCollection<string> { "USB方式", "并口方式" };
        }
        /// <summary>
        /// 获得项目打印框格式集合
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetItemRepBeiShu()
        {
            return new ObservableCollection<string> { "单倍单式样", "单倍双式样", "双倍单式样", "双倍双式样" };
        }

        /// <summary>
        /// There are 25.4 mm per inch. At a GlobaldpiX of 96, 80 mm gives 80 * 96 / 25.4 ≈ 302.36
        /// pixels.
        /// </summary>
        public double MillimetersToPixelsWidth(double length)
        {
            return length * CommBusiness.GlobaldpiX / 25.4;
        }

        /// <summary>
        /// Measures the width of actItemWidth copies of one full-width character in 宋体 at size
        /// actFontNo, using GetTextDisplayWidthHelper. An actBold of 1 means bold and any other
        /// value means normal weight. A width of zero or less measures an empty string.
        /// </summary>
        public double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
            double result = 1.0;
            string text = "";
            for (int i = 0; i < actItemWidth; i++)
            {
                text += "冰";
            }
            System.Windows.FontStretch fontStretches = new System.Windows.FontStretch();
            if (actBold == 1)
            {
                result = GetTextDisplayWidthHelper.GetTextDisplayWidth(text, new System.Windows.Media.FontFamily("宋体"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, fontStretches, actFontNo);
            }
            else
            {
                result = GetTextDisplayWidthHelper.GetTextDisplayWidth(text, new System.Windows.Media.FontFamily("宋体"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, fontStretches, actFontNo);
            }
            return result;
        }

        /// <summary>
        /// Builds the same repeated-character string and measures it with GDI+ on a graphics
        /// surface taken from a new Panel's window handle. The font size is in points, the default
        /// unit of System.Drawing.Font.
        /// </summary>
        public double GetHeightPixesByFont(int actItemLines, int actFontNo)
        {
            string text = "";
            for (int i = 0; i < actItemLines; i++)
            {
                text += "冰";
            }
            System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(panel.Handle);
            System.Drawing.Font font = new System.Drawing.Font("宋体", actFontNo);
            SizeF sizeF = graphics.MeasureString(text, font);
            double height = sizeF.Height;
            font.Dispose();
            graphics.Dispose();
            panel.Dispose();
            return height;
        }
        /// <summary>
        /// Converts the font size from points to millimetres (pt * 25.4 / 72) and scales by half
        /// the item width and 6.3. For width 10 and font 12: 12 * 25.4 / 72 ≈ 4.233, then 5 * 4.233
        /// * 6.3 ≈ 133.35.
        /// </summary>
        public double GetPrnItemWidth(int actItemWidth, int actFontNo)
        {
            double num = 1.0;
            num = (double)actFontNo * 25.4 / 72.0;
            return (double)actItemWidth / 2.0 * num * 6.3;
        }

        /// <summary>
        /// Uses the same point-to-millimetre conversion, times the number of lines and 5.3. For 2
        /// lines at font 12: 2 * 4.233 * 5.3 ≈ 44.87.
        /// </summary>
        public double GetPrnItemHeight(int actItemLines, int actFontNo)
        {
            double num = 1.0;
            num = (double)actFontNo * 25.4 / 72.0;
            return (double)actItemLines * num * 5.3;
        }
        /// <summary>
        /// Cuts str to at most length display units. Characters at or above U+0100 count as 2 units
        /// and lower characters count as 1. Null, empty or negative input gives "".
        /// </summary>
        public string cutLeftSubstring(string str, int length)
        {
            if (str == null || str.Length == 0 || length < 0)
            {
                return "";
            }

            // Encoding.Unicode is UTF-16 little-endian, so the odd bytes are the high bytes. A
            // non-zero high byte marks a double-width character.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
            int n = 0;//  表示当前的字节数
            int i = 0;

            for (; i < bytes.GetLength(0) && n < length; i++)
            {
                if (i % 2 == 0)  //偶数位置， 如0、2、4等，为UCS2编码中两个字节的第一个字节
                {
                    n++;
                }
                else
                    if (bytes[i] > 0)
                {
                    n++;
                }
            }

            // An odd i means the loop ended after counting only the low byte of a character. If
            // that character is wide it is dropped, otherwise it is kept. For "a中b" with length 2,
            // i stops at 3, the high byte of 中 is non-zero, i becomes 2 and "a" is returned.
            if ((i % 2 == 1))
            {
                if (bytes[i] > 0)
                {
                    i = i - 1;
                }
                else
                {
                    i = i + 1;
                }
            }
            return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
        }

        /// <summary>
        /// The default-printer label is always first. If enumerating installed printers fails, the
        /// error is swallowed and only that entry is returned.
        /// </summary>
        public ObservableCollection<string> GetLabelPrnName()
        {
            ObservableCollection<string> observableCollection = new ObservableCollection<string>();
            observableCollection.Add("默认打印机");
            try
            {
                foreach (string item in PrinterSettings.InstalledPrinters)
                {
                    observableCollection.Add(item);
                }
            }
            catch
            {
            }
            return observableCollection;
        }

        public void OpenDrawerCmdByPayway(Models.DtoModels.t_bi_paywayDto payway)
        {
            // Opens the drawer only for a non-null payway whose opendrawer is 1, using the global
            // drawer port, printer name and command.
            if (payway != null && payway.opendrawer == 1)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }
        public void OpenDrawerCmdByPayway(List<t_bi_paywayDto> list)
        {
            // Any one payway flagged with opendrawer 1 triggers a single drawer open, not one per
            // entry. A null list does nothing.
            if (list != null && list.FirstOrDefault((t_bi_paywayDto a) => a.opendrawer == 1) != null)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName, CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }

        /// <summary>
        /// 获得项目宽度格式集合
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<string> GetPrnPageWidth()
        {
            return new ObservableCollection<string> { "52*长", "58*长", "80*长" };
        }

        /// <summary>
        /// Returns 1 only when the WechatTicketFlag setting is "1", the payment platform is
        /// WeChatPay and some payment has payisonungionpay equal to 1. Otherwise it returns -1. A
        /// null payList makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public int GetWechatTicketFlag(List<t_sale_paywayDto> payList)
        {
            if (CommBusiness.systemParam.WechatTicketFlag != "1")
            {
                return -1;
            }
            if (CommBusiness.PaymentPlat != EnumPaymentPlatForm.WeChatPay)
            {
                return -1;
            }
            if (payList.FirstOrDefault((t_sale_paywayDto a) => a.payisonungionpay == 1) == null)
            {
                return -1;
            }
            return 1;
        }

        public List<PrnItemSet> GetPrnJZDItemList(string sRepName)
        {
            try
            {
                // Single quotes in the report name are doubled and a null name is treated as "".
                // On any database error this returns null rather than an empty list, so callers
                // must check for null.
                return DbHelper.ExecuteList<PrnItemSet>("select sItemName, iItemType, sOtherStr, iLinFrom, iLinTo,sHorAlignment,sOverWidth from t_ezd_printset where sRepName='" + (sRepName ?? "").Replace("'", "''") + "' and sid=" + CommBusiness.systemParam.sid);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnJZDItemList" + ex.Message);
            }
            return null;
        }
        public void InsertItemList(List<PrnItemSet> prnItemSets)
        {
            try
            {
                string str = "";
                // Only the first item's sRepName decides which t_pre_printset rows are deleted.
                // Every item is still inserted, whatever its own sRepName. A null list skips the
                // delete, then foreach throws and the error is only logged.
                if (prnItemSets != null && prnItemSets.Count() > 0)
                {
                    str = prnItemSets[0].sRepName;
                    DbHelper.ExecuteSql(string.Format("delete from t_pre_printset where reptype={0}", QuoteSqlText(str)));
                }
                foreach (PrnItemSet prnItemSet in prnItemSets)
                {
                    // The item is passed with the named @ placeholders, so its property values
                    // fill the insert.
                    DbHelper.ExecuteScalar("insert into t_pre_printset(id,reptype,itemtype,ismust,fontheight,fontwidth,istart,iend,printtype,reportstyle,printsize,sid) values(@id,@sRepName,@iItemType,@isMust,@sFontHeight,@sFontWidth,@iLinFrom,@iLinTo,@iPrnLocation,@iRepStyle,@printsize,@sid)", prnItemSet);
                }
                Thread.Sleep(50);
                // Rewrites every row for the current sid that has printtype 2 and printsize 0, not
                // only this report's rows. It sets printtype 0, printsize 1 and copies iColumnNum
                // into reportstyle.
                DbHelper.ExecuteSql(string.Format("update t_pre_printset set printtype=0,printsize=1,reportstyle=iColumnNum where printtype=2 and printsize=0 and sid={0}", CommBusiness.systemParam.sid.ToString()));
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("InsertItemList" + e.Message);
            }
        }

        public List<PrnItemSet> GetPrnCDDItemList(string sRepName)
        {
            try
            {
                // Works like GetPrnJZDItemList but reads t_ast_printset and fewer columns. It also
                // returns null on error.
                return DbHelper.ExecuteList<PrnItemSet>("select sItemName, iItemType, sOtherStr, iLinFrom, iLinTo from t_ast_printset where sRepName='" + (sRepName ?? "").Replace("'", "''") + "' and sid=" + CommBusiness.systemParam.sid);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnCDDItemList" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles any inner quotes, so it's becomes 'it''s'
        /// and null becomes ''.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Unlike the methods above, these template queries have no try/catch, so database errors
        /// reach the caller. Rows are filtered by template name, report type and sid, and sorted by
        /// iOrderID.
        /// </summary>
        public List<PrnItemSet> GetRepDBItemSetList(string sRepName, int iTmpRepType)
        {
            return DbHelper.ExecuteList<PrnItemSet>("select * from t_pre_printset where ReportStyle=" + QuoteSqlText(sRepName) + " and ReportType =" + iTmpRepType.ToString() + " and sid=" + CommBusiness.systemParam.sid.ToString() + " order by iOrderID");
        }
        public List<PrnItemSet> GetRepAreaDBItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            // Adds an iarea filter to the query of GetRepDBItemSetList.
            return DbHelper.ExecuteList<PrnItemSet>("select * from t_pre_printset where ReportStyle=" + QuoteSqlText(sRepName) + " and ReportType =" + iTmpRepType.ToString() + " and iarea=" + iTmpAreaSort.ToString() + " and sid=" + CommBusiness.systemParam.sid.ToString() + " order by iOrderID");
        }
        public List<PrnItemSet> GetRepDBItemSetListByArea(string sRepName, int iTmpRepType)
        {
            // Returns all areas together, sorted by iArea first and then iOrderID within each
            // area.
            return DbHelper.ExecuteList<PrnItemSet>("select * from t_pre_printset where ReportStyle=" + QuoteSqlText(sRepName) + " and ReportType =" + iTmpRepType.ToString() + " and sid=" + CommBusiness.systemParam.sid.ToString() + " order by iArea,iOrderID");
        }
        /// <summary>
        /// 获得某个区的小票打印项目
        /// </summary>
        public List<PrnItemSet> GetRepDBAreaItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            // Runs exactly the same query as GetRepAreaDBItemSetList.
            return DbHelper.ExecuteList<PrnItemSet>("select * from t_pre_printset where ReportStyle=" + QuoteSqlText(sRepName) + " and ReportType =" + iTmpRepType.ToString() + " and iarea=" + iTmpAreaSort.ToString() + " and sid=" + CommBusiness.systemParam.sid.ToString() + " order by iOrderID");
        }
        public List<t_print_modelDto> GetAllPrintModel(int iTmpRepType)
        {
            // modelname is aliased to name in the result. The sid here comes from
            // CommBusiness.GetSID(), not systemParam.sid.
            return DbHelper.ExecuteList<t_print_modelDto>("select id, modelname name,printtype, printsize, reportstyle, ordernum, useflag, actionflag from t_print_model where reportstyle=" + iTmpRepType.ToString() + " and sid=" + CommBusiness.GetSID().ToString());
        }

        public List<t_print_modelDto> GetSpecPrintModel(int type, int printtype, string printsize)
        {
            // printsize is compared as a quoted string with its quotes doubled, while type and
            // printtype are inserted as integers.
            return DbHelper.ExecuteList<t_print_modelDto>(string.Format("select id, modelname name,printtype, printsize, reportstyle, ordernum, useflag, actionflag from t_print_model where reportstyle={0} and printtype={1} and printsize='{2}' and sid={3}", type, printtype, (printsize ?? "").Replace("'", "''"), CommBusiness.GetSID().ToString()));
        }

        public void UpdatePrintModelUseFlag(string id, int ireptype, int printtype, string printsize)
        {
            try
            {
                // One statement flags the chosen id and clears the other models of this store in
                // the same reportstyle, printsize and printtype group.
                DbHelper.ExecuteSql("update t_print_model set useflag = case when id = @id then 1 else 0 end where reportstyle = @reportstyle and printsize = @printsize and printtype = @printtype and sid = @sid",
                    new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@id", id ?? ""), new System.Data.SQLite.SQLiteParameter("@reportstyle", ireptype), new System.Data.SQLite.SQLiteParameter("@printsize", printsize ?? ""),
                        new System.Data.SQLite.SQLiteParameter("@printtype", printtype), new System.Data.SQLite.SQLiteParameter("@sid", CommBusiness.systemParam.sid) });
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdatePrintModelUseFlag" + e.Message);
            }
        }
    }
}
