/*
 * Sends kitchen order slips and numbered item labels to printing, and stores print jobs and
 * per-dish print logs in the local SQLite database. PrintKDAndLabel passes a print type code and
 * an object array to PrintAllTicketInfo: 15 with the order and its item list for a kitchen slip,
 * and 14 with the order and one item for each label. GetMultiPrintDetailModel reads the store's
 * t_print_detail rows. InsertPrintTask writes one job master row and its line rows in one
 * transaction, and InsertPrintLog writes a batch of log rows in one transaction. Both fill a zero
 * store id from CommBusiness, log how long the insert took, and log errors instead of throwing
 * them.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        private IProductBusiness productBusiness = new ProductBusiness();
        private IPayBusiness payBusiness = new PayBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        private ITableBusiness tableBusiness = new TableBusiness();
        private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IMemberBusinss memberBusiness = new MemberBusinss();
        private IProductBusiness prodBusiness = new ProductBusiness();
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        private string printText = string.Empty;
        private string printTitle = string.Empty;
        private string printBillNo = "";
        private string prnHeadText = "";
        private string prnTailText = "";
        private PrnSendDrvInfo prnSendDrvInfo = new PrnSendDrvInfo();
        private PrintDocument printDocument = new PrintDocument();

        /// <summary>
        /// 打印小票及标签
        /// </summary>
        /// <param name="printlabelflag">是否打印标签 1:打印 0:不打印</param>
        /// <param name="labelsaledetailList"></param>
        /// <param name="printkdflag">是否打印扣单 1:打印 0:不打印</param>
        /// <param name="kdsaledetailList"></param>
        public void PrintKDAndLabel(t_sale_master_tmpDto tmpMaster, List<t_sale_detail_tmpDto> labelsaledetailList, List<t_sale_detail_tmpDto> kdsaledetailList, int printlabelflag = 1, int printkdflag = 1)
        {
            //打印扣单 并且开启餐饮版
            if (printkdflag == 1 && CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !string.IsNullOrWhiteSpace(tmpMaster.tableid) && tmpMaster.tableid != "-1" && tmpMaster.tableid != "-2" && kdsaledetailList != null && kdsaledetailList.Count() > 0)
            {
                //执行打印扣单的操作
                object[] data = new object[] { tmpMaster, kdsaledetailList };
                // A kitchen slip is printed only when all of these hold: the slip flag is 1, the
                // store's miniverflag is 2, the order has a tableid that is not blank, "-1" or
                // "-2", and there is at least one slip item. The whole item list goes out as one
                // job with type 15, with the order first in the array.
                this.PrintAllTicketInfo(null, 15, null, null, data, 0);
            }
            // Labels do not depend on the kitchen slip, the table or the store flag. Only the
            // label flag and a non-empty list matter, so an order with no table can still print
            // labels.
            if (printlabelflag == 1 && labelsaledetailList != null && labelsaledetailList.Count() > 0)
            {
                var tmpList = labelsaledetailList;
                int totalcount = tmpList.Count();
                // Counts from 1, so with three items the labels read "1/3", "2/3" and "3/3" in
                // list order.
                int batchno = 1;
                if (totalcount > 0)
                {
                    //执行打印标签操作
                    foreach (t_sale_detail_tmpDto d in tmpList)
                    {
                        //标签打印
                        d.slabelsortno = batchno + "/" + totalcount;
                        batchno++;
                        // slabelsortno is set on the caller's item before DeepClone is called, so
                        // the list passed in also keeps the numbers. The clone is what goes into
                        // the print data.
                        var printDto = d.DeepClone<t_sale_detail_tmpDto>();
                        //执行打印标签的操作
                        object[] data = new object[] { tmpMaster, printDto };
                        // There is one type 14 print call for each item, so N items make N
                        // separate label jobs, each with the order first in its array.
                        this.PrintAllTicketInfo(null, 14, null, null, data, 0);
                    }
                }
            }
        }

        /// <summary>
        /// 得到多次打印的表 包含不能删除
        /// </summary>
        /// <returns></returns>
        public List<t_print_detailDto> GetMultiPrintDetailModel()
        {
            // The store id from CommBusiness.GetSID() is joined into the SQL text, so the result
            // holds only this store's print settings. If there are no rows, the list is whatever
            // DbHelper.ExecuteList returns for an empty result.
            var list = DbHelper.ExecuteList<t_print_detailDto>("select * from t_print_detail where sid=" + CommBusiness.GetSID());
            return list;
        }

        /// <summary>
        /// 插入打印任务
        /// </summary>
        /// <param name="master"></param>
        /// <param name="list"></param>
        public void InsertPrintTask(t_print_task_masterDto master, List<t_print_task_detailDto> list)
        {
            // Times the whole insert, both the master row and all detail rows, for the duration
            // line logged at the end.
            Stopwatch timer = new Stopwatch();
            timer.Start();
            // Holds one job's header row. Its mastertaskid is the key that ties the detail rows
            // below to this job.
            string strsql = @"insert into t_print_task_master(sid,mastertaskid,code,name
                            ,tablename,sendtime,printtime,billno,ireptype,printstatus
                            ,printmode,printnums,dishid
                            ) VALUES(@sid,@mastertaskid,@code,@name,@tablename,@sendtime,@printtime
                            ,@billno,@ireptype,@printstates,@printmode,@printnums,@dishid)";

            // Holds one printable line of the job, with its text, font, bold/underline, size,
            // alignment, line width and optional logo image size.
            string strsqldetail = @" insert into t_print_task_detail
            (sid, mastertaskid, sprnlinestr, sprnfont, isolid, iunderline, iprnfontno, iheigttimes, labelalign, ilineprnwordwidth, sprnlogopath, imagewidth, imageheigth, repvaluetype)
            VALUES (@sid, @mastertaskid, @sprnlinestr, @sprnfont, @isolid, @iunderline, @iprnfontno, @iheigttimes, @labelalign, @ilineprnwordwidth, @sprnlogopath, @imagewidth, @imageheigth, @repvaluetype)";
            // This outer try catches failures that occur before the transaction exists, such as
            // getting the connection or starting the transaction. It logs only the message and
            // does not rethrow.
            try
            {
                var conn = DbHelper.getConnection();
                using (var cmd = new SQLiteCommand(conn))
                {
                    // The master insert and all detail inserts share one transaction, so a job is
                    // stored either complete or not at all.
                    using (SQLiteTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            cmd.CommandText = strsql;
                            // A sid of 0 on the master is replaced with the current store id, so
                            // callers can leave it unset.
                            SQLiteParameter[] parameters = {
                                new SQLiteParameter("@sid",master.sid==0? CommBusiness.GetSID() : master.sid),
                                new SQLiteParameter("@mastertaskid",master.mastertaskid),
                                new SQLiteParameter("@code",master.code),
                                new SQLiteParameter("@name",master.name),
                                new SQLiteParameter("@tablename",master.tablename),
                                new SQLiteParameter("@sendtime",master.sendtime),
                                new SQLiteParameter("@printtime",master.printtime),
                                new SQLiteParameter("@billno",master.billno),
                                new SQLiteParameter("@ireptype",master.ireptype),
                                new SQLiteParameter("@printstates",master.printstatus),
                                new SQLiteParameter("@printmode",master.printmode),
                                new SQLiteParameter("@printflag",DbType.AnsiString),
                                new SQLiteParameter("@printnums",master.printnums),
                                new SQLiteParameter("@dishid",master.dishid)
                            };
                            cmd.Parameters.AddRange(parameters);
                            cmd.ExecuteNonQuery();
                            // One command object is reused. Clearing the master's parameters
                            // before the CommandText changes keeps them apart from the detail
                            // insert.
                            cmd.Parameters.Clear();

                            cmd.CommandText = strsqldetail;
                            // Each entry in list becomes one t_print_task_detail row. The detail
                            // sid falls back to the store id when it is 0. An empty list stores
                            // only the master row.
                            foreach (var detail in list)
                            {
                                SQLiteParameter[] parametersdetetail = {
                                    new SQLiteParameter("@sid",detail.sid==0? CommBusiness.GetSID() : detail.sid),
                                    new SQLiteParameter("@mastertaskid",detail.mastertaskid),
                                    new SQLiteParameter("@sprnlinestr",detail.sprnlinestr),
                                    new SQLiteParameter("@sprnfont",detail.sprnfont),
                                    new SQLiteParameter("@isolid",detail.isolid),
                                    new SQLiteParameter("@iunderline",detail.iunderline),
                                    new SQLiteParameter("@iprnfontno",detail.iprnfontno),
                                    new SQLiteParameter("@iheigttimes",detail.iheigttimes),
                                    new SQLiteParameter("@labelalign",detail.labelalign),
                                    new SQLiteParameter("@ilineprnwordwidth",detail.ilineprnwordwidth),
                                    new SQLiteParameter("@sprnlogopath",detail.sprnlogopath),
                                    new SQLiteParameter("@imagewidth",detail.imagewidth),
                                    new SQLiteParameter("@imageheigth",detail.imageheigth),
                                    new SQLiteParameter("@repvaluetype",detail.repvaluetype)
                                };
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddRange(parametersdetetail);
                                cmd.ExecuteNonQuery();
                            }
                            // Only runs after every insert succeeds. Any exception before this
                            // point goes to the catch, which rolls back the master row together
                            // with any detail rows already inserted.
                            trans.Commit();

                        }
                        catch (Exception exe)
                        {
                            //整个事务回滚
                            trans.Rollback();
                            // This logs the full exception text with the bill number. The error is
                            // not rethrown, so the caller returns normally even when nothing was
                            // saved.
                            Log4NetService.NotesToFile(master.billno + "写入打印任务错误：" + exe.ToString());
                        }
                    }
                }
                // This point is reached after a commit and after a rollback alike, so the logged
                // time does not show whether the job was saved.
                timer.Stop();
                Log4NetService.NotesToFile(master.billno + string.Format("插入项目打印任务执行用时：{0} ms", timer.ElapsedMilliseconds));
            }
            catch (Exception exp)
            {
                // Only errors from outside the transaction block reach here. The elapsed time is
                // not logged in this case.
                Log4NetService.NotesToFile(master.billno + "写入打印任务错误：" + exp.Message);
            }
        }

        /// <summary>
        /// 插入打印日志
        /// </summary>
        /// <param name="list"></param>
        public void InsertPrintLog(List<t_print_logDto> list)
        {
            // Times the batch insert of all log rows for the duration line logged afterwards.
            Stopwatch timer = new Stopwatch();
            timer.Start();
            // Stores one row for each printed dish. It records which printer and machine printed
            // it and the table, order, product, price and operator details at that moment. It also
            // records table move and combo fields and the print batch count.
            string logsql = @"insert into t_print_log(spid, sid, saleid, billNo, onlyid, qty, dishid, machno, printerid, printtime, printStates
            , productname, tablecode, togoinfo, prodchgflag, realbillno, ordernumber, takeout, createtime, createsystime, createid, createname, operid
            , opername, takeoutsort, remark, personnum, servername, printercode, printername, rrprice, rramt, areaid, masteronlyid, memoname, takecode
            , allunitablenames, saveoperid, saveopername, tablename,productid,presentflag,showpromflag,newtablename,newtablecode,combflag,combgroupid,combid,tableid
            ,unit,prnretflag,mealtype,billtype,typename,typesort,addflag,dishzcflag,oldtablename,oldtablecode,prnbatchnums,lssubqty)";
            logsql += @" values(@spid, @sid, @saleid, @billno, @onlyid, @qty, @dishid, @machno,@printerid, @printtime, @printStates
            , @productname, @tablecode, @togoinfo, @prodchgflag, @realbillno, @ordernumber, @takeout, @createtime, @createsystime, @createid, @createname, @operid
            , @opername, @takeoutsort, @remark,@personnum, @servername, @printercode, @printername, @rrprice, @rramt, @areaid, @masteronlyid, @memoname, @takecode
            , @allunitablenames, @saveoperid, @saveopername, @tablename,@productid,@presentflag,@showpromflag,@newtablename,@newtablecode,@combflag,@combgroupid,@combid,@tableid
            ,@unit,@prnretflag,@mealtype,@billtype,@typename,@typesort,@addflag,@dishzcflag,@oldtablename,@oldtablecode,@prnbatchnums,@lssubqty)";
            try
            {
                var conn = DbHelper.getConnection();
                using (var cmd = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction trans = conn.BeginTransaction())
                    {
                        try
                        {
                            cmd.CommandText = logsql;
                            // Each DTO becomes one row in the same transaction, so one failing row
                            // rolls back the whole batch. An empty list commits no rows and still
                            // logs a time.
                            foreach (t_print_logDto logdto in list)
                            {
                                // A zero spid or sid is replaced by CommBusiness.GetSPID() or
                                // GetSID(). createsystime is taken from the clock at insert time,
                                // not from the DTO. saveoperid and saveopername are filled from
                                // the DTO's operid and opername.
                                SQLiteParameter[] parameters = {
                                new SQLiteParameter("@spid",logdto.spid==0 ? CommBusiness.GetSPID() : logdto.spid),
                                new SQLiteParameter("@sid",logdto.sid==0? CommBusiness.GetSID() : logdto.sid),
                                new SQLiteParameter("@saleid",logdto.saleid),
                                new SQLiteParameter("@billno",logdto.billno),
                                new SQLiteParameter("@onlyid",logdto.onlyid),
                                new SQLiteParameter("@qty",logdto.qty),
                                new SQLiteParameter("@dishid",logdto.dishid),
                                new SQLiteParameter("@machno",logdto.machno),
                                new SQLiteParameter("@printerid",logdto.printerid),
                                new SQLiteParameter("@printtime",logdto.printtime),
                                new SQLiteParameter("@printStates",DbType.AnsiString),
                                new SQLiteParameter("@productname",logdto.productname),
                                new SQLiteParameter("@tablecode",logdto.tablecode),
                                new SQLiteParameter("@togoinfo",logdto.togoinfo),
                                new SQLiteParameter("@prodchgflag",logdto.prodchgflag),
                                new SQLiteParameter("@realbillno",logdto.realbillno),
                                new SQLiteParameter("@ordernumber",logdto.ordernumber),
                                new SQLiteParameter("@takeout",logdto.takeout),
                                new SQLiteParameter("@createtime",logdto.createtime),
                                new SQLiteParameter("@createsystime",CommBusiness.GetNowMilliSecond()),
                                new SQLiteParameter("@createid",logdto.createid),
                                new SQLiteParameter("@createname",logdto.createname),
                                new SQLiteParameter("@operid",logdto.operid),
                                new SQLiteParameter("@opername",logdto.opername),
                                new SQLiteParameter("@takeoutsort",logdto.takeoutsort),
                                new SQLiteParameter("@remark",logdto.remark),
                                new SQLiteParameter("@personnum",logdto.personnum),
                                new SQLiteParameter("@servername",logdto.servername),
                                new SQLiteParameter("@printercode",logdto.printercode),
                                new SQLiteParameter("@printername",logdto.printername),
                                new SQLiteParameter("@rrprice",logdto.rrprice),
                                new SQLiteParameter("@rramt",logdto.rramt),
                                new SQLiteParameter("@areaid",logdto.areaid),
                                new SQLiteParameter("@masteronlyid",logdto.masteronlyid),
                                new SQLiteParameter("@memoname",logdto.memoname),
                                new SQLiteParameter("@takecode",logdto.takecode),
                                new SQLiteParameter("@allunitablenames",logdto.allunitablenames),
                                new SQLiteParameter("@saveoperid",logdto.operid),
                                new SQLiteParameter("@saveopername",logdto.opername),
                                new SQLiteParameter("@tablename",logdto.tablename),
                                new SQLiteParameter("@productid",logdto.productid),
                                new SQLiteParameter("@presentflag",logdto.presentflag),
                                new SQLiteParameter("@showpromflag",logdto.showpromflag),
                                new SQLiteParameter("@newtablename",logdto.newtablename),
                                new SQLiteParameter("@newtablecode",logdto.newtablecode),
                                new SQLiteParameter("@combflag",logdto.combflag),
                                new SQLiteParameter("@combgroupid",logdto.combgroupid),
                                new SQLiteParameter("@combid",logdto.combid),
                                new SQLiteParameter("@tableid",logdto.tableid),
                                new SQLiteParameter("@unit",logdto.unit),
                                new SQLiteParameter("@prnretflag",logdto.prnretflag),
                                new SQLiteParameter("@mealtype",logdto.mealtype),
                                new SQLiteParameter("@billtype",logdto.billtype),
                                new SQLiteParameter("@typename",logdto.typename),
                                new SQLiteParameter("@typesort",logdto.typesort),
                                new SQLiteParameter("@addflag",logdto.addflag),
                                new SQLiteParameter("@dishzcflag",logdto.dishzcflag),
                                new SQLiteParameter("@oldtablename",logdto.oldtablename),
                                new SQLiteParameter("@oldtablecode",logdto.oldtablecode),
                                new SQLiteParameter("@prnbatchnums",logdto.prnbatchnums),
                                new SQLiteParameter("@lssubqty",logdto.lssubqty)
                                };
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddRange(parameters);
                                cmd.ExecuteNonQuery();
                            }
                            // The commit happens only after every row has been inserted. Until
                            // then a failure in any row leaves no log rows from this call.
                            trans.Commit();

                        }
                        catch (Exception exe)
                        {
                            //整个事务回滚
                            trans.Rollback();
                            // The rollback is logged with the full exception text but not
                            // rethrown. Callers cannot tell from the return whether the logs were
                            // stored.
                            Log4NetService.NotesToFile("写入打印日志错误：" + exe.ToString());
                        }
                    }
                }
                // Stopped after both a commit and a rollback. The duration is logged in both
                // cases.
                timer.Stop();
                Log4NetService.NotesToFile(string.Format("插入项目打印日志执行用时：{0} ms", timer.ElapsedMilliseconds));
            }
            catch (Exception exp)
            {
                // Catches failures outside the transaction, such as getting the connection or
                // starting the transaction. It logs only the exception message.
                Log4NetService.NotesToFile("写入打印日志错误：" + exp.Message);
            }
        }
    }
}
