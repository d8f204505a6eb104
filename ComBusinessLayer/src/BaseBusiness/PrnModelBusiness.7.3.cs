/*
 * Part of PrnModelBusiness that saves batches of print-log rows to the local SQLite table
 * t_print_log in one transaction. It also sends a comma-separated list of decimal character codes
 * to a device chosen by a mode string: a named printer for TCP/IP, a serial port, a device path
 * opened through Win32 file calls, or a cash-drawer routine. A single entry that cannot be read as
 * a number is handed to the shell to start instead. Failures are written to the log and not
 * rethrown, so callers get no error signal. The serial port in comKU and the device handle in
 * hPrinter are class fields shared across calls.
 */
namespace ComBusinessLayer.BaseBusiness
{
    using ComBusinessLayer.IBaseBusiness;
    using Models;
    using Models.DtoModels;
    using SeviceLayer;
    using SeviceLayer.DbService;
    using SeviceLayer.ServiceHelper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Drawing.Printing;
    using System.IO.Ports;
    using System.Runtime.InteropServices;
    using System.Text;

    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 打印日志批量写入
        /// </summary>
        /// <param name="list"></param>
        public void InsertPrintLog(List<t_print_logDto> list)
        {
            // Timing covers the whole batch, and the elapsed time is logged whether the
            // transaction commits or rolls back.
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            string sql = @"INSERT INTO t_print_log 
                (spid,sid,saleid,billno,onlyid,qty,dishid,machno,printerid,printtime,ispayout,productname,tablecode,togoinfo,prodchgflag,realbillno,ordernumber,takeout,
                createtime,updatetime,createid,createname,operid,opername,takeoutsort,remark,personnum,servername,printercode,printername,rrprice,rramt,areaid,masteronlyid) 
                Values 
                (@spid,@sid,@saleid,@billno,@onlyid,@qty,@dishid,@machno,@printerid,@printtime,@ispayout,@productname,@tablecode,@togoinfo,@prodchgflag,@realbillno,@ordernumber,@takeout,
                @createtime,@updatetime,@createid,@createname,@operid,@opername,@takeoutsort,@remark,@personnum,@servername,@printercode,@printername,@rrprice,@rramt,@areaid,@masteronlyid) ";

            try
            {
                // The transaction is begun on this connection before any insert, so the batch is
                // stored all together or not at all.
                SQLiteConnection conn = DbHelper.getConnection();
                using (SQLiteCommand command = new SQLiteCommand(conn))
                using (SQLiteTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        // The SQL text is set once; only the parameter values change for each row.
                        command.CommandText = sql;
                        foreach (t_print_logDto dto in list)
                        {
                            // A spid or sid of 0 falls back to CommBusiness.GetSPID or GetSID, and
                            // updatetime is always the current millisecond value, not the one in
                            // the DTO.
                            SQLiteParameter[] parameters = new SQLiteParameter[]

                            {
                                new SQLiteParameter("@spid",dto.spid==0?CommBusiness.GetSPID():dto.spid),
                                new SQLiteParameter("@sid",dto.sid==0?CommBusiness.GetSID():dto.sid),
                                new SQLiteParameter("@saleid",dto.saleid),
                                new SQLiteParameter("@billno",dto.billno),
                                new SQLiteParameter("@onlyid",dto.onlyid),
                                new SQLiteParameter("@qty",dto.qty),
                                new SQLiteParameter("@dishid",dto.dishid),
                                new SQLiteParameter("@machno",dto.machno),
                                new SQLiteParameter("@printerid",dto.printerid),
                                new SQLiteParameter("@printtime",dto.printtime),
                                new SQLiteParameter("@ispayout",DbType.AnsiString),
                                new SQLiteParameter("@productname",dto.productname),
                                new SQLiteParameter("@tablecode",dto.tablecode),
                                new SQLiteParameter("@togoinfo",dto.togoinfo),
                                new SQLiteParameter("@prodchgflag",dto.prodchgflag),
                                new SQLiteParameter("@realbillno",dto.realbillno),
                                new SQLiteParameter("@ordernumber",dto.ordernumber),
                                new SQLiteParameter("@takeout",dto.takeout),
                                new SQLiteParameter("@createtime",dto.createtime),
                                new SQLiteParameter("@updatetime",CommBusiness.GetNowMilliSecond()),
                                new SQLiteParameter("@createid",dto.createid),
                                new SQLiteParameter("@createname",dto.createname),
                                new SQLiteParameter("@operid",dto.operid),
                                new SQLiteParameter("@opername",dto.opername),
                                new SQLiteParameter("@takeoutsort",dto.takeoutsort),
                                new SQLiteParameter("@remark",dto.remark),
                                new SQLiteParameter("@personnum",dto.personnum),
                                new SQLiteParameter("@servername",dto.servername),
                                new SQLiteParameter("@printercode",dto.printercode),
                                new SQLiteParameter("@printername",dto.printername),
                                new SQLiteParameter("@rrprice",dto.rrprice),
                                new SQLiteParameter("@rramt",dto.rramt),
                                new SQLiteParameter("@areaid",dto.areaid),
                                new SQLiteParameter("@masteronlyid",dto.masteronlyid)
                            };
                            // The command is reused for every row, so the previous row's
                            // parameters must be cleared or AddRange would add a second set with
                            // the same names.
                            command.Parameters.Clear();
                            command.Parameters.AddRange(parameters);
                            command.ExecuteNonQuery();
                        }
                        // Commit runs only after every row has been inserted; an exception on any
                        // row sends control to the rollback, discarding the rows already inserted
                        // in this batch.
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // After the rollback the exception is only logged, so the caller cannot
                        // tell that nothing was saved.
                        tran.Rollback();
                        Log4NetService.NotesToFile("打印日志保存失败：" + ex.ToString());
                    }
                }
                stopwatch.Stop();
                Log4NetService.NotesToFile(string.Format("打印日志保存耗时：{0}ms", stopwatch.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                // This outer catch handles failures before the inner one applies, such as getting
                // the connection or beginning the transaction, and logs only the message.
                Log4NetService.NotesToFile("打印日志保存失败：" + ex.Message);
            }

        }

        /// <summary>
        /// Each instance builds its own product and payment business objects and a PrintDocument
        /// when it is constructed.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();
        IPayBusiness payBus = new PayBusiness();
        System.Drawing.Printing.PrintDocument printDocument1 = new System.Drawing.Printing.PrintDocument();

        #region 美团打印机 声明API函数
        /// <summary>
        /// Sequential layout keeps the fields in declared order so the struct can be passed by
        /// reference to WriteFile; the USB branch passes it with every field zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            private int Internal;
            private int InternalHigh;
            private int offset;
            private int OffsetHigh;
            private int hEvent;
        }
        #endregion

