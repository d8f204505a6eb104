/*
 * Reads and updates print-log rows and printer settings, and builds previews of print templates,
 * for the printing side of a point-of-sale client. Queries are built as SQL strings and scoped to
 * the current spid and sid from CommBusiness, with single quotes in text values doubled. Most read
 * methods catch exceptions, write the message to the log and return an empty list, so a failed
 * query looks the same to callers as no rows. The template-preview methods load template records
 * and call GetPrintModelDetailList for each one to render its lines from the caller's sample
 * values. PrintAllTicketInfoThread checks that a sale has cook rows, then prints its tickets on a
 * background STA thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using SeviceLayer;
using Models.DtoModels;
using Models.DBModels;
using DapperExtensions;
using System.Threading;
using System.Printing;
using System.Management;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using CashierPrinter.PrnApi;
using System.Net.Sockets;
using Models.PrintModels;
using Models;
using SysConfig;
using GalaSoft.MvvmLight.Messaging;
using Models.Enum;
using Models.EventModels;
using System.Windows;
using System.Windows.Controls;
using SeviceLayer.JsonService;
using System.Data;



namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Returns the print-log rows for one sid and printer ID. The result is an empty list, not
        /// null, when the query returns null or throws. A null printerID also throws inside the try
        /// and so also yields an empty list.
        /// </summary>
        public List<t_print_logDto> GetPrintLogListByID(long sid, string printerID)
        {
            List<t_print_logDto> modelList = new List<t_print_logDto>();
            try
            {
                // Doubling single quotes keeps printerID inside its SQL string literal. sid is a
                // long and is appended without quotes.
                List<t_print_logDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_print_logDto>("select * from t_print_log where sid=" + sid + " and printerID='" + printerID.ToString().Replace("'", "''") + "'");
                if (modellist != null)
                {
                    modelList = modellist;
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLogListByID:" + ex.Message);
            }
            return modelList;
        }

        /// <summary>
        /// Follows the same pattern as GetPrintLogListByID, keyed by masteronlyid instead of
        /// printer ID, with the same empty-list result on null or error.
        /// </summary>
        public List<t_print_logDto> GetPrintLogListByMasterOnlyID(long sid, string masteronlyid)
        {
            List<t_print_logDto> modelList = new List<t_print_logDto>();
            try
            {
                List<t_print_logDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_print_logDto>("select * from t_print_log where sid=" + sid + " and masteronlyid='" + masteronlyid.ToString().Replace("'", "''") + "'");
                if (modellist != null)
                {
                    modelList = modellist;
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLogListByMasterOnlyID:" + ex.Message);
            }
            return modelList;
        }

        /// <summary>
        /// Builds a map from printer code to display name. LPT1 is always the first entry, followed
        /// by each cloud-printer row for the current sid. There is no try block here, so database
        /// errors reach the caller. A row whose code is LPT1 or repeats another code makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, string> GetAllLocalPrinterList()
        {
            Dictionary<string, string> dicPrinter = new Dictionary<string, string>();
            dicPrinter.Add("LPT1", "打印机(LPT1)");
            List<t_cloudprinter_setDto> modelList = SeviceLayer.DbService.DbHelper.ExecuteList<t_cloudprinter_setDto>("select * from t_cloudprinter_set where sid= " + CommBusiness.GetSID());
            if (modelList != null && modelList.Count() > 0)
            {
                foreach (t_cloudprinter_setDto item in modelList)
                {
                    dicPrinter.Add(item.code, item.name);
                }
            }
            return dicPrinter;
        }

        /// <summary>
        /// Returns a fixed list of bill types for a filter. Each key equals its value, so the shown
        /// text is also the value a selection yields.
        /// </summary>
        public Dictionary<string, string> GetBillTypeList()
        {
            return new Dictionary<string, string>() { 
            {"所有单据","所有单据"},
            {"销售","销售"},
            {"退货","退货"},
            {"换货","换货"},
            {"打印票据","打印票据"},
            {"销售订单","销售订单"},
            {"团购套餐","团购套餐"}};
        }

        /// <summary>
        /// Returns one page of print logs as a BusinessResult holding object[] { totalcount,
        /// totalpage, rows }. The count query runs only when page is 1 and pagesize is positive.
        /// Every other page reports 0 and 0, so callers must keep the totals from the first page.
        /// </summary>
        public BusinessResult GetBindPrintLogList(string sqrystr, string code, string billtype, int pagesize, int page)
        {
            int totalcount = 0;
            int totalpage = 0;
            string sql = "select * from t_print_log where spid=" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID();
            string countsql = "select count(0) from t_print_log where spid=" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID();
            // Each filter is appended to both sql and countsql, so the total always counts the
            // same rows the page query selects from.
            if (!string.IsNullOrWhiteSpace(code))
            {
                sql = sql + string.Format(" and printerid='{0}'", code.Replace("'", "''"));
                countsql = countsql + string.Format(" and printerid='{0}'", code.Replace("'", "''"));
            }
            if (!string.IsNullOrWhiteSpace(billtype))
            {
                sql = sql + string.Format(" and tmpecode='{0}'", billtype.Replace("'", "''"));
                countsql = countsql + string.Format(" and tmpecode='{0}'", billtype.Replace("'", "''"));
            }
            // sqrystr is inserted as a raw SQL condition, so it must be a valid boolean
            // expression. The parentheses stop an OR inside it from overriding the spid, sid and
            // other AND filters.
            if (!string.IsNullOrWhiteSpace(sqrystr))
            {
                sql = sql + string.Format(" and ({0})", sqrystr);
                countsql = countsql + string.Format(" and ({0})", sqrystr);
            }
            // Ordering by sourcetime keeps successive pages in one order. The offset skips the
            // earlier pages: page 3 with pagesize 20 gives LIMIT 20 OFFSET 40.
            sql = sql + " order by sourcetime limit " + pagesize.ToString() + " OFFSET " + ((page - 1) * pagesize).ToString() + "";
            List<t_print_logDto> modelList = SeviceLayer.DbService.DbHelper.DbContext.Query<t_print_logDto>(sql).ToList();
            // The rows are copied into an ObservableCollection, the collection type WPF bindings
            // track.
            ObservableCollection<t_print_logDto> oblist = new ObservableCollection<t_print_logDto>();
            if (modelList != null)
            {
                foreach (t_print_logDto item in modelList)
                {
                    oblist.Add(item);
                }
            }
            if (page == 1 && pagesize > 0)
            {
                totalcount = SeviceLayer.DbService.DbHelper.DbContext.ExecuteScalar<int>(countsql);
                // This is ceiling division. For 45 rows and pagesize 20: 45 / 20 = 2, the
                // remainder 5 adds 1, so there are 3 pages.
                totalpage = totalcount / pagesize + ((totalcount % pagesize) > 0 ? 1 : 0);
            }
            return new BusinessResult(true, "", new object[] { totalcount, totalpage, oblist });
        }

        /// <summary>
        /// sqrystr is appended right after the table name, so it must bring its own keyword, such
        /// as "where ..." or "order by ...". An empty or blank string selects every row.
        /// </summary>
        public List<t_print_logDto> GetPrintLogListByCondition(string sqrystr)
        {
            List<t_print_logDto> modelList = new List<t_print_logDto>();
            try
            {
                string sql = "";
                if (!string.IsNullOrWhiteSpace(sqrystr))
                {
                    sql = "select * from t_print_log " + sqrystr;
                }
                else
                {
                    sql = "select * from t_print_log ";
                }
                List<t_print_logDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_print_logDto>(sql);
                if (modellist != null)
                {
                    modelList = modellist;
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLogListByCondition:" + ex.Message);
            }
            return modelList;
        }

        /// <summary>
        /// Returns the enabled (state 1) printers of printtype 1 for the current spid and sid, and
        /// logs how many it found. On error the list is empty.
        /// </summary>
        public List<t_printer_kitchen_setDto> GetPrinterKitchenList()
        {
                List<t_printer_kitchen_setDto> porinKitchenList = new List<t_printer_kitchen_setDto>();
                try
                {

                    List<t_printer_kitchen_setDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where spid={0} and sid={1} and printtype=1 and state= 1 ", CommBusiness.GetSPID(), CommBusiness.GetSID()));
                
                    if (modellist != null)
                    {
                        porinKitchenList = modellist;
                        Log4NetService.NotesToFile("GetPrinterKitchenList:" + porinKitchenList.Count().ToString());
                    }

                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("GetPrinterKitchenList:" + ex.Message);
                }
            return porinKitchenList;
        }

        /// <summary>
        /// Selects enabled printers of printtype 0, like GetPrinterKitchenList. Unlike the
        /// printtype 1 and 2 queries, this one is also limited to this machine's MachNo.
        /// </summary>
        public List<t_printer_kitchen_setDto> GetPrinterPayList()
        {
            List<t_printer_kitchen_setDto> porinKitchenList = new List<t_printer_kitchen_setDto>();
            try
            {
                List<t_printer_kitchen_setDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where spid={0} and sid={1} and printtype=0 and state= 1 and machno='{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), CommBusiness.MachNo));
                if (modellist != null)
                {
                    porinKitchenList = modellist;
                    Log4NetService.NotesToFile("GetPrinterKitchenList:" + porinKitchenList.Count().ToString());
                }
                else
                {
                    Log4NetService.NotesToFile("get GetPrinterKitchenList is null");
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrinterKitchenList:" + ex.Message);
            }
            return porinKitchenList;
        }

        /// <summary>
        /// Selects enabled printers of printtype 2 for the current spid and sid. A null result or
        /// an exception is logged and gives an empty list.
        /// </summary>
        public List<t_printer_kitchen_setDto> GetPrinteLabelList()
        {
            List<t_printer_kitchen_setDto> porinKitchenList = new List<t_printer_kitchen_setDto>();
            try
            {
                List<t_printer_kitchen_setDto> modellist = SeviceLayer.DbService.DbHelper.ExecuteList<t_printer_kitchen_setDto>(string.Format("select * from t_printer_kitchen_set where spid={0} and sid={1} and printtype=2 and state= 1", CommBusiness.GetSPID(), CommBusiness.GetSID()));
                if (modellist != null)
                {
                    porinKitchenList = modellist;
                    Log4NetService.NotesToFile("GetPrintLableList:" + porinKitchenList.Count().ToString());
                }
                else
                {
                    Log4NetService.NotesToFile("get GetPrintLableList is null");
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetPrintLableList:" + ex.Message);
            }
            return porinKitchenList;
        }

        /// <summary>
        /// Marks one log row with istimeout = 1. id is inserted without quotes, so it must be
        /// numeric text. Errors are only logged.
        /// </summary>
        public void UpdatePrintLogTimeOut(string id)
        {
            try
            {
                SeviceLayer.DbService.DbHelper.ExecuteSql("update t_print_log set istimeout=1 where id=" + id + "");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrintLogTimeOut:" + ex.Message);
            }
        }

        /// <summary>
        /// Marks every given log row with istimeout = 1 in one UPDATE. For ids 5, 9 and 12 the
        /// statement ends with "in(5,9,12)". A null list throws inside the try and is only logged.
        /// </summary>
        public void UpdatePrintLogStatus(List<t_print_logDto> list)
        {
            try
            {
                string ids = "";
                foreach (t_print_logDto item in list)
                {
                    // The comma is added only once ids holds text, so it separates ids and never
                    // leads the list.
                    if (!string.IsNullOrWhiteSpace(ids))
                    {
                        ids += ",";
                    }
                    ids += item.id.ToString();
                }
                SeviceLayer.DbService.DbHelper.ExecuteSql(string.Format("update t_print_log set istimeout=1 where id in({0})", ids));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdatePrintLogStatus" + ex.Message);
            }
        }

        /// <summary>
        /// Returns one PrintRepListDto per template of the given type. Each pairs the template
        /// record with its lines rendered from the supplied sample values at ilineword characters
        /// per line. The result is empty when GetAllPrintModel returns null.
        /// </summary>
        public ObservableCollection<PrintRepListDto> GetAllPrinRepList(int iTmpRepType, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem)
        {
            ObservableCollection<PrintRepListDto> result = new ObservableCollection<PrintRepListDto>();
            // This first instance is never used; each loop pass creates a fresh object so no two
            // results share one.
            PrintRepListDto resultModel = new PrintRepListDto();

            List<t_print_modelDto> listRepModel = GetAllPrintModel(iTmpRepType);
            if (listRepModel != null)
            {
                foreach (t_print_modelDto itemModel in listRepModel)
                {
                    resultModel = new PrintRepListDto();
                    resultModel.repmodel = itemModel;
                    resultModel.printcontentlist = GetPrintModelDetailList(null, resultModel.repmodel.type, resultModel.repmodel.code, resultModel.repmodel.name, ilineword, oneitem, twoitemlist, threeitem, fouritem, true, null);
                    result.Add(resultModel);
                }
            }
            return result;
        }

        /// <summary>
        /// Works like GetAllPrinRepList but filters templates by type, printtype and paper size. It
        /// then sets the line width and font for each rendered line from those values.
        /// </summary>
        public ObservableCollection<PrintRepListDto> GetSpecPrinRepList(int type, int printtype, string printsize, int ilineword, t_print_valueoneDto oneitem, List<t_print_valuetwoDto> twoitemlist, t_print_valuethreeDto threeitem, t_print_valuefourDto fouritem)
        {
            ObservableCollection<PrintRepListDto> result = new ObservableCollection<PrintRepListDto>();
            PrintRepListDto resultModel = new PrintRepListDto();
            List<t_print_modelDto> listRepModel = GetSpecPrintModel(type, printtype, printsize);
            // The paper size decides the characters per line and always replaces the caller's
            // ilineword. For example, "58" gives 32 and "112" gives 60; any unknown size falls
            // back to 42, the same as "80".
            switch (printsize)
            {
                case "58":
                    ilineword = 32;
                    break;
                case "76":
                    ilineword = 40;
                    break;
                case "80":
                    ilineword = 42;
                    break;
                case "112":
                    ilineword = 60;
                    break;
                default:
                    ilineword = 42;
                    break;
            }
            if (listRepModel != null)
            {
                foreach (t_print_modelDto itemModel in listRepModel)
                {
                    resultModel = new PrintRepListDto();
                    resultModel.repmodel = itemModel;
                    resultModel.printcontentlist = GetPrintModelDetailList(null, resultModel.repmodel.type, resultModel.repmodel.code, resultModel.repmodel.name, ilineword, oneitem, twoitemlist, threeitem, fouritem, true, null);

                    // Fonts are changed only when rendering produced lines. The template is still
                    // added to the result when it has none.
                    if (resultModel.printcontentlist != null && resultModel.printcontentlist.Count() > 0)
                    {
                        // Templates with printtype 1 use the small font, with a font number chosen
                        // from iHeigtTimes: 0 gives 9, 1 gives 12, 2 gives 16, 3 gives 32, and any
                        // other value gives 9. All other templates keep their font number and only
                        // switch to the standard font.
                        if (itemModel.printtype == 1)
                        {
                            foreach (PrnTicketInfo item in resultModel.printcontentlist)
                            {
                                item.sPrnFont = "PRN.FONT.SMALL";
                                switch (item.iHeigtTimes)
                                {
                                    case 0:
                                        item.iPrnFontNo = 9;
                                        break;
                                    case 1:
                                        item.iPrnFontNo = 12;
                                        break;
                                    case 2:
                                        item.iPrnFontNo = 16;
                                        break;
                                    case 3:
                                        item.iPrnFontNo = 32;
                                        break;
                                    default:
                                        item.iPrnFontNo = 9;
                                        break;

                                }
                            }
                        }
                        else
                        {
                            foreach (PrnTicketInfo item in resultModel.printcontentlist)
                            {
                                item.sPrnFont = "PRN.FONT.STANDARD";
                            }
                        }
                    }
                    result.Add(resultModel);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the cook rows of one sale for the current spid and sid and maps them to DTOs. It
        /// returns null, not an empty list, when the query yields null, and it does not catch
        /// errors.
        /// </summary>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            IEnumerable<t_sale_cook_tmp> tb_saleCook_tmpModel=SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_cook_tmp>().Where(x => x.spid == CommBusiness.SPID && x.sid == CommBusiness.SID && x.saleid == saleid).Select();
            if (tb_saleCook_tmpModel!=null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(tb_saleCook_tmpModel.ToList());
            }
            return null;
        }

        /// <summary>
        /// Starts printing on a new thread and returns at once without waiting, so the caller never
        /// learns whether printing worked. Errors and the empty-data case are reported on that
        /// thread through message boxes. arrobj[0] must hold the sale id; if arrobj is null or
        /// empty, the exception is caught, logged and shown as a print failure.
        /// </summary>
        public void PrintAllTicketInfoThread(int iTmpRepType, t_printer_kitchen_setDto userprinter = null, List<PrnTicketInfo> HasPrnTicketInfoList = null, object[] arrobj = null, int subtype = 0)
        {
            //开启线程
            Thread thrAutoUpdate = new Thread(new ThreadStart(delegate
            {
                try
                {
                    string saleid = arrobj[0].ToString();
                    List<t_sale_cook_tmpDto> listcooktmp=QuerySaleCookList(saleid);
                    // A sale with no cook rows gets a message box, and DoHandPrintTicket is not
                    // called.
                    if (listcooktmp==null || listcooktmp.Count() <= 0)
                    {
                        ZMessageBox.Show("没有相应的数据菜品数据，不能打印厨房单!");
                        return;
                    }
                    CommBusiness.DoHandPrintTicket(iTmpRepType, userprinter, HasPrnTicketInfoList, arrobj, subtype);
                }
                catch (Exception ex)
                {
                    Log4NetService.SaveDebug("PrintAllTicketInfoThread:" + ex.Message);
                    
                    ZMessageBox.Show("打印失败，请联系开发商处理!");
                }
            }));
            // The thread is set to STA, which WPF UI objects require, because it may show a
            // message box.
            thrAutoUpdate.SetApartmentState(ApartmentState.STA);
            // As a background thread, it does not keep the process running when the application
            // exits.
            thrAutoUpdate.IsBackground = true;
            thrAutoUpdate.Start();
        }
    }
}
