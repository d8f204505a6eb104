  /*
   * Reads and updates print log rows in t_print_log, lists printer settings, builds special ticket
   * layouts and starts ticket printing on a background thread, as one part of PrnModelBusiness.
   * Most queries are built as SQL strings scoped by the store values that CommBusiness supplies
   * (GetSPID, GetSID, the machine number), then run through DbHelper. The queue readers return
   * only rows with status 0, and UpdatePrintLogStatus sets status to 1. A caller that reads a
   * queue, prints it and then passes the same list back will therefore not see those rows again.
   * Most readers catch exceptions, log the message with Log4NetService and return an empty list
   * instead of throwing.
   */
  using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Models.DtoModels;
using System.Collections.ObjectModel;
using Dapper;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer.DbService;
using Models.PrintModels;
using SeviceLayer;


namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 7.维护打印表
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {



        #region 打印票据记录
        /// <summary>
        /// 获取当前打印机的打印队列
        /// </summary>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByID(long sid, string printerID)
        {
            // Starts empty and is returned as is if the query throws, for example when printerID
            // is null and Replace raises a NullReferenceException, so callers never receive null.
            List<t_print_logDto> list = new List<t_print_logDto>();
            try
            {
                // Single quotes in printerID are doubled before being placed in the literal. The
                // queue comes back oldest first, with repcountique breaking ties between rows that
                // share a createtime.
                List<t_print_logDto> result = DbHelper.ExecuteList<t_print_logDto>("select * from t_print_log where sid=" + sid + " and dishid='" + printerID.Replace("'", "''") + "' and status=0 order by createtime asc,repcountique asc");
                if (result != null)
                {
                    foreach (t_print_logDto item in result)
                    {
                        // The current time is formatted and parsed again to drop everything below
                        // whole seconds before the difference is taken.
                        System.DateTime p1 = System.DateTime.Now;
                        p1 = DateTime.Parse(p1.ToString("yyyy-MM-dd HH:mm:ss"));
                        long t1 = p1.Ticks;
                        long seconds = t1 - item.createtime.Ticks;
                        TimeSpan ss = new TimeSpan(seconds);
                        // Elapsed minutes are rounded up and written into the DTO's timeout,
                        // replacing whatever was read from the table. For example, now at
                        // 10:05:30.7 is truncated to 10:05:30; against a createtime of 10:03:00
                        // that gives 2.5 minutes, and Math.Ceiling makes it 3.
                        item.timeout = Convert.ToInt32(Math.Ceiling(ss.TotalMinutes));
                        list.Add(item);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("获取失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取当前账单的打印队列
        /// </summary>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByMasterOnlyID(long sid, string masteronlyid)
        {
            List<t_print_logDto> list = new List<t_print_logDto>();
            try
            {
                // Pending rows for one bill, newest first. This is the reverse of the per-printer
                // queue order.
                List<t_print_logDto> result = DbHelper.ExecuteList<t_print_logDto>("select * from t_print_log where sid=" + sid + " and masteronlyid='" + masteronlyid.Replace("'", "''") + "' and status=0 order by createtime desc");
                if (result != null)
                {
                    // The query result is returned directly rather than copied, and no timeout
                    // value is computed here.
                    list = result;
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("获取失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }
        #endregion

        #region 传入的静态参数定义
        /// <summary>
        /// 获取所有的本地打印机
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetAllLocalPrinterList()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The "Local" entry is always first. Dictionary.Add throws on a duplicate or null key,
            // so a printer whose code repeats another, or equals "Local", ends the method with an
            // exception; there is no try/catch here.
            dic.Add("Local", "本机");
            List<t_cloudprinter_setDto> printerList = DbHelper.ExecuteList<t_cloudprinter_setDto>("select * from t_cloudprinter_set where sid=" + CommBusiness.GetSID());
            if (printerList != null && printerList.Count() > 0)
            {
                foreach (t_cloudprinter_setDto item in printerList)
                {
                    dic.Add(item.code, item.name);
                }
            }
            return dic;
        }
        /// <summary>
        /// 获取票据类型
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetBillTypeList()
        {
            // Fixed table of bill type codes to display names. The keys are strings and have gaps,
            // so callers should look them up by key rather than by position.
            return new Dictionary<string, string> { 
            { "1", "厨房单" },
            { "2", "客户单" },
            { "3", "退菜单" },
            { "4", "失败单" },
            { "13", "标签单" },
            { "99", "其他" }};
        }
        #endregion

        #region 打印日志表
        /// <summary>
        /// Returns an object array of count, pagecount and the page of rows, in that order. Filters
        /// are added only for non-blank arguments, and the same clause goes to both the row query
        /// and the count query so the two stay consistent.
        /// </summary>
        public BusinessResult GetBindPrintLogList(string sqrystr, string code, string billtype, int pagesize, int page)
        {
            int count = 0;
            int pagecount = 0;
            string qryStr = @"select * from t_print_log where spid=" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID();
            string qryStr2 = @"select count(1) from t_print_log where spid=" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID();

            if (!string.IsNullOrWhiteSpace(code))
            {
                // The code argument filters the ip column, not a code column.
                qryStr = qryStr + string.Format(" and ip='{0}'", code.Replace("'", "''"));
                qryStr2 = qryStr2 + string.Format(" and ip='{0}'", code.Replace("'", "''"));
            }
            if (!string.IsNullOrWhiteSpace(billtype))
            {
                qryStr = qryStr + string.Format(" and printtype='{0}'", billtype.Replace("'", "''"));
                qryStr2 = qryStr2 + string.Format(" and printtype='{0}'", billtype.Replace("'", "''"));
            }
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                // sqrystr is appended raw after " and ", so it must be a complete SQL condition;
                // unlike code and billtype, it is not quote-escaped.
                qryStr = qryStr + string.Format(" and {0}", sqrystr);
                qryStr2 = qryStr2 + string.Format(" and {0}", sqrystr);
            }
            // The offset is (page - 1) * pagesize, so pages are numbered from 1. For example, page
            // 3 with pagesize 20 skips 40 rows.
            qryStr = qryStr + " order by createtime desc limit " + pagesize + " offset " + ((page - 1) * pagesize) + ";";
            List<t_print_logDto> list = DbHelper.DbContext.Query<t_print_logDto>(qryStr).ToList<t_print_logDto>();
            // The rows are copied into an ObservableCollection, which is the third element of the
            // result.
            ObservableCollection<t_print_logDto> obList = new ObservableCollection<t_print_logDto>();
            if (list != null)
            {
                foreach (t_print_logDto item in list)
                {
                    obList.Add(item);
                }
            }
            // The total is counted only for the first page. Any other page returns 0 for both
            // count and pagecount, so callers must keep the values from page 1.
            if (page == 1 && pagesize > 0)
            {
                count = DbHelper.DbContext.ExecuteScalar<int>(qryStr2);
                // Integer division rounded up. For example, 45 rows with pagesize 20 give 2 + 1 =
                // 3 pages.
                pagecount = count / pagesize + (count % pagesize > 0 ? 1 : 0);
            }
            return new BusinessResult(true, "", new object[] { count, pagecount, obList });
        }

        /// <summary>
        /// 按查询条件查询
        /// </summary>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByCondition(string sqrystr)
        {
            List<t_print_logDto> list = new List<t_print_logDto>();
            try
            {
                string qryStr = "";
                if (!string.IsNullOrWhiteSpace(sqrystr))
                {
                    // The condition follows "where 1=1 " directly, so sqrystr must begin with its
                    // own connector, such as "and ...". Every result is capped at 500 rows.
                    qryStr = "select * from t_print_log where 1=1 " + sqrystr + " limit 500";
                }
                else
                {
                    // A blank condition falls back to a query that matches only rows with one
                    // fixed createtime value, so no unfiltered listing is ever returned.
                    qryStr = "select * from t_print_log where createtime='2100-01-01' limit 500";
                }

                List<t_print_logDto> result = DbHelper.ExecuteList<t_print_logDto>(qryStr);
                if (result != null)
                {
                    list = result;
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("获取失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }
        #endregion


        #region 后厨打印
        /// <summary>
        /// 获取打印机设置列表
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinterKitchenList()
        {
            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                string qryStr = "";
                // When the system parameter PrnBillByMachNo is "1", only settings for this machine
                // number are returned. Any other value returns all active settings for the store.
                if (CommBusiness.mSystemParam.PrnBillByMachNo == "1")
                {
                    qryStr = string.Format(@"select * from t_printer_kitchen_set where status=0 and spid={0} and sid={1} and machno={2}", CommBusiness.GetSPID(), CommBusiness.GetSID(), CommBusiness.GetMachNo());
                }
                else
                {
                    qryStr = string.Format(@"select * from t_printer_kitchen_set where status=0 and spid={0} and sid={1}", CommBusiness.GetSPID(), CommBusiness.GetSID());
                }
                List<t_printer_kitchen_setDto> result = DbHelper.ExecuteList<t_printer_kitchen_setDto>(qryStr);
                if (result != null)
                {
                    list = result;
                    Log4NetService.NotesToFile("获取厨打设置信息成功!" + list.Count().ToString());
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("获取厨打设置信息失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取打印机设置列表
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinterPayList()
        {

            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                // Unlike the kitchen and label lists, this one always filters by machine number,
                // and it reads CommBusiness.MachNo rather than calling GetMachNo().
                List<t_printer_kitchen_setDto> result = DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format(@"select * from t_printer_kitchen_set where status=0 and spid={0} and sid={1} and machno={2}", CommBusiness.GetSPID(), CommBusiness.GetSID(), CommBusiness.MachNo));
                if (result != null)
                {
                    list = result;
                    Log4NetService.NotesToFile("获取收银打设置信息成功!" + list.Count().ToString());
                }
                else
                {
                    Log4NetService.NotesToFile("获取收银打设置信息失败!");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取收银打设置信息失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取标签打印机设置列表
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinteLabelList()
        {

            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                string qryStr = "";
                if (CommBusiness.mSystemParam.PrnBillByMachNo == "1")
                {
                    // Same machine-number switch as GetPrinterKitchenList, narrowed to rows with
                    // printertype 2.
                    qryStr = string.Format(@"select * from t_printer_kitchen_set where status=0 and printertype=2 and spid={0} and sid={1} and machno={2}", CommBusiness.GetSPID(), CommBusiness.GetSID(), CommBusiness.GetMachNo());
                }
                else
                {
                    qryStr = string.Format(@"select * from t_printer_kitchen_set where status=0 and printertype=2 and spid={0} and sid={1}", CommBusiness.GetSPID(), CommBusiness.GetSID());
                }

                List<t_printer_kitchen_setDto> result = DbHelper.ExecuteList<t_printer_kitchen_setDto>(qryStr);
                if (result != null)
                {
                    list = result;
                    Log4NetService.NotesToFile("获取标签打印设置信息成功!" + list.Count().ToString());
                }
                else
                {
                    Log4NetService.NotesToFile("获取标签打印设置信息失败!");
                }
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("获取标签打印设置信息失败!详细错误信息如下：:" + ex.Message);
            }
            return list;
        }
        /// <summary>
        /// 打印连数+1
        /// </summary>
        /// <param name="id"></param>
        public void UpdatePrintLogTimeOut(string id)
        {
            try
            {
                // id is inserted into the IN list as is, so it may hold several comma-separated
                // ids. Each call adds 1 to the stored timeout column of every matched row.
                // GetPrintLogListByID overwrites timeout in memory with minutes and does not show
                // this stored counter.
                DbHelper.ExecuteSql("update t_print_log set timeout=timeout+1 where id in (" + id + ")");
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("修改打印记录失败!详细错误信息如下：:" + ex.Message);
            }
        }
        /// <summary>
        /// 打印 完成修改状态
        /// </summary>
        /// <param name="list"></param>
        public void UpdatePrintLogStatus(List<t_print_logDto> list)
        {
            try
            {
                string idStr = "";
                // Builds a comma-separated id list, with a comma before every item except the
                // first. For ids 5 and 8 this gives "5,8".
                foreach (t_print_logDto item in list)
                {
                    if (!string.IsNullOrWhiteSpace(idStr))
                    {
                        idStr = idStr + ",";
                    }
                    idStr = idStr + item.id;
                }
                // An empty list leaves the IN list empty, and a null list throws before this
                // point. Any resulting exception is caught and logged, so callers get no signal
                // that nothing was updated.
                DbHelper.ExecuteSql(string.Format(@"update t_print_log set status=1 where id in ({0})", idStr));
            }
            catch (System.Exception ex)
            {
                Log4NetService.NotesToFile("修改打印机记录表打印状态,异常信息如下:" + ex.Message);
            }
        }
        #endregion


        #region 打印特殊点单
        /// <summary>
        /// 获取特殊打印
        /// </summary>
        /// <param name="type">打印模板类型</param>
        /// <param name="printtype">打印类型</param>
        /// <param name="printsize">纸张尺寸</param>
        /// <returns></returns>
        public ObservableCollection<PrintRepListDto> GetSpecPrinRepList(int type, int printtype, string printsize, int ilineword, t_print_valueoneDto oneitem,
            List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem)
        {
            ObservableCollection<PrintRepListDto> replist = new ObservableCollection<PrintRepListDto>();
            PrintRepListDto repitem = new PrintRepListDto();
            // Loads the template rows for this template type, print type and paper size. Each row
            // becomes one entry in the returned collection.
            List<t_print_modelDto> printlist = GetSpecPrintModel(type, printtype, printsize);
            // The ilineword argument is always overwritten, so whatever the caller passes is
            // ignored. The characters per line come from the paper width: for example "80" gives
            // 42, and any unlisted size also gives 42.
            switch (printsize)
            {
                case "58": ilineword = 32; break;
                case "76": ilineword = 40; break;
                case "80": ilineword = 42; break;
                case "112": ilineword = 60; break;
                default: ilineword = 42; break;
            }
            if (printlist != null)
            {
                foreach (t_print_modelDto item in printlist)
                {
                    repitem = new PrintRepListDto();
                    repitem.repmodel = item;
                    // Passes this template's type, code and name together with the four value
                    // objects to GetPrintModelDetailList, with an empty string and true as its
                    // last two arguments. That call produces the printable lines.
                    repitem.printcontentlist = GetPrintModelDetailList(null, repitem.repmodel.type,repitem.repmodel.code,repitem.repmodel.name, ilineword, oneitem, twoitemlist, threeitem, fouritem, "", true);
                    if (repitem.printcontentlist != null && repitem.printcontentlist.Count() > 0)
                    {
                        // Only thermal templates (printtype 1) get the small-font setting and a
                        // font number chosen by height multiplier. Every other template has
                        // sPrnFont cleared.
                        if (item.printtype == 1)//热敏票据
                        {
                            foreach (PrnTicketInfo it in repitem.printcontentlist)
                            {
                                it.sPrnFont = "PRN.FONT.SMALL";
                                switch (it.iHeigtTimes)//8点阵字体
                                {
                                    case 0: it.iPrnFontNo = 9;//16点阵常规汉字，8*16=128，42排/行
                                        break;
                                    case 1: it.iPrnFontNo = 12;//24点阵常规汉字，12*24=144，28排/行
                                        break;
                                    case 2: it.iPrnFontNo = 16;//32点阵常规汉字，16*32=160，24排/行
                                        break;
                                    case 3: it.iPrnFontNo = 32;//64点阵常规汉字，32*64=384，8排/行
                                        break;
                                    default:
                                        // Any height multiplier outside 0–3 falls back to the same
                                        // font number as multiplier 0.
                                        it.iPrnFontNo = 9;
                                        break;
                                }
                            }
                        }
                        else
                        {
                            foreach (PrnTicketInfo it in repitem.printcontentlist)
                            {
                                it.sPrnFont = "";
                            }
                        }
                    }

                    // Every template row is added, even when it produced no content lines, so the
                    // output has one entry per template.
                    replist.Add(repitem);
                }
            }
            return replist;
        }
        #endregion


        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            // Rows are filtered by the static CommBusiness.SPID and SID and by the given saleid,
            // then mapped to DTOs through DtoMapper. Null is returned only if the query result
            // itself is null.
            List<Models.DBModels.t_sale_cook_tmp> list = DbHelper.DbContext.From<Models.DBModels.t_sale_cook_tmp>().Where(cook => cook.spid == CommBusiness.SPID && cook.sid == CommBusiness.SID && cook.saleid == saleid).Select().ToList<Models.DBModels.t_sale_cook_tmp>();
            if (list != null)
            {
                return DtoMapper.Convert<List<Models.DBModels.t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(list);
            }
            return null;
        }


        /// <summary>
        /// Returns as soon as the thread starts, without waiting for printing to finish. Exceptions
        /// thrown inside PrintAllTicketInfo are not caught here.
        /// </summary>
        public void PrintAllTicketInfoThread(int iTmpRepType, t_printer_kitchen_setDto userprinter = null,
          List<PrnTicketInfo> HasPrnTicketInfoList = null,
          object[] arrobj = null, int subtype = 0)
        {
            // The first argument to PrintAllTicketInfo is always null on this path; the other
            // arguments are passed through unchanged.
            Thread th = new Thread(delegate()
            {
                this.PrintAllTicketInfo(null, iTmpRepType, userprinter,HasPrnTicketInfoList,arrobj,subtype);
            });
            // SetApartmentState must be called before Start, because the thread's apartment cannot
            // be changed once it is running.
            th.SetApartmentState(ApartmentState.STA);
            // As a background thread, it does not keep the process alive, so a print still in
            // progress stops when the application exits.
            th.IsBackground = true;
            th.Start();
        }
    }
}
