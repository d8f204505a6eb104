/*
 * Reads and updates print jobs in t_print_log and printer settings for the current store, builds
 * print-template previews, and maps a report type to a copy count. Jobs with status 0 are fetched
 * by printer or by order, and UpdatePrintLogStatus later sets the printed rows to status 2.
 * UpdatePrintLogTimeOut counts failed attempts on a single job. Store scope comes either from the
 * sid argument or from CommBusiness.GetSID/GetSPID. Most methods catch and log exceptions and then
 * return an empty list, so a database failure looks the same to the caller as having no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer.DbService;
using SeviceLayer;
using Models.DtoModels;
using System.Collections.ObjectModel;
namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 根据打印机ID获取打印任务列表
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="printerID"></param>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByID(long sid, string printerID)
        {
            // Starts as an empty list, so the caller gets a non-null result even when the query
            // throws or returns null.
            List<t_print_logDto> printloglist = new List<t_print_logDto>();
            try
            {
                // Returns only status 0 rows for this store and printer. Single quotes in
                // printerID are doubled so the value stays inside the SQL literal. "limit 0,100"
                // caps the result at 100 rows, and with no ORDER BY the query does not fix which
                // 100 rows come back.
                List<t_print_logDto> tmplist = DbHelper.ExecuteList<t_print_logDto>("select id,masteronlyid,printerid from t_print_log where status=0 and sid=" + sid.ToString() + " and printerid='" + printerID.ToString().Replace("'", "''") + "' limit 0,100");
                if (tmplist != null)
                {
                    printloglist = tmplist;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging it with the method name as a prefix, so
                // the caller receives the empty list created above.
                Log4NetService.NotesToFile("GetPrintLogListByID" + ex.Message);
            }
            return printloglist;
        }

        /// <summary>
        /// 根据订单ID获取打印任务列表
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="masteronlyid"></param>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByMasterOnlyID(long sid, string masteronlyid)
        {
            List<t_print_logDto> printloglist = new List<t_print_logDto>();
            try
            {
                // Unlike the by-printer query, this one has no row limit. It returns every status
                // 0 job of one order, with quotes in masteronlyid doubled.
                List<t_print_logDto> tmplist = DbHelper.ExecuteList<t_print_logDto>("select id,masteronlyid,printerid from t_print_log where status=0 and sid=" +
               sid.ToString() + " and masteronlyid='" + masteronlyid.ToString().Replace("'", "''") + "'");
                if (tmplist != null)
                {
                    printloglist = tmplist;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLogListByMasterOnlyID" + ex.Message);
            }
            return printloglist;
        }

        /// <summary>
        /// 获取本店所有的的打印机
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetAllLocalPrinterList()
        {
            // Builds a code-to-name map for a selection list. Insertion order puts the placeholder
            // first.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The placeholder entry's key is IConst.GUIDSTRKEY3 and its text is "请选择", so a real
            // printer code equal to that key cannot be added.
            dic.Add(IConst.GUIDSTRKEY3, "请选择");
            //云端打印机
            List<t_cloudprinter_setDto> cloudprinterddtoList = DbHelper.ExecuteList<t_cloudprinter_setDto>("select * from t_cloudprinter_set where sid=" + CommBusiness.GetSID().ToString());
            // There is no try/catch here, so a database error propagates to the caller instead of
            // producing an empty map.
            if (cloudprinterddtoList != null && cloudprinterddtoList.Count() > 0)
            {
                foreach (var item in cloudprinterddtoList)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key and
                    // ArgumentNullException on a null key. Two cloud printers with the same code
                    // would therefore make this method throw.
                    dic.Add(item.code, item.name);
                }
            }
            return dic;
        }

        /// <summary>
        /// 绑定列表中的数据
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <param name="code"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public BusinessResult GetBindPrintLogList(string sqrystr, string code, int pagesize, int page)
        {
            int totalRecords = 0;//总记录数
            int totalPages = 0;//总页数
            // The list query and the count query share the same FROM, JOIN and WHERE text, so the
            // total counts exactly the rows being paged. The LEFT JOIN keeps jobs whose printerid
            // matches no kitchen-printer code, and those rows get a null name.
            string listsql = "SELECT tpl.*,tpc.name FROM t_print_log tpl LEFT JOIN t_printer_kitchen_set tpc ON tpl.printerid=tpc.code WHERE tpl.spid=" + CommBusiness.GetSPID().ToString() + " AND tpl.sid=" + CommBusiness.GetSID().ToString();
            string countsql = "SELECT COUNT(*) FROM t_print_log tpl LEFT JOIN t_printer_kitchen_set tpc ON tpl.printerid=tpc.code WHERE tpl.spid=" + CommBusiness.GetSPID().ToString() + " AND tpl.sid=" + CommBusiness.GetSID().ToString();
            if (!string.IsNullOrWhiteSpace(code))
            {
                // A non-blank code filters on the order id, with quotes doubled. The same clause
                // goes into both queries so they stay in step.
                listsql += string.Format(" AND tpl.masteronlyid='{0}'", code.Replace("'", "''"));
                countsql += string.Format(" AND tpl.masteronlyid='{0}'", code.Replace("'", "''"));
            }
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                // sqrystr is appended verbatim after AND. It must be a complete boolean expression
                // that refers to the aliases tpl and tpc.
                listsql += string.Format(" AND {0}", sqrystr);
                countsql += string.Format(" AND {0}", sqrystr);
            }
            // Oldest jobs come first. The offset is (page - 1) * pagesize, so page 3 with pagesize
            // 20 gives "limit 20 offset 40", which is rows 41 to 60.
            listsql = listsql + " order by tpl.add_dt asc" + " limit " + pagesize.ToString() + " offset " + ((page - 1) * pagesize).ToString() + ";";

            // This runs through DbContext directly with no try/catch, so query errors reach the
            // caller rather than being logged.
            List<t_print_logDto> q = DbHelper.DbContext.Query<t_print_logDto>(listsql).ToList();
            // The rows are copied into an ObservableCollection, which is what the BusinessResult
            // returns.
            ObservableCollection<t_print_logDto> basicList = new ObservableCollection<t_print_logDto>();
            if (q != null)
            {
                foreach (var item in q)
                {
                   
                    basicList.Add(item);
                }
            }

            // The total is counted only on page 1 with a positive page size. Later pages return 0
            // for both totals, so the caller must keep the figures from the first page. Example:
            // 45 records with pagesize 20 gives 45/20 = 2, plus 1 for the remainder 5, which is 3
            // pages.
            if (page == 1 && pagesize > 0)
            {
                totalRecords = DbHelper.DbContext.ExecuteScalar<int>(countsql);
                totalPages = totalRecords / pagesize + (totalRecords % pagesize > 0 ? 1 : 0);
            }
            return new BusinessResult(true, "", totalRecords, totalPages, basicList);
        }

        /// <summary>
        /// 根据条件获取打印任务列表
        /// </summary>
        /// <param name="sqrystr"></param>
        /// <returns></returns>
        public List<t_print_logDto> GetPrintLogListByCondition(string sqrystr)
        {
            List<t_print_logDto> printloglist = new List<t_print_logDto>();
            try
            {
                string sqlstr = "";
                // When sqrystr is given it becomes the whole WHERE clause. When it is blank, every
                // row of t_print_log is read, with no store filter.
                if (!string.IsNullOrWhiteSpace(sqrystr))
                {
                    sqlstr = "select * from t_print_log where " + sqrystr;
                }
                else
                {
                    sqlstr = "select * from t_print_log";
                }
                List<t_print_logDto> tmplist = DbHelper.ExecuteList<t_print_logDto>(sqlstr);
                if (tmplist != null)
                {
                    printloglist = tmplist;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLogListByCondition" + ex.Message);
            }
            return printloglist;
        }

        /// <summary>
        /// 获取厨打机
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinterKitchenList()
        {
            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                // Kitchen printers are the t_printer_kitchen_set rows with status 1, scoped by
                // both spid and sid from CommBusiness.
                List<t_printer_kitchen_setDto> getlist = DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where status=1 and spid={0} and sid={1}", (CommBusiness.GetSPID()), CommBusiness.GetSID()));
                if (getlist != null)
                {
                    list = getlist;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrinterKitchenList" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取收银机
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinterPayList()
        {
            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                // Same table and scope as the kitchen query, but this selects rows with status 0.
                List<t_printer_kitchen_setDto> getlist = DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where status=0 and spid={0} and sid={1}", (CommBusiness.GetSPID()), CommBusiness.GetSID()));
                if (getlist != null)
                {
                    list = getlist;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrinterPayList" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 获取标签打印机
        /// </summary>
        /// <returns></returns>
        public List<t_printer_kitchen_setDto> GetPrinteLabelList()
        {
            List<t_printer_kitchen_setDto> list = new List<t_printer_kitchen_setDto>();
            try
            {
                // Same table and scope again, selecting rows with status 2.
                List<t_printer_kitchen_setDto> getlist = DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where status=2 and spid={0} and sid={1}", (CommBusiness.GetSPID()), CommBusiness.GetSID()));
                if (getlist != null)
                {
                    list = getlist;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrinterPayList" + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 修改打印任务超时错误次数
        /// </summary>
        /// <param name="id"></param>
        public void UpdatePrintLogTimeOut(string id)
        {
            try
            {
                // long.Parse turns id into a number before it enters the SQL. A null or
                // non-numeric id throws, the throw is caught and logged below, and no update runs.
                // The increment happens inside the database, so it adds to whatever value is
                // stored.
                DbHelper.ExecuteSql("UPDATE t_print_log SET timeoutnum=timeoutnum+1 WHERE id=" + long.Parse(id).ToString() + ";");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrintLogTimeOut" + ex.Message);
            }
        }

        /// <summary>
        /// 修改打印任务状态为打印成功
        /// </summary>
        /// <param name="list"></param>
        public void UpdatePrintLogStatus(List<t_print_logDto> list)
        {
            try
            {
                // Returning early on a null or empty list avoids building "in ()", which would not
                // be a valid statement.
                if (list == null || list.Count == 0)
                    return;
                // Joins the ids with commas, so jobs 5, 7 and 9 become "5,7,9" and a single UPDATE
                // marks all of them at once.
                string tmpgroup = "";
                foreach (var item in list)
                {
                    if (!string.IsNullOrWhiteSpace(tmpgroup))
                        tmpgroup += ",";
                    tmpgroup += item.id.ToString();
                }
                // Rows move from the pending value 0, which the fetch methods select, to 2, so
                // later fetches no longer return them.
                DbHelper.ExecuteSql(string.Format("UPDATE t_print_log SET status=2 WHERE id in ({0});", tmpgroup));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrintLogStatus" + ex.Message);
            }
        }

        /// <summary>
        /// Returns one PrintRepListDto per template of the given type. Each entry pairs the
        /// template with the content that GetPrintModelDetailList renders from the four value
        /// objects, and this method passes true as the last argument. If GetAllPrintModel returns
        /// null, the result is an empty collection.
        /// </summary>
        public ObservableCollection<PrintRepListDto> GetAllPrinRepList(int iTmpRepType, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem)
        {
            ObservableCollection<PrintRepListDto> printrepistlist = new ObservableCollection<PrintRepListDto>();
            PrintRepListDto tmpPrintRep = new PrintRepListDto();
            List<t_print_modelDto> typelist = this.GetAllPrintModel(iTmpRepType);
            if (typelist!=null)
            {
                foreach (var item in typelist)
                {
                    tmpPrintRep = new PrintRepListDto();
                    tmpPrintRep.repmodel = item;
                    // Template type, code and name are read from the item just assigned, along
                    // with the line width ilineword and the sample values.
                    tmpPrintRep.printcontentlist = GetPrintModelDetailList(tmpPrintRep.repmodel.type, tmpPrintRep.repmodel.code, tmpPrintRep.repmodel.name,ilineword, oneitem, twoitemlist, threeitem, fouritem, true);
                    printrepistlist.Add(tmpPrintRep);
                }
            }
            return printrepistlist;
        }
        public ObservableCollection<PrintRepListDto> GetInUsePrinRepList(int iTmpRepType, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem)
        {
            ObservableCollection<PrintRepListDto> printrepistlist = new ObservableCollection<PrintRepListDto>();
            PrintRepListDto tmpPrintRep = new PrintRepListDto();
            // Picks the first template of the type with isuse equal to 1. If there is none, the
            // returned collection is empty.
            t_print_modelDto printmodel = GetAllPrintModel(iTmpRepType).FirstOrDefault(m => m.isuse == 1);
            if (printmodel!=null)
            {
                tmpPrintRep = new PrintRepListDto();
                tmpPrintRep.repmodel = printmodel;
                // Same rendering call as in GetAllPrinRepList, but with false as the last
                // argument.
                tmpPrintRep.printcontentlist = GetPrintModelDetailList(tmpPrintRep.repmodel.type, tmpPrintRep.repmodel.code, tmpPrintRep.repmodel.name, ilineword, oneitem, twoitemlist, threeitem, fouritem, false);
                printrepistlist.Add(tmpPrintRep);
            }
            return printrepistlist;
        }

        /// <summary>
        /// 根据打印类型依据
        /// </summary>
        /// <param name="iTmpRepType">打印类型依据</param>
        /// <param name="userprinter">打印机对象</param>
        /// <returns></returns>
        public int GetPrintNums(int iTmpRepType, t_printer_kitchen_setDto userprinter)
        {
            int iPrintNum = 0;
            try
            {
                // Maps report types 1 to 15 onto one copy-count field of the printer each. For
                // example, type 3 reads cporder, and if cporder holds 2 the method returns 2. Any
                // other type returns 0.
                switch (iTmpRepType)
                {
                    case 1:
                        iPrintNum = System.Convert.ToInt32(userprinter.yjorder);
                        break;
                    case 2:
                        iPrintNum = System.Convert.ToInt32(userprinter.jzorder);
                        break;
                    case 3:
                        iPrintNum = System.Convert.ToInt32(userprinter.cporder);
                        break;
                    case 4:
                        iPrintNum = System.Convert.ToInt32(userprinter.tcorder);
                        break;
                    case 5:
                        iPrintNum = System.Convert.ToInt32(userprinter.ccorder);
                        break;
                    case 6:
                        iPrintNum = System.Convert.ToInt32(userprinter.gqorder);
                        break;
                    case 7:
                        iPrintNum = System.Convert.ToInt32(userprinter.qcorder);
                        break;
                    case 8:
                        iPrintNum = System.Convert.ToInt32(userprinter.ydaorder);
                        break;
                    case 9:
                        iPrintNum = System.Convert.ToInt32(userprinter.czorder);
                        break;
                    case 10:
                        iPrintNum = System.Convert.ToInt32(userprinter.jborder);
                        break;
                    case 11:
                        iPrintNum = System.Convert.ToInt32(userprinter.ydorder);
                        break;
                    case 12:
                        iPrintNum = System.Convert.ToInt32(userprinter.jcorder);
                        break;
                    case 13:
                        iPrintNum = System.Convert.ToInt32(userprinter.yajorder);
                        break;
                    case 14:
                        iPrintNum = System.Convert.ToInt32(userprinter.btorder);
                        break;
                    case 15:
                        iPrintNum = System.Convert.ToInt32(userprinter.kdorder);
                        break;
                    default:
                        iPrintNum = 0;
                        break;
                }
            }
            catch
            {
                // A null printer or a field value that Convert.ToInt32 cannot convert lands here,
                // so the caller gets 0 rather than an exception.
                iPrintNum = 0;
            }
            return iPrintNum;
        }
    }
}
