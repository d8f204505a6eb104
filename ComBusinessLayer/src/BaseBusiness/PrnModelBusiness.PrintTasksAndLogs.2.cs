/*
 * Sends an order's kitchen ticket and item labels through PrintAllTicketInfo, reads the current
 * store's queued kitchen-print rows, and writes a batch of print-log rows to SQLite in one
 * transaction. PrintKDAndLabel decides from its flags, a store setting and the table id which jobs
 * go out. Each job is an object array that leads with the master: the kitchen job carries the
 * whole detail list in one call, while labels go out in one call per item. The store id comes from
 * CommBusiness and is not kept here. InsertPrintLog times the whole batch and logs the duration,
 * and it logs failures instead of throwing them, so callers never see an exception from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.DtoModels.Post;
using Models.DtoModels.PrinterModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.ServiceHelper;
using Newtonsoft.Json;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness: IPrnModelBusiness
    {
        /// <summary>
        /// Business collaborators and print buffers are held per instance, and every
        /// PrnModelBusiness builds its own set when it is constructed.
        /// </summary>
        private IProductBusiness irb = new ProductBusiness();
        private IPayBusiness ipb = new PayBusiness();
        private ISaleDetailTmpBusiness tmpbll = new SaleDetailTmpBusiness();
        private ITableBusiness tbbll = new TableBusiness();
        private IApiSaleMasterTmpBusiness tmpBll = new ApiSaleMasterTmpBusiness();
        private IMemberBusinss tmpMemberBusinss = new MemberBusinss();
        private string prnText = string.Empty;
        private string prnCmd = string.Empty;
        private string prnTemp = "";
        private string defaultPrnSetting = string.Empty;
        private string defaultPrnOption = string.Empty;
        private PrnSendDrvInfo prnSendDrvInfo = new PrnSendDrvInfo();
        private PrintDocument printDocument = new PrintDocument();

        /// <summary>
        /// 厨打和标签打印
        /// </summary>
        /// <param name="tmpMaster"></param>
        /// <param name="labelsaledetailList"></param>
        /// <param name="kdsaledetailList"></param>
        /// <param name="printlabelflag"></param>
        /// <param name="printkdflag"></param>
        public void PrintKDAndLabel(t_sale_master_tmpDto tmpMaster, List<t_sale_detail_tmpDto> labelsaledetailList, List<t_sale_detail_tmpDto> kdsaledetailList, int printlabelflag = 1, int printkdflag = 1)
        {
            // The kitchen ticket passes only three gates: printkdflag equal to 1, a store
            // miniverflag of 2, and a non-blank tableid that is neither "gwtable" nor "pkwtable".
            // Failing any gate skips only the kitchen part, and labels are still handled below.
            if (printkdflag == 1)
            {
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    if (!string.IsNullOrWhiteSpace(tmpMaster.tableid)
                        && tmpMaster.tableid != "gwtable"
                        && tmpMaster.tableid != "pkwtable")
                    {

                        // The whole kitchen list goes out in a single call with code 15, so a null
                        // or empty list sends nothing.
                        if (kdsaledetailList != null && kdsaledetailList.Count() > 0)
                        {
                            object[] arg = {tmpMaster, kdsaledetailList};
                            PrintAllTicketInfo(null, 15, null, null, arg);
                        }
                    }
                }
            }
            // 打印条码
            if (printlabelflag == 1)
            {
                // Label printing depends only on printlabelflag and the label list, not on the
                // store setting or the table id that gate the kitchen ticket.
                if (labelsaledetailList != null && labelsaledetailList.Count() > 0)
                {
                    //更改标签按次序号
                    int count = labelsaledetailList.Count();
                    int i = 1;
                    if (count > 0)
                    {
                        foreach (t_sale_detail_tmpDto item in labelsaledetailList)
                        {
                            // Sort numbers are written onto the caller's own items as
                            // position-total, so a three-item list gets 1-3, 2-3 and 3-3, and the
                            // caller sees these values after the call returns.
                            item.slabelsortno = i.ToString() + "-" + count.ToString();
                            i += 1;
                            //打印接单数类标签
                            object[] arg =
                            {tmpMaster, ObjectCopierExtensions.DeepClone<t_sale_detail_tmpDto>(item)};
                            // Each item is sent in its own call with code 14, together with the
                            // master and the DeepClone result of the item, which already carries
                            // its sort number.
                            PrintAllTicketInfo(null, 14, null, null, arg);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 读取厨打打印队列明细信息
        /// </summary>
        /// <returns></returns>
        public List<t_print_detailDto> GetMultiPrintDetailModel()
        {
            // The store id from CommBusiness.GetSID is appended straight into the SQL text, and
            // every column of each matching row is selected.
            string sql = "SELECT * FROM `t_print_detail` WHERE sid = " + CommBusiness.GetSID();

            // DbHelper.ExecuteList maps the selected rows into t_print_detailDto objects.
            return DbHelper.ExecuteList<t_print_detailDto>(sql);
        }
        /// <summary>
        /// 插入打印日志
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public void InsertPrintLog(List<t_print_logDto> list)
        {
            // The timing covers getting the connection, the transaction and all inserts. It is
            // only logged when no exception reaches the outer catch.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            string sql =
                "INSERT INTO t_print_log(spid, sid, saleid, billno, onlyid, qty, dishid, machno, printerid, printtime,remark, productname, tablecode, togoinfo"
                + ", prodchgflag, realbillno, ordernumber, takeout, createtime, lastmodifytime, createid, createname, operid, opername, takeoutsort, remark, personnum, "
                + "servername, printercode, printername, rrprice, rramt, areaid, masteronlyid, memoname, takecode, allunitablenames, tableid, opername, tablename, productid"
                + ", presentflag, showpromflag, newtablename, newtablecode, combflag,combgroupid, combid, tableid,unit, prnretflag, mealtype, billtype)"
                + " VALUES(@spid, @sid, @saleid, @billno, @onlyid, @qty, @dishid, @machno, @printerid, @printtime, @remark, @productname, @tablecode, @togoinfo"
                + ", @prodchgflag, @realbillno, @ordernumber, @takeout, @createtime, @lastmodifytime, @createid, @createname, @operid, @opername, @takeoutsort, @remark, @personnum,@servername"
                + ", @printercode, @printername, @rrprice, @rramt, @areaid, @masteronlyid, @memoname, @takecode, @allunitablenames, @tableid, @opername, @tablename,@productid"
                + ", @presentflag, @showpromflag, @newtablename, @newtablecode,@combflag,@combgroupid,@combid,@tableid,@unit,@prnretflag,@mealtype,@billtype)";
            // Exceptions raised while getting the connection or building the command land in the
            // outer catch, which logs only the message and does not rethrow.
            try
            {
                //批量插入
                SQLiteConnection dbConnection = DbHelper.getConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(dbConnection))
                {
                    // All rows share one transaction, so the batch is stored completely or not at
                    // all.
                    using (SQLiteTransaction transaction = dbConnection.BeginTransaction())
                    {
                        try
                        {
                            // One command text is reused for every row, and only the parameter
                            // values change per item.
                            cmd.CommandText = sql;
                            foreach (var item in list)
                            {
                                // An spid or sid of 0 falls back to the current values from
                                // CommBusiness. lastmodifytime is always stamped with
                                // CommBusiness.GetNowMilliSecond instead of being taken from the
                                // item.
                                SQLiteParameter[] parameters =
                                {
                                    new SQLiteParameter("@spid", item.spid == 0 ? CommBusiness.GetSPID() : item.spid),
                                    new SQLiteParameter("@sid", item.sid == 0 ? CommBusiness.GetSID() : item.sid),
                                    new SQLiteParameter("@saleid", item.saleid),
                                    new SQLiteParameter("@billno", item.billno),
                                    new SQLiteParameter("@onlyid", item.onlyid),
                                    new SQLiteParameter("@qty", item.qty),
                                    new SQLiteParameter("@dishid", item.dishid),
                                    new SQLiteParameter("@machno", item.machno),
                                    new SQLiteParameter("@printerid", item.printerid),
                                    new SQLiteParameter("@printtime", item.printtime),
                                    new SQLiteParameter("@remark", DbType.AnsiString),
                                    new SQLiteParameter("@productname", item.productname),
                                    new SQLiteParameter("@tablecode", item.tablecode),
                                    new SQLiteParameter("@togoinfo", item.togoinfo),
                                    new SQLiteParameter("@prodchgflag", item.prodchgflag),
                                    new SQLiteParameter("@realbillno", item.realbillno),
                                    new SQLiteParameter("@ordernumber", item.ordernumber),
                                    new SQLiteParameter("@takeout", item.takeout),
                                    new SQLiteParameter("@createtime", item.createtime),
                                    new SQLiteParameter("@lastmodifytime", CommBusiness.GetNowMilliSecond()),
                                    new SQLiteParameter("@createid", item.createid),
                                    new SQLiteParameter("@createname", item.createname),
                                    new SQLiteParameter("@operid", item.operid),
                                    new SQLiteParameter("@opername", item.opername),
                                    new SQLiteParameter("@takeoutsort", item.takeoutsort),
                                    new SQLiteParameter("@remark", item.remark),
                                    new SQLiteParameter("@personnum", item.personnum),
                                    new SQLiteParameter("@servername", item.servername),
                                    new SQLiteParameter("@printercode", item.printercode),
                                    new SQLiteParameter("@printername", item.printername),
                                    new SQLiteParameter("@rrprice", item.rrprice),
                                    new SQLiteParameter("@rramt", item.rramt),
                                    new SQLiteParameter("@areaid", item.areaid),
                                    new SQLiteParameter("@masteronlyid", item.masteronlyid),
                                    new SQLiteParameter("@memoname", item.memoname),
                                    new SQLiteParameter("@takecode", item.takecode),
                                    new SQLiteParameter("@allunitablenames", item.allunitablenames),
                                    new SQLiteParameter("@tableid", item.operid),
                                    new SQLiteParameter("@opername", item.opername),
                                    new SQLiteParameter("@tablename", item.tablename),
                                    new SQLiteParameter("@productid", item.productid),
                                    new SQLiteParameter("@presentflag", item.presentflag),
                                    new SQLiteParameter("@showpromflag", item.showpromflag),
                                    new SQLiteParameter("@newtablename", item.newtablename),
                                    new SQLiteParameter("@newtablecode", item.newtablecode),
                                    new SQLiteParameter("@combflag", item.combflag),
                                    new SQLiteParameter("@combgroupid", item.combgroupid),
                                    new SQLiteParameter("@combid", item.combid),
                                    new SQLiteParameter("@tableid", item.tableid),
                                    new SQLiteParameter("@unit", item.unit),
                                    new SQLiteParameter("@prnretflag", item.prnretflag), new SQLiteParameter("@mealtype", item.mealtype), new SQLiteParameter("@billtype", item.billtype)
                                };
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddRange(parameters);
                                cmd.ExecuteNonQuery();
                            }
                            // The commit runs only after every row has executed, and an empty list
                            // commits an empty transaction.
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Any failing row rolls back every row inserted so far, and a null
                            // list does the same because foreach throws. The exception is logged
                            // and swallowed, so the timing log below still runs.
                            transaction.Rollback();
                            Log4NetService.NotesToFile("出现异常，InsertPrintLog 批量插入操作已回滚" + ex);
                        }
                    }
                }
                // The elapsed time is logged whether the batch committed or rolled back, so a
                // short time does not by itself mean the rows were stored.
                stopWatch.Stop();
                Log4NetService.NotesToFile(string.Format("插入打印日志 card card-inverse  l={0}毫秒", stopWatch.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertPrintLog-批量插入-抛错啦:" + ex.Message);
            }
        }
    }
}