        /// <summary>
        /// strMsg holds decimal character codes separated by commas, for example "27,64" for ESC
        /// followed by '@'. PrintMode picks the transport, and printName is used only by the TCP/IP
        /// branch.
        /// </summary>
        private void printDocument_PrintPage(string strMsg, string PrintMode, string printName)
        {
            try
            {
                string[] mCode = null;
                mCode = strMsg.Split(',');
                string printContent = string.Empty;
                // For "No Content" decoding is skipped and printContent stays empty, while mCode
                // holds that single string.
                if (strMsg != "No Content")
                {
                    try
                    {
                        foreach (string str in mCode)
                        {
                            // Each number becomes one character by a direct cast, so "27,64"
                            // yields the two characters 0x1B and 0x40.
                            printContent += ((char)int.Parse(str)).ToString();
                        }
                    }
                    catch (FormatException ex)
                    {
                        // One unreadable number empties the whole content rather than leaving part
                        // of it. A file path fails here too, but mCode still holds it for the
                        // single-entry branch.
                        printContent = string.Empty;
                        Log4NetService.NotesToFile("打印失败" + ex.Message);
                    }
                }
                // TCP/IP must match exactly, while the later modes only need to contain COM or
                // USB, so a mode such as COM3 reaches the serial branch.
                if (PrintMode == "TCP/IP")
                {
                    // Several entries mean a code list sent as raw data to the named printer; one
                    // entry is treated as something for the shell to start.
                    if (mCode.Length > 1)
                    {
                        RawPrinterHelper.SendStringToPrinter(printName, printContent);
                    }
                    else if (mCode.Length == 1)
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(mCode[0]);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("打印错误:" + ex.Message);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("打印中断，无指定打印参数！");
                    }

                }
                else if (PrintMode.Contains("COM"))
                {
                    // The port object is created on first serial use with the baud from
                    // sysPrnParam.PrnBaud, no parity and 8 data bits. Later calls reuse it, so its
                    // port name and baud stay those of the first call; a non-numeric baud throws
                    // to the outer catch.
                    if (comKU == null)
                    {
                        Log4NetService.NotesToFile("打开串口" + PrintMode + ",波特率" + CommBusiness.sysPrnParam.PrnBaud);
                        comKU = new SerialPort(PrintMode, int.Parse(CommBusiness.sysPrnParam.PrnBaud), Parity.None, 8);
                    }
                    if (!comKU.IsOpen)
                    {
                        comKU.Open();
                    }
                    if (comKU.IsOpen)
                    {
                        try
                        {
                            // The message is split and decoded again here, independently of
                            // printContent.
                            string[] mcode = strMsg.Split(',');
                            if (mcode.Length > 1)
                            {
                                string msg = string.Empty;
                                foreach (string str in mcode)
                                {
                                    msg += ((char)int.Parse(str)).ToString();
                                }
                                // Latin-1 sends each code up to 255 as one byte.
                                comKU.Encoding = Encoding.GetEncoding(28591);
                                comKU.Write(msg);
                                Log4NetService.NotesToFile("钱箱端口指令:" + msg);
                            }
                            else if (mcode.Length == 1)
                            {
                                try
                                {
                                    System.Diagnostics.Process.Start(mcode[0]);
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("打印错误:" + ex.Message);
                                }
                            }
                        }
                        finally
                        {
                            // The port is closed after each attempt, so the next call reopens it
                            // through the Open above.
                            if (comKU != null)
                            {
                                comKU.Close();
                            }
                        }
                    }
                }
                else if (PrintMode.Contains("USB"))
                {
                    // PrintMode is used as the device path; 0x40000000 is GENERIC_WRITE, share
                    // mode 0 allows no sharing, and 3 is OPEN_EXISTING.
                    hPrinter = CreateFile(PrintMode, 0x40000000, 0, 0, 3, 0, 0);
                    byte[] mData = new byte[printContent.Length];
                    for (int i = 0; i < printContent.Length; i++)
                    {
                        // Each character is narrowed to a byte that keeps only its low 8 bits, so
                        // a code such as 321 (0x141) is sent as 0x41.
                        mData[i] = (byte)printContent[i];
                    }
                    // -1 is the invalid handle value returned when the open fails; then no data is
                    // written, but CloseHandle is still called.
                    if (hPrinter != -1)
                    {
                        OVERLAPPED over = new OVERLAPPED();
                        int dwWritten = 0;
                        // The count of bytes written is returned in dwWritten but not checked.
                        WriteFile(hPrinter, mData, mData.Length, ref dwWritten, ref over);
                    }
                    CloseHandle(hPrinter);
                }
                else if (PrintMode == "No Set" && CommBusiness.sysElecParam.ElecName != "智能pos主板钱箱")
                {
                    // With no mode set and a drawer other than the smart POS board drawer, 123.txt
                    // in the application folder is opened through the shell if it exists, and the
                    // method returns silently if it does not.
                    if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "123.txt"))
                    {
                        return;
                    }
                    System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "123.txt");
                }
                //智能pos主板钱箱信息
                else if (PrintMode == "No Set" && CommBusiness.sysElecParam.ElecName == "智能pos主板钱箱")
                {
                    // With no mode set and the smart POS board drawer selected,
                    // ISmartEvoOpenDrawer is called and strMsg is not used.
                    ISmartEvoOpenDrawer();
                }

            }
            catch (Exception ex)
            {
                // Errors from any branch, such as a serial port that cannot be opened, end here
                // and are logged only by message.
                Log4NetService.NotesToFile("打印失败" + ex.Message);
            }
        }

    }
}
