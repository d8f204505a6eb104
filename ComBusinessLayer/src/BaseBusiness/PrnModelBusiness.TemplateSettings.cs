/*
 * Collects the print-setup helpers behind the printer settings screens and the print jobs. Option
 * lists for combo boxes come from fixed in-memory collections, and item sizes come either from
 * measuring a repeated CJK character with WPF or GDI+ or from a fixed point-to-millimetre formula.
 * Cash-drawer opening is driven by each payment method's opendrawer flag together with the global
 * printer and cash-box settings held in CommBusiness. Layout items (t_print_item), templates
 * (t_print_model) and order-line print flags are read and written through DbHelper with SQL text
 * built by concatenation, so every string value passes through EscapeSqlText first. Most queries
 * are scoped to the current store id taken from CommBusiness.
 */
using Models.DtoModels;
using Models.PayModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IBaseBusiness.IPrnModelBusiness
    {
        public ObservableCollection<string> GetItemAlignment()
        {
            return new ObservableCollection<string>() { "左对齐", "右对齐", "居中" };
        }

        public ObservableCollection<string> GetItemOverWidth()
        {
            return new ObservableCollection<string>() { "自动换行", "左截取", "右截取" };
        }

        public ObservableCollection<string> GetItemRepPortType()
        {
            return new ObservableCollection<string>() { "维护区", "消息区" };
        }

        public ObservableCollection<string> GetItemRepBeiShu()
        {
            return new ObservableCollection<string>() { "1倍", "2倍", "3倍", "4倍" };
        }

        /// <summary>
        /// 25.4 is millimetres per inch, so this turns millimetres into pixels at the global
        /// horizontal DPI; e.g. 58 mm at 96 dpi gives 58 * 96 / 25.4 ≈ 219.2 pixels.
        /// </summary>
        public double MillimetersToPixelsWidth(double length)
        {
            return length * CommBusiness.GlobaldpiX / 25.4;
        }

        /// <summary>
        /// Builds a string of actItemWidth copies of one wide CJK character and measures it in the
        /// 宋体 font at size actFontNo. The weight is bold only when actBold is exactly 1. A width of
        /// 0 measures an empty string, and the initial value of 1 is always overwritten.
        /// </summary>
        public double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
            double actItemWidthPix = 1;
            string tmpStr = "";
            for (int i = 0; i < actItemWidth; i++)
            {
                tmpStr += "宽";
            }
            System.Windows.FontStretch fontStretch = new System.Windows.FontStretch();
            // 使用字体类显示该段文本  
            if (actBold == 1)
            {
                actItemWidthPix = GetTextDisplayWidthHelper.GetTextDisplayWidth(tmpStr, new System.Windows.Media.FontFamily("宋体"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, fontStretch, actFontNo);
            }
            else
            {
                actItemWidthPix = GetTextDisplayWidthHelper.GetTextDisplayWidth(tmpStr, new System.Windows.Media.FontFamily("宋体"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, fontStretch, actFontNo);
            }
            //获得宽度  
            return actItemWidthPix;
        }

        /// <summary>
        /// Measures with GDI+ through a Graphics made from a temporary WinForms panel's window
        /// handle, and returns only the Height of the measured size.
        /// </summary>
        public double GetHeightPixesByFont(int actItemLines, int actFontNo)
        {
            // 创建需要测量的文本  
            string strTestString = "";
            for (int i = 0; i < actItemLines; i++)
            {
                strTestString += "高";
            }
            // -- 页面资源 和 API 使用的 像素是平台无关的像素，即与系统的DPI 缩放无关;
            // -- 在Windows  操作系统上，用户可以将 DPI 设置为更大的值，系统将对于UI进行放大；  
            // -- 为了让这部分放大的UI面积显示全部的 UI 内容，Windows  系统将对于UI像素进行等比率缩小。  
            Panel _panelForReference = new System.Windows.Forms.Panel();
            Graphics g = Graphics.FromHwnd(_panelForReference.Handle);

            // 测量字符串.x,y就是我们想要的数据  
            Font font = new Font("宋体", actFontNo);
            SizeF calc_rect = g.MeasureString(strTestString, font);
            // 获取高度
            double actItemLinesPix = calc_rect.Height;
            // 释放  
            font.Dispose();
            g.Dispose();
            _panelForReference.Dispose();
            return actItemLinesPix;
        }

        /// <summary>
        /// Turns the font size from points to millimetres (pt * 25.4 / 72), halves the item width
        /// and applies the 6.3 factor; e.g. width 10 at size 9 gives 3.175 mm per point-size, then
        /// 5 * 3.175 * 6.3 = 100.0125.
        /// </summary>
        public double GetPrnItemWidth(int actItemWidth, int actFontNo)
        {
            double actItemWidthPix = 1;

            // 设定打印点阵大小
            double atrualWidth = 0.0;

            // 计算占位   
            atrualWidth = actFontNo * 25.4 / 72;
            // 获取宽度
            actItemWidthPix = actItemWidth / 2d * atrualWidth * 6.3;
            return actItemWidthPix;
        }

        /// <summary>
        /// Same point-to-millimetre step as GetPrnItemWidth but with a factor of 5.3 and no
        /// halving; e.g. 3 lines at size 9 give 3 * 3.175 * 5.3 = 50.4825.
        /// </summary>
        public double GetPrnItemHeight(int actItemLines, int actFontNo)
        {
            double actItemLinesPix = 1;

            // 设定打印点阵大小
            double atrualHeigth = 0.00;

            // 计算占位
            atrualHeigth = actFontNo * 25.4 / 72;
            // 获取高度
            actItemLinesPix = actItemLines * atrualHeigth * 5.3;
            return actItemLinesPix;
        }

        /// <summary>
        /// Cuts the string to a display width where a character counts 1 if its UTF-16 high byte is
        /// zero and 2 otherwise, so a wide CJK character is never split or allowed past the limit.
        /// </summary>
        public string cutLeftSubstring(string str, int length)
        {
            // A null or empty input, or a negative length, returns an empty string. A length of 0
            // also ends up empty, because the loop never runs and zero bytes are decoded.
            if (str == null || str.Length == 0 || length < 0)
            {
                return "";
            }
            // UTF-16 little-endian puts each character's low byte at an even index and its high
            // byte at the following odd index.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);

            int i = 0;
            int n = 0;
            while (i < bytes.GetLength(0) && n < length)
            {
                // Every low byte adds 1 to the width. The high byte adds a second unit only when
                // it is non-zero, so ASCII costs 1 and wide characters cost 2.
                if (i % 2 == 0)
                {
                    n++;
                }
                else
                {
                    if (bytes[i] > 0)
                    {
                        n++;
                    }
                }
                i++;
            }
            // Stopping on an odd index means the low byte of a character was counted but its high
            // byte was not. If that character is wide it would overflow the limit, so it is
            // dropped by stepping back. Otherwise its zero high byte is included to complete it.
            // Example: "a" followed by a CJK character, with length 2, stops at i = 3 and steps
            // back to 2, giving "a".
            if (i % 2 == 1)
            {
                if (bytes[i] > 0)
                    i = i - 1;
                else
                    i = i + 1;
            }
            return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
        }


        /// <summary>
        /// Index 0 is always the placeholder prompt entry, so the real printers start at index 1.
        /// </summary>
        public ObservableCollection<string> GetLabelPrnName()
        {
            ObservableCollection<string> tmpPrintName = new ObservableCollection<string>();
            tmpPrintName.Add("请选择打印机");
            // Any failure while enumerating installed printers is swallowed, leaving just the
            // placeholder.
            try
            {
                foreach (string tmpPrint in PrinterSettings.InstalledPrinters)
                {   // 获取所有打印机名称
                    tmpPrintName.Add(tmpPrint);
                }
            }
            catch
            { }

            return tmpPrintName;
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
                        string cmdText = sSendCmd;
                        // A command string containing an uppercase "X" is first run through ToHex
                        // before StrToToHexByte turns it into bytes.
                        if (cmdText.IndexOf("X") != -1)
                        {
                            cmdText = Models.HelperModel.BaseTextHelper.ToHex(sSendCmd);
                        }
                        byte[] cmd = PrinterCmdUtilsHelper.StrToToHexByte(cmdText);
                        PrinterCmdUtilsHelper.sendCmdToPrint(sPrintName, cmd, Encoding.GetEncoding("GB2312"));
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Opens the drawer only when the payment method's opendrawer flag is 1. It uses the
        /// cash-box port, the receipt printer name and the command from the global settings.
        /// </summary>
        public void OpenDrawerCmdByPayway(t_bi_paywayDto payway)
        {
            if (payway != null && payway.opendrawer == 1)
            {
                OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName,
                    CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
            }
        }

        /// <summary>
        /// Sends the open command at most once per list, however many entries carry opendrawer = 1.
        /// A null list does nothing.
        /// </summary>
        public void OpenDrawerCmdByPayway(List<t_bi_paywayDto> list)
        {
            if (list != null)
            {
                if (list.FirstOrDefault(u => u.opendrawer == 1) != null)
                {
                    OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, CommBusiness.sysPrnParam.PrnName,
                            CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
                }
            }            
        }

        public ObservableCollection<string> GetPrnPageWidth()
        {
            return new ObservableCollection<string>() { "58mm打印机", "80mm打印机", "A4打印机" };
        }

        /// <summary>
        /// Returns 1 only when all three checks pass: the system WechatTicketFlag is "1", the
        /// payment platform is YiZhengPayment, and some payment line has payid "8". Otherwise it
        /// returns -1.
        /// </summary>
        public int GetWechatTicketFlag(List<t_sale_paywayDto> payList)
        {
            if (CommBusiness.systemParam.WechatTicketFlag != "1")
            {
                return -1;
            }
            // 检查是否为支付平台形象模式
            if (CommBusiness.PaymentPlat != EnumPaymentPlatForm.YiZhengPayment)
            {
                return -1;
            }
            if (payList.FirstOrDefault(u => u.payid == "8") == null)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Loads every layout item of the named report for the current store. On any error it logs
        /// the error and returns null, so callers must handle null.
        /// </summary>
        public List<PrnItemSet> GetPrnJZDItemList(string sRepName)
        {
            try
            {
                return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName =" + "'" + EscapeSqlText(sRepName) + "' and sid = " + CommBusiness.systemParam.sid);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnJZDItemList 异常信息" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Replaces a report's stored layout. It assumes every item shares the first item's
        /// sRepName, because only that name's rows are deleted before the inserts.
        /// </summary>
        public void InsertItemList(List<PrnItemSet> prnItemSets)
        {
            try
            {
                //同步基础资料表
                string sRepName = "";
                // An empty list skips the delete, but the flag update below still runs. A null
                // list throws at the foreach, and the exception is caught and logged.
                if (prnItemSets != null && prnItemSets.Count() > 0)
                {
                    sRepName = prnItemSets[0].sRepName;
                    DbHelper.ExecuteSql(string.Format("delete from [t_print_item] where sRepName ='{0}' and sid = @sid", EscapeSqlText(sRepName)),
                        new SQLiteParameter[] { new SQLiteParameter("@sid", CommBusiness.systemParam.sid) });
                }

                foreach (PrnItemSet tmpPrnItemSet in prnItemSets)
                {
                    // Each item is written through the "insert_prn_item" command, with the item
                    // object supplying the parameters.
                    DbHelper.ExecuteScalar("insert_prn_item", tmpPrnItemSet);
                }

                Thread.Sleep(50);
                // After the inserts, marks the current store's system parameters with InitTabFlag
                // = 1.
                DbHelper.ExecuteSql(string.Format("update t_system_param set InitTabFlag =1 where sid ={0}", CommBusiness.systemParam.sid.ToString()));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertCaiPinAsync-->异常捕获" + ex.Message);
            }
        }


        /// <summary>
        /// Runs the same query as GetPrnJZDItemList. Errors are logged and fall through to the null
        /// return.
        /// </summary>
        public List<PrnItemSet> GetPrnCDDItemList(string sRepName)
        {
            try
            {
                return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName =" + "'" + EscapeSqlText(sRepName) + "' and sid = " + CommBusiness.systemParam.sid);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrnCDDItemList 异常信息" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Filters by report, report type and store, and returns items ordered by isort.
        /// </summary>
        public List<PrnItemSet> GetRepDBItemSetList(string sRepName, int iTmpRepType)
        {
            return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName ='" + EscapeSqlText(sRepName) + "' and iTmpRepType = " + iTmpRepType.ToString() + " and sid = " + CommBusiness.systemParam.sid.ToString()
                + " ORDER BY isort ASC");
        }

        /// <summary>
        /// Narrows GetRepDBItemSetList to a single area, where sItemSort holds the area number.
        /// </summary>
        public List<PrnItemSet> GetRepAreaDBItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName ='" + EscapeSqlText(sRepName) + "' and iTmpRepType = " + iTmpRepType.ToString() + " and sItemSort = " + iTmpAreaSort.ToString() + " and sid = " + CommBusiness.systemParam.sid.ToString()
                + " ORDER BY isort ASC");
        }

        /// <summary>
        /// Returns the same rows as GetRepDBItemSetList but ordered by area (sItemSort) rather than
        /// by isort.
        /// </summary>
        public List<PrnItemSet> GetRepDBItemSetListByArea(string sRepName, int iTmpRepType)
        {
            return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName ='" + EscapeSqlText(sRepName) + "' and iTmpRepType = " + iTmpRepType.ToString() + " and sid = " + CommBusiness.systemParam.sid.ToString()
                + " ORDER BY sItemSort ASC");
        }

        /// <summary>
        /// Same filter as GetRepAreaDBItemSetList, except that the area number is compared as a
        /// quoted string literal.
        /// </summary>
        public List<PrnItemSet> GetRepDBAreaItemSetList(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            return DbHelper.ExecuteList<PrnItemSet>("select * from [t_print_item] where sRepName ='" + EscapeSqlText(sRepName)
                + "' and iTmpRepType = " + iTmpRepType.ToString() + " and sItemSort = '" + iTmpAreaSort.ToString() + "' and sid = " + CommBusiness.systemParam.sid.ToString()
                + " ORDER BY isort ASC");
        }

        /// <summary>
        /// Reads the store id through CommBusiness.GetSID() rather than systemParam.sid.
        /// </summary>
        public List<t_print_modelDto> GetAllPrintModel(int iTmpRepType)
        {
            return DbHelper.ExecuteList<t_print_modelDto>("select * from t_print_model where reptype   =" + iTmpRepType.ToString()+ "  and sid = " + CommBusiness.GetSID().ToString() );
        }

        /// <summary>
        /// Returns only the active templates (useflag = 1) for one report type, print type and
        /// paper size in the current store.
        /// </summary>
        public List<t_print_modelDto> GetSpecPrintModel(int type, int printtype, string printsize)
        {
            return DbHelper.ExecuteList<t_print_modelDto>(string.Format("select * from t_print_model where reptype={0} and printtype = {1} and printsize = '{2}' and sid = {3} and useflag = 1"
                                    , type, printtype, EscapeSqlText(printsize), CommBusiness.GetSID().ToString()));
        }

        /// <summary>
        /// Makes one template the active one within its report type, print type and size group.
        /// </summary>
        public void UpdatePrintModelUseFlag(string id, int ireptype, int printtype,string printsize)
        {
            try 
            {
                //更新 同服务类型  同服务规格
                DbHelper.ExecuteSql("update t_print_model set useflag = case when id = @id then 1 else 0 end where reptype = @reptype and printtype = @printtype and printsize = @printsize and sid = @sid",
                    new SQLiteParameter[] { new SQLiteParameter("@id", id ?? ""), new SQLiteParameter("@reptype", ireptype.ToString()), new SQLiteParameter("@printtype", printtype.ToString()),
                        new SQLiteParameter("@printsize", printsize ?? ""), new SQLiteParameter("@sid", CommBusiness.GetSID()) });

                //更新 指定打印模板
                DbHelper.ExecuteSql(string.Format("update t_print_model set useflag = 1 where id = '{0}' and reptype = '{1}' and printtype = '{2}' and printsize='{3}'", EscapeSqlText(id), ireptype.ToString(), printtype, EscapeSqlText(printsize)));

            }
            catch (Exception ex)
            {
                // Errors are only logged; the first statement sets the whole group of this store
                // in one step, so a failing second statement leaves the chosen template active.
                Log4NetService.NotesToFile("下载打印模板处理异常：" + ex.Message);
            }

        }

        /// <summary>
        /// Batches one UPDATE per order line, keyed by onlyid, into a single SQL string and sends
        /// it in one ExecuteSql call.
        /// </summary>
        public void UpdateDetailPrnFlag(List<t_sale_detail_tmpDto> detaillist, int hasprnflage)
        {
            try
            {
                string sql = "";
                // Flag values 1, 2 and 3 are written as given. Any other value, including 0,
                // writes 0.
                switch (hasprnflage)
                {
                    case 1:
                        foreach (t_sale_detail_tmpDto tmp in detaillist)
                        {
                            sql += "update T_SALE_DETAIL_TMP set prnflag = 1 where onlyid = '" + EscapeSqlText(tmp.onlyid) + "'; ";
                        }
                        break;
                    case 2:
                        foreach (t_sale_detail_tmpDto tmp in detaillist)
                        {
                            sql += "update T_SALE_DETAIL_TMP set prnflag = 2 where onlyid = '" + EscapeSqlText(tmp.onlyid) + "' ; ";
                        }
                        break;
                    case 3:
                        foreach (t_sale_detail_tmpDto tmp in detaillist)
                        {
                            sql += "update T_SALE_DETAIL_TMP set prnflag = 3 where onlyid = '" + EscapeSqlText(tmp.onlyid) + "' ; ";
                        }
                        break;
                    default:
                        foreach (t_sale_detail_tmpDto tmp in detaillist)
                        {
                            sql += "update T_SALE_DETAIL_TMP set prnflag = 0 where onlyid = '" + EscapeSqlText(tmp.onlyid) + "' ; ";
                        }
                        break;
                }
                DbHelper.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrnFlag异常信息" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the order's lines newest first, by their time column.
        /// </summary>
        public List<t_sale_detail_tmpDto> GetDetailList(string saleid)
        {
            return DbHelper.ExecuteList<t_sale_detail_tmpDto>("select * from T_SALE_DETAIL_TMP where saleid = '" + EscapeSqlText(saleid) + "' order by [time] desc ");
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; e.g. it's
        /// becomes it''s. A null value stays null, which concatenation turns into nothing.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
