/*
 * Stores restaurant orders in the local SQLite database and reads them back, along with their
 * detail, cook, payment, takeout and pickup rows. Whole-order writes such as SaveOrder,
 * DeleteRegister and TakeBill each open their own connection and run inside one transaction, and
 * all rows belonging to one order are keyed by saleid. Single reads and updates go through the
 * shared DbHelper context. Suspended orders are saved through SaveOrder with status 2, listed and
 * counted by that status, and later merged into a new order by TakeBill. The upload path works
 * like this: GetUpLoadSaleInfo collects pending orders, UpdateSaleMasterUpFlag marks them as sent,
 * and UpdateSaleMasterUpLoadNums counts the attempts that the auto mode filters on.
 */
using ComBusinessLayer.ServiceHelper;
using Dapper;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleMasterBusiness : IBaseBusiness.ISaleMasterBusiness
    {
        /// <summary>
        /// Retry counter shared by SaveOrder, both TestSaveMaster overloads, DeleteRegister and
        /// TakeBill. Each retry on a lock-type exception adds one, and the next retry is not
        /// attempted once the counter is 5. Any successful commit, or giving up, in any of these
        /// methods resets it to 0, so concurrent callers on one instance affect each other's counts.
        /// </summary>
        private int exceptionCount = 0;

        #region 订单数据保存、清除、查询

        /// <summary>
        /// Writes a master row with SQL REPLACE, which deletes any row that conflicts on a unique
        /// key and inserts the new one. A missing row is simply inserted. The whole row is
        /// rewritten from the model, and the call returns the ExecuteSql result after logging how
        /// long the statement took.
        /// </summary>
        public bool RepalceMaster(t_sale_master_tmpDto model)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The column list and the VALUES list must stay in the same order and have the same
            // length, because each @name is bound by the parameters array below.
            string sql = "REPLACE INTO t_sale_master(SPID, SID, saleid, billno, billdate,tableid,tablecode,vipid,vipno,vipname,vipmobile, "
                + "retailamt, amt, dscamt, addamt, payment, changeamt, billtype, mallbillid,makedataflag, upflag,cashid,serverid,machno, "
                + "takeouttype,localbillno,returnbillno,remark,personnum,status,createtime,updatetime,createid,createname,operid,opername,"
                + "roundamt,lowamt,opertype,serviceamt,operremark,operamt,qty,opertime,cashname,servername,billflag,tablenobyinput,tablename,"
                + "takecode,allunitablenames,onlinecode) "
                + "VALUES(@SPID, @SID, @saleid, @billno, @billdate,@tableid,@tablecode,@vipid,@vipno,@vipname,@vipmobile, @retailamt, @amt, "
                + "@dscamt, @addamt, @payment, @changeamt, @billtype, @mallbillid,@makedataflag, @upflag,@cashid,@serverid,@machno, @takeouttype,"
                +"@localbillno,@returnbillno,@remark, @personnum, @status, @createtime, @updatetime, @createid, @createname, @operid, @opername,"
                +"@roundamt,@lowamt,@opertype,@serviceamt,@operremark,@operamt,@qty,@opertime,@cashname,@servername,@billflag,@tablenobyinput,"
                +"@tablename,@takecode,@allunitablenames,@onlinecode)";
            SQLiteParameter[] parameters ={
                new SQLiteParameter("@SPID" , model.spid),
                new SQLiteParameter("@SID" , model.sid),
                new SQLiteParameter("@saleid" , model.saleid),
                new SQLiteParameter("@billno" , model.billno),
                new SQLiteParameter("@billdate" , CommBusiness.GetNowMilliSecond()),
                new SQLiteParameter("@tableid" ,model.tableid),
                new SQLiteParameter("@tablecode" , model.tablecode),
                new SQLiteParameter("@vipid" , model.vipid),
                new SQLiteParameter("@vipno" , model.vipno),
                new SQLiteParameter("@vipname" , model.vipname),
                new SQLiteParameter("@vipmobile" , model.vipmobile),
                new SQLiteParameter("@retailamt" , model.retailamt),
                new SQLiteParameter("@amt" , model.amt),
                new SQLiteParameter("@dscamt" , model.dscamt),
                new SQLiteParameter("@addamt" , model.addamt),
                new SQLiteParameter("@payment" , model.payment),
                new SQLiteParameter("@changeamt" , model.changeamt),
                new SQLiteParameter("@billtype" , model.billtype),
                new SQLiteParameter("@mallbillid" , model.mallbillid),
                new SQLiteParameter("@makedataflag" , model.makedataflag),
                new SQLiteParameter("@upflag" , model.upflag),
                new SQLiteParameter("@cashid" , model.cashid),
                new SQLiteParameter("@serverid" , model.serverid),
                new SQLiteParameter("@machno" , model.machno),
                new SQLiteParameter("@takeouttype" , model.takeouttype),
                new SQLiteParameter("@localbillno" , model.localbillno),
                new SQLiteParameter("@returnbillno" , model.returnbillno),
                new SQLiteParameter("@remark" , model.remark),
                new SQLiteParameter("@personnum" , model.personnum),
                new SQLiteParameter("@status" , model.status),
                new SQLiteParameter("@createtime" , model.createtime),
                new SQLiteParameter("@updatetime" , model.createtime),
                new SQLiteParameter("@createid" , model.createid),
                new SQLiteParameter("@createname" , model.createname),
                new SQLiteParameter("@operid" , model.operid),
                new SQLiteParameter("@opername" , model.opername),
                new SQLiteParameter("@roundamt" , model.roundamt),
                new SQLiteParameter("@lowamt" , model.lowamt),
                new SQLiteParameter("@opertype" , model.opertype),
                new SQLiteParameter("@serviceamt" , model.serviceamt),
                new SQLiteParameter("@operremark" , model.operremark),
                new SQLiteParameter("@operamt" , model.operamt),
                new SQLiteParameter("@qty" , model.qty),
                new SQLiteParameter("@opertime" , model.opertime),
                new SQLiteParameter("@cashname" , model.cashname),
                new SQLiteParameter("@servername" , model.servername),
                new SQLiteParameter("@billflag" , model.billflag),
                new SQLiteParameter("@tablenobyinput" , model.tablenobyinput),
                new SQLiteParameter("@tablename" , model.tablename),
                new SQLiteParameter("@takecode" , model.takecode),
                new SQLiteParameter("@allunitablenames" , model.allunitablenames),
                new SQLiteParameter("@onlinecode" , model.onlinecode),
            };
            var bol = DbHelper.ExecuteSql(sql, parameters);
            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format("Time Elapsed {0} ms", stopwatch.ElapsedMilliseconds));

            return bol;
        }

        public bool CheckDuplicateBillNo(string billno)
        {
            // COUNT(1) always yields exactly one row, so the result is the match count within the
            // current SPID and SID. A result of 0 means the bill number is unused.
            object matchCount = DbHelper.DbContext.Query<long>("SELECT COUNT(1) FROM t_sale_master WHERE SPID = @spid AND SID = @sid AND billno = @billno ",
                new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), billno }).FirstOrDefault();
            if (matchCount != null && Convert.ToInt16(matchCount) > 0)
                return true;
            return false;
        }

        public string GetTakeCodeBySaleID(string saleid)
        {
            // FirstOrDefault gives null when no order has this saleid, and the method turns that
            // into an empty string. A null takecode column also ends up as an empty string.
            object takeCode = DbHelper.DbContext.Query<string>("SELECT takecode FROM t_sale_master WHERE SPID = @spid AND SID = @sid AND saleid = @saleid",
                new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), saleid }).FirstOrDefault();
            if (takeCode != null)
                return takeCode.ToString();
            return "";
        }

        /// <summary>
        /// 获取所有未上传的订单信息
        /// </summary>
        /// <returns></returns>
        public List<UploadSaleBillDto> GetUpLoadSaleInfo(bool auto)
        {
            // Batch size for one upload round. At most 50 pending orders are returned per call.
            int batchSize = 50;
            // Only orders of the current SID that are not yet flagged as uploaded (upflag 0) are
            // candidates.
            string sql = "SELECT * FROM t_sale_master WHERE SID = " + CommBusiness.GetSID() + " AND upflag = 0 ";

            // In auto mode, orders whose uploadnum has reached 5 are left out, so an order that
            // keeps failing stops being picked up automatically. A manual call still includes it.
            if (auto)
            {
                sql += " AND uploadnum<5 ";
            }

            // Oldest orders go first, so a backlog drains in creation order.
            sql += string.Format(" ORDER BY createtime LIMIT {0}", batchSize);
            var UploadList = DbHelper.ExecuteList<t_sale_master>(sql);
            // Returns null rather than an empty list when nothing is pending, so callers must
            // check for null.
            if (UploadList == null || UploadList.Count <= 0)
                return null;

            List<UploadSaleBillDto> dotList = new List<UploadSaleBillDto>();
            var saledetailBiz = new SaleDetailBusiness();
            var payBiz = new PayBusiness();
            foreach (var item in UploadList)
            {
                var saledetailList = saledetailBiz.GetSaleDetailList(item.saleid);
                // An order with no detail rows is skipped and keeps upflag 0, so it is offered
                // again on the next call.
                if (saledetailList == null || saledetailList.Count == 0)
                    continue;
                                
                var saledetailcooklist = saledetailBiz.GetSaleDetailCookList(item.saleid);

                var paylist = payBiz.GetSalePaywayList(item.saleid);
                // An order with no payment rows is also skipped and stays pending. Cook and
                // takeout lists may be empty and do not block the order.
                if (paylist == null || paylist.Count == 0)
                    continue;

                var takeoutFlowlist = payBiz.GetSaleTakeOutFlowList(item.saleid);

                UploadSaleBillDto model = new UploadSaleBillDto(item, saledetailList, saledetailcooklist, paylist, takeoutFlowlist);
                dotList.Add(model);
            }
            // Can be an empty list if every candidate was skipped for missing detail or payment
            // rows.
            return dotList;
        }

        public bool UpdateSaleMasterUpFlag(string list)
        {
            // The argument is placed between one pair of quotes, so several ids must be joined
            // with ',' between them. For example, A','B becomes in('A','B'), and a single id X
            // becomes in('X').
            return DbHelper.ExecuteSql(string.Format("UPDATE t_sale_master SET upflag = 1 WHERE saleid in('{0}')", list));
        }

        public bool UpdateSaleMasterUpLoadNums(string list)
        {
            // Uses the same quoted-id format as UpdateSaleMasterUpFlag. The count it raises is
            // what the auto filter in GetUpLoadSaleInfo compares against 5.
            return DbHelper.ExecuteSql(string.Format("update t_sale_master set uploadnum = uploadnum + 1 where saleid in('{0}')", list));
        }

        #endregion

        #region 订单保存

        public int GetMaxMasterBillNoCounter(int sid)
        {
            int maxCounter = 0;
            // Takes the last six characters of each billno from today's rows (by local date) with
            // status 1, opertype not 2 and takeouttype not 0, and selects the largest. For
            // suffixes such as 000045 and 000123 the text maximum is 000123, which converts to
            // 123. The text comparison matches the numeric order only while the suffixes are
            // fixed-width.
            object maxSuffix = DbHelper.ExecuteScalar(string.Format("select max(substr(billno, -6)) from t_sale_master where sid={0} AND date(createtime) = date('{1}') "
                +" AND status = 1 AND opertype <>2 AND takeouttype <> 0", sid, DateTime.Now.ToString("yyyy-MM-dd")));
            // maxCounter stays 0 only when the scalar comes back as null.
            if (maxSuffix != null)
                maxCounter = Convert.ToInt32(maxSuffix);
            return maxCounter;
        }
               
        public List<t_sale_paywayDto> GetReturnPaywayList(string billno)
        {
            // Returns the payment rows of a bill in the current SID whose RTributypebybiztype is
            // 0.
            return DbHelper.DbContext.Query<t_sale_paywayDto>(" SELECT * FROM t_sale_payway WHERE SID = " + CommBusiness.GetSID() + " AND billno = @billno AND RTributypebybiztype = 0 ", new { billno }).ToList();
        }

        /// <summary>
        /// 保存点餐主单流水
        /// </summary>
        /// <param name="salemaster"></param>
        /// <param name="saledetailList"></param>
        /// <param name="salePayWayList"></param>
        /// <param name="saletakeout"></param>
        /// <param name="salecookList"></param>
        /// <param name="type">0点餐时保存，1按单位去账前保存，2结账时保存，3扫码单保存 4批量结账保存</param>
        /// <returns></returns>
        public bool SaveOrder(t_sale_master salemaster, List<t_sale_detail> saledetailList, List<t_sale_payway> salePayWayList, t_takeout_flow saletakeout,
            List<t_sale_cook> salecookList, int type = 0)
        {
            // remark only labels the log lines. Type 4 and any other unlisted type log an empty
            // label.
            string remark = "";
            if (type == 0)
                remark = "点餐时保存正在点餐单";   
            else if (type == 1)
                remark = "按单位去账前保存正在点餐单";
            else if (type == 2)
            {
                // Checkout save: the cashier is stamped from the logged-in user, upflag is reset
                // to 0 so the order re-enters the upload queue, and payment becomes the sum of the
                // payment rows' rramt. For example, rramt 30 and 20 give payment 50.
                // salePayWayList must be non-null for this type.
                remark = "结账时保存正在点餐单";
                salemaster.updatetime = CommBusiness.GetNow();
                salemaster.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
                salemaster.cashname = CommBusiness.systemParam.SysUserModel.name;
                salemaster.upflag = 0;
                salemaster.payment = salePayWayList.Sum(i => i.rramt);
                // For a table order, billdate is moved to the checkout time. Orders without a
                // table keep their billdate.
                if (!string.IsNullOrWhiteSpace(salemaster.tableid))
                    salemaster.billdate = CommBusiness.GetNow();
            }
            else if (type == 3)
                remark = "扫码单保存行正在点餐单";

            // Each payment's rramt is split by the payway's handoverflag: 1 puts it all in
            // actulamt, 0 puts it all in virtualamt, and any other value sets both to 0. For
            // example, rramt 50 with handoverflag 1 gives actulamt 50 and virtualamt 0. A payway
            // that cannot be found leaves the row unchanged, and PAY_REMOVE rows get both amounts
            // set to 0.
            if (salePayWayList != null)
            {
                IBaseBusiness.IPayBusiness payBusiness = new PayBusiness();
                foreach (var item in salePayWayList)
                {
                    if (item.payid.Equals(Constants.PAY_REMOVE))
                    {
                        item.actulamt = 0;
                        item.virtualamt = 0;
                    }
                    else
                    {
                        var payway = payBusiness.QueryPayway(item.payid);
                        if (payway != null)
                        {
                            item.actulamt = payway.handoverflag == 1 ? item.rramt : 0;
                            item.virtualamt = payway.handoverflag == 0 ? item.rramt : 0;
                        }
                    }
                }
            }

            Log4NetService.NotesToFile("保存开始，类型=" + remark);

            // A dedicated connection is used so that this transaction is kept apart from the
            // shared DbHelper context.
            var context = new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            };

            using (var db = new DbContext(context))
            {
                try
                {
                    db.Open();
                    // Every write below belongs to this one transaction. Any failed step rolls
                    // back all tables and returns false, so an order is never stored half-written.
                    db.BeginTransaction();

                    int result;

                    // Upsert of the master row by saleid: an existing row is updated in place,
                    // otherwise a new row is inserted.
                    if (db.From<t_sale_master>().Exists(i => i.saleid == salemaster.saleid))
                    {
                        result = db.From<t_sale_master>().Where(i => i.saleid == salemaster.saleid).Update(salemaster);
                    }
                    else
                    {
                        result = db.From<t_sale_master>().Insert(salemaster);
                    }

                    // A result of zero rows is treated as failure even when no exception was
                    // thrown.
                    if (result <= 0)
                    {
                        Log4NetService.NotesToFile("保存t_sale_master失败，单号=" + salemaster.billno + "，类型=" + remark);
                        db.RollbackTransaction();
                        return false;
                    }

                    // Child rows are replaced wholesale: all detail rows for this saleid are
                    // deleted, then the new list is inserted. A null or empty list skips this step
                    // and leaves any stored detail rows untouched. Success requires the inserted
                    // count to equal the list size.
                    if (saledetailList != null && saledetailList.Count > 0)
                    {
                        int delresult1 = db.From<t_sale_detail>().Where(i => i.saleid == salemaster.saleid).Delete();
                        Log4NetService.NotesToFile("删除t_sale_detail数据，影响行数=" + delresult1);
                        var augendInserted = db.From<t_sale_detail>().Insert(saledetailList);
                        if (augendInserted != saledetailList.Count)
                        {
                            Log4NetService.NotesToFile("保存t_sale_detail失败，单号=" + salemaster.billno + "，类型=" + remark);
                            db.RollbackTransaction();
                            return false;
                        }
                    }

                    // Payment rows are replaced the same way: delete all rows for this saleid,
                    // insert the list, and require the inserted count to equal the list size.
                    // Passing null, as RegisterOrder does, keeps the stored payments.
                    if (salePayWayList != null && salePayWayList.Count > 0)
                    {
                        int delresult2 = db.From<t_sale_payway>().Where(i => i.saleid == salemaster.saleid).Delete();
                        Log4NetService.NotesToFile("删除t_sale_payway数据，影响行数=" + delresult2);
                        var augendInserted = db.From<t_sale_payway>().Insert(salePayWayList);
                        if (augendInserted != salePayWayList.Count)
                        {
                            Log4NetService.NotesToFile("保存t_sale_payway失败，单号=" + salemaster.billno + "，类型=" + remark);
                            db.RollbackTransaction();
                            return false;
                        }
                    }

                    // At most one takeout row is kept per order. The old row is removed before the
                    // new one is inserted.
                    if (saletakeout != null)
                    {
                        int delresult3 = db.From<t_takeout_flow>().Where(i => i.saleid == salemaster.saleid).Delete();
                        Log4NetService.NotesToFile("删除t_takeout_flow数据，影响行数=" + delresult3);
                        var returnInt = db.From<t_takeout_flow>().Insert(saletakeout);
                        if (returnInt <= 0)
                        {
                            Log4NetService.NotesToFile("保存t_takeout_flow失败，单号=" + salemaster.billno + "，类型=" + remark);
                            db.RollbackTransaction();
                            return false;
                        }
                    }
                    // Cook rows are replaced like the other child rows, but success only requires
                    // a positive insert count rather than the full list size.
                    if (salecookList != null && salecookList.Count>0)
                    {
                        int delresult4 = db.From<t_sale_cook>().Where(i => i.saleid == salemaster.saleid).Delete();
                        Log4NetService.NotesToFile("删除t_sale_cook数据，影响行数=" + delresult4);
                        var returnInt = db.From<t_sale_cook>().Insert(salecookList);
                        if (returnInt <= 0)
                        {
                            Log4NetService.NotesToFile("保存t_sale_cook失败，单号=" + salemaster.billno + "，类型=" + remark);
                            db.RollbackTransaction();
                            return false;
                        }
                    }

                    //开启取餐叫号时保存取餐记录
                    if (CommBusiness.voiceCallParamDto.PickupCallSwitch == "1"
                    && salemaster.billflag == 0 && salemaster.tablenobyinput != 2)
                    {
                        //只有堂吃、外带订单从生成扫码单码在拿走订单中提示单
                        if ((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("1") && salemaster.billtype == 1) ||
                            (CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("3") && salemaster.billtype == 3))
                        {
                            //取号编码不为空看进行后续操作
                            if (!string.IsNullOrWhiteSpace(salemaster.takecode))
                            {
                                //判断是否为座台码订单
                                if (string.IsNullOrWhiteSpace(salemaster.tableid) || salemaster.tableid == "0" || (!string.IsNullOrWhiteSpace(salemaster.tableid)
                                    && CommBusiness.scanCodeOrderParamDto.OrderScanType == "0" && CommBusiness.scanCodeOrderParamDto.OrderScanModel == "2"))
                                {
                                    // Reached only when pickup calling is switched on ("1"),
                                    // billflag is 0, tablenobyinput is not 2, billtype is 1 or 3
                                    // and that type appears in SupportOrderTypes, takecode is
                                    // non-blank, and the order has no table (empty or "0") or the
                                    // scan settings are OrderScanType "0" with OrderScanModel "2".
                                    // The pickup record is upserted by saleid inside the same
                                    // transaction, so a failure here undoes the whole order.
                                    var t_sale_take = new SaleTakeBusiness().NewSaleTake(salemaster);

                                    if (db.From<t_sale_take>().Exists(i => i.saleid == salemaster.saleid))
                                    {
                                        result = db.From<t_sale_take>().Where(i => i.saleid == salemaster.saleid).Update(t_sale_take);
                                    }
                                    else
                                    {
                                        result = db.From<t_sale_take>().Insert(t_sale_take);
                                    }
                                    if (result <= 0)
                                    {
                                        Log4NetService.NotesToFile("保存t_sale_take失败，订单号：" + t_sale_take.saleid + ",流水号：" + t_sale_take.flowno);
                                        db.RollbackTransaction();
                                        return false;
                                    }
                                    Log4NetService.NotesToFile("保存t_sale_take成功:" + t_sale_take.saleid + ",流水号：" + t_sale_take.flowno);
                                }
                            }
                        }
                    }

                    // Reset before commit so that the next lock-retry sequence on this instance
                    // starts from zero.
                    exceptionCount = 0;

                    db.CommitTransaction();

                    // A new bill number is generated only after a successful commit. Type 3 (used
                    // by RegisterOrder) skips this step, so suspending an order does not consume a
                    // regular bill number.
                    if (type != 3)
                    {
                        CommBusiness.GenBillNo();
                    }

                    Log4NetService.NotesToFile("保存成功，单号=" + salemaster.billno + "，类型=" + remark + "，重新获取的单号=" + CommBusiness.GenBillNo());

                    return true;
                }
                catch (Exception e)
                {
                    // The partial transaction is rolled back first, before the exception is logged
                    // or retried.
                    db.RollbackTransaction();
                    Log4NetService.NotesToFile("保存出现异常：" + e.Message + e.StackTrace);

                    //只有当遇到数据库锁时才重试
                    if (e is SQLiteException || e.Message.Contains("database is locked"))
                    {
                        // Any SQLiteException, or any message containing "database is locked",
                        // leads to up to five retries. Each retry waits 2 s and calls SaveOrder
                        // again with the same lists, so the worst case blocks for about 10 s of
                        // sleep plus the attempts themselves.
                        if (exceptionCount == 5)
                        {
                            Log4NetService.NotesToFile("保存" + salemaster.billno + "，类型=" + remark + "，第2次在插入时出现异常：" + e.Message + e.StackTrace);
                            exceptionCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("出现了锁定，休眠2秒");

                        // Thread.Sleep blocks the calling thread, so a UI-thread caller freezes
                        // during each wait.
                        Thread.Sleep(2000);

                        exceptionCount++;
                        //递归调用
                        Log4NetService.NotesToFile("保存" + salemaster.billno + "，类型=" + remark + "，这是第" + exceptionCount + "次重试");
                        return SaveOrder(salemaster, saledetailList, salePayWayList, saletakeout, salecookList);

                    }
                    else
                    {
                        // Other exceptions are logged and not retried, and the method returns
                        // false.
                        Log4NetService.NotesToFile("不是数据库锁产生的异常，单号=" + salemaster.billno + "，类型=" + remark + "，Message:" + e.Message + " StackTrace:" + e.StackTrace);
                    }


                    return false;
                }
            }
        }

        /// <summary>
        /// Starts 10 background tasks that each write their own set of test masters to the database
        /// repeatedly, without end, to produce concurrent write load and lock contention. Nothing
        /// stops these tasks once they are started.
        /// </summary>
        public void StartTestSaveMaster()
        {
            for (int i = 1; i <= 10; i++)
            {
                // Copies the loop variable so each task captures its own task number.
                int taskNo = i;
                Task.Run(async () =>
                {
                    List<t_sale_master> list = new List<t_sale_master>();
                    // Random.Next(50, 100) returns a value from 50 to 99, so each task builds 50
                    // to 99 rows and pauses 50 to 99 ms between rounds.
                    int ForCount = new Random().Next(50, 100);
                    int sleepTime = new Random().Next(50, 100);
                    for (int j = 1; j <= ForCount; j++)
                    {
                        // The ids are zero-padded. For example, task 3 and row 7 give saleid
                        // TEST-03-00007 and billno TEST-03, so all rows of one task share a billno
                        // and different tasks never share rows.
                        t_sale_master saleMaster = new t_sale_master
                        {
                            saleid = string.Format("TEST-{0:D2}-{1:D5}", taskNo, j),
                            billno = string.Format("TEST-{0:D2}", taskNo),
                            spid = 0,
                            sid = 0,
                            billdate = CommBusiness.GetNowMilliSecond()
                        };
                        list.Add(saleMaster);
                    }

                    int count = 0;
                    string billno = string.Format("TEST-{0:D2}", taskNo);
                    // Each round replaces the task's whole set by billno through the list overload
                    // of TestSaveMaster, then logs the elapsed time.
                    while (true)
                    {
                        count++;
                        Log4NetService.NotesToFile(string.Format("第{0}次新增账单-{1}-开始{2}/{3}", taskNo,billno,count, ForCount));
                        Stopwatch stopwatch = new Stopwatch();
                        stopwatch.Start();
                        TestSaveMaster(list, billno, count.ToString());
                        stopwatch.Stop();
                        Log4NetService.NotesToFile(string.Format("第{0}次新增账单-{1}-结束-【{2}/{3}】-【保存耗时{4}ms】", taskNo, billno, count, ForCount, stopwatch.ElapsedMilliseconds));
                        Thread.Sleep(sleepTime);
                    }

                });
            }
        }

        /// <summary>
        /// Upserts a single master by saleid in its own transaction, using the same lock-retry rule
        /// as SaveOrder. The count text only labels the log lines, and each retry extends it with
        /// the retry number.
        /// </summary>
        public bool TestSaveMaster(t_sale_master salemaster, string count)
        {
            string remark = "";
            Log4NetService.NotesToFile(count+"次，开始" +remark + "，单号=" + salemaster.billno);
            var context = new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            };
            using (var db = new DbContext(context))
            {
                try
                {
                    db.Open();
                    db.BeginTransaction();

                    int result;

                    if (db.From<t_sale_master>().Exists(i => i.saleid == salemaster.saleid))
                    {
                        result = db.From<t_sale_master>().Where(i => i.saleid == salemaster.saleid).Update(salemaster);
                    }
                    else
                    {
                        result = db.From<t_sale_master>().Insert(salemaster);
                    }

                    if (result <= 0)
                    {
                        Log4NetService.NotesToFile(count+"次，失败" +remark + "，单号=" + salemaster.billno);
                        db.RollbackTransaction();
                        return false;
                    }

                    exceptionCount = 0;
                    db.CommitTransaction();

                    return true;
                }
                catch (Exception e)
                {
                    db.RollbackTransaction();
                    Log4NetService.NotesToFile(count+"次" +remark + "，单号=" + salemaster.billno + "，出现异常：" + e.Message + e.StackTrace);

                    //只有当遇到数据库锁时才重试
                    if (e is SQLiteException || e.Message.Contains("database is locked"))
                    {
                        if (exceptionCount == 5)
                        {
                            Log4NetService.NotesToFile(count+"次" +remark + "，单号=" + salemaster.billno + "，第2次在插入时出现异常：" + e.Message + e.StackTrace);
                            exceptionCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("出现了锁定，休眠2秒");

                        Thread.Sleep(2000);

                        exceptionCount++;
                        //递归调用
                        Log4NetService.NotesToFile(count+"次" +remark + "，单号=" + salemaster.billno + "，这是第" + exceptionCount + "次重试");
                        return TestSaveMaster(salemaster, string.Format("{0}次,第{1}次重试",count, exceptionCount));
                    }
                    else
                    {
                        Log4NetService.NotesToFile(count+"次" +remark + "，单号=" + salemaster.billno + "，Message:" + e.Message + " StackTrace:" + e.StackTrace);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes every master with the given billno, then inserts the whole list in one
        /// transaction. The round succeeds only when the inserted count equals the list size, and
        /// lock-type exceptions are retried up to five times with a 2 s pause each.
        /// </summary>
        public bool TestSaveMaster(List<t_sale_master> list,string billno, string count)
        {
            string remark = "";
            var context = new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            };
            using (var db = new DbContext(context))
            {
                try
                {
                    db.Open();
                    db.BeginTransaction();

                    int result;
                   
                    if (db.From<t_sale_master>().Exists(i => i.billno == billno))
                    {
                        // The delete result is overwritten by the insert result below, so only the
                        // insert count decides success.
                        result=  db.From<t_sale_master>().Where(i => i.billno == billno).Delete();
                    }

                    result = db.From<t_sale_master>().Insert(list);

                    if (result != list.Count)
                    {
                        Log4NetService.NotesToFile("失败" + remark);
                        db.RollbackTransaction();
                        return false;
                    }

                    exceptionCount = 0;
                    db.CommitTransaction();

                    return true;
                }
                catch (Exception e)
                {
                    db.RollbackTransaction();
                    Log4NetService.NotesToFile("异常" + remark + "，单号=" + billno + "，出现异常：" + e.Message + e.StackTrace);

                    //只有当遇到数据库锁时才重试
                    if (e is SQLiteException || e.Message.Contains("database is locked"))
                    {
                        if (exceptionCount == 5)
                        {
                            Log4NetService.NotesToFile("锁" + remark + "，单号=" + billno + "，第2次在插入时出现异常：" + e.Message + e.StackTrace);
                            exceptionCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("出现了锁定，休眠2秒");

                        Thread.Sleep(2000);

                        exceptionCount++;
                        //递归调用
                        Log4NetService.NotesToFile("未知原因" + remark + "，单号=" + billno + "，这是第" + exceptionCount + "次重试");
                        return TestSaveMaster(list, billno, string.Format("{0}次重试 停顿时间{1}", count, exceptionCount));
                    }
                    else
                    {
                        Log4NetService.NotesToFile("已知" + remark + "，单号=" + billno + "，Message:" + e.Message + " StackTrace:" + e.StackTrace);
                    }

                    return false;
                }
            }
        }

        public t_sale_masterDto QuerySaleMaster(string saleid)
        {
            // Looks the order up by saleid within the current SPID and SID, and maps the found row
            // to a DTO. The method returns null when the query gives null.
            var query = DbHelper.DbContext.From<t_sale_master>().Where(i => i.spid == CommBusiness.SPID
            && i.sid == CommBusiness.SID && i.saleid == saleid).Single();
            if (query != null)
            {
                var results = DtoMapper.Convert<t_sale_master, t_sale_masterDto>(query);
                return results;
            }
            return null;
        }

        #endregion

        #region 订单查询
        public List<t_sale_masterDto> QuerySaleMasterList(QueryOrderParameter queryOrderParameter)
        {
            try
            {
                // The filter starts from an always-true predicate, and each non-blank parameter
                // ANDs one more condition onto it.
                Expression<Func<t_sale_master, bool>> predicateBuilder = ComBusinessLayer.ServiceHelper.PredicateBuilder.True<t_sale_master>();
                
                if (!string.IsNullOrWhiteSpace(queryOrderParameter.pccond))
                {
                    // The search text matches as a substring of billno or vipno, or exactly
                    // against tableno or takecode.
                    predicateBuilder = ComBusinessLayer.ServiceHelper.PredicateBuilder.And<t_sale_master>(predicateBuilder, i => i.billno.Contains(queryOrderParameter.pccond)
                                                             || i.tableno == queryOrderParameter.pccond || i.vipno.Contains(queryOrderParameter.pccond)
                                                             || i.takecode == queryOrderParameter.pccond);
                }

                if (!string.IsNullOrWhiteSpace(queryOrderParameter.billtype))
                {
                    // int.Parse throws on non-numeric input. The catch below then turns that into
                    // an empty list.
                    predicateBuilder = ComBusinessLayer.ServiceHelper.PredicateBuilder.And<t_sale_master>(predicateBuilder, 
                                                                          i => i.billtype == int.Parse(queryOrderParameter.billtype));
                }

                // datetype "CreateTime" (the order list's picker) or blank filters on createtime, and any other value filters on
                // billdate. Both ends of the range are inclusive.
                if (queryOrderParameter.datetype == "CreateTime" || string.IsNullOrWhiteSpace(queryOrderParameter.datetype))
                {
                    predicateBuilder = ComBusinessLayer.ServiceHelper.PredicateBuilder.And<t_sale_master>(predicateBuilder
                                                         , i => i.createtime >= queryOrderParameter.startdate && i.createtime <= queryOrderParameter.enddate);
                }
                else
                {
                    predicateBuilder = ComBusinessLayer.ServiceHelper.PredicateBuilder.And<t_sale_master>(predicateBuilder
                                                         , i => i.billdate >= queryOrderParameter.startdate && i.billdate <= queryOrderParameter.enddate);
                }

                // The page query also requires upflag 0, opertype not 2 and the current SPID and
                // SID, and returns rows newest billdate first.
                List<t_sale_master> resultslist = DbHelper.DbContext.From<t_sale_master>()
                    .Where(i => i.upflag == 0 && i.opertype != 2 && i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID)
                    .Where(predicateBuilder).OrderByDescending(i => i.billdate).Page(queryOrderParameter.currentpage, queryOrderParameter.pagesize).Select().ToList();

                // The total is counted over the same rows as the page.
                long totalCount = DbHelper.DbContext.From<t_sale_master>().Where(i => i.upflag == 0 && i.opertype != 2 && i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID).Where(predicateBuilder).Count();
                // pages is the total divided by the page size, rounded up. For example, 45 rows
                // with a page size of 20 give 3 pages.
                queryOrderParameter.pages = (int)Math.Ceiling((double)totalCount / queryOrderParameter.pagesize);
                queryOrderParameter.total = (int)totalCount;

                var results = DtoMapper.Convert<t_sale_master, t_sale_masterDto>(resultslist);

                return results;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("查询订单数据异常:" + ex.Message);
                return new List<t_sale_masterDto>();
            }
        }

        public OrderDetailDto QueryMasterDetail(string saleid)
        {
            try
            {
                OrderDetailDto orderDetailDto = new OrderDetailDto();
                // The detail, cook and payment rows are read by saleid alone, without SPID or SID
                // filters.
                List<t_sale_detail> salelist = DbHelper.DbContext.From<t_sale_detail>().Where(i => i.saleid == saleid).Select().ToList();
                List<t_sale_cook> cooklist = DbHelper.DbContext.From<t_sale_cook>().Where(i => i.saleid == saleid).Select().ToList();

                List<t_sale_payway> paylist = DbHelper.DbContext.From<t_sale_payway>().Where(i => i.saleid == saleid).Select().ToList();
                orderDetailDto.paylist = new ObservableCollection<t_sale_paywayDto>(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(paylist));
                orderDetailDto.prolist = new ObservableCollection<t_sale_detail_tmpDto>(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(salelist));
                orderDetailDto.cooklist = DtoMapper.Convert<t_sale_cook, t_sale_cook_tmpDto>(cooklist);
                return orderDetailDto;

            }
            catch (Exception ex)
            {
                // Returns null on failure, unlike QuerySaleMasterList, which returns an empty
                // list.
                Log4NetService.NotesToFile("查询订单详情异常：" + ex.Message);
                return null;
            }
        }

        #endregion

        #region 订单删除、修改

        /// <summary>
        /// 修改单据打印标识
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="billflag"></param>
        /// <returns></returns>
        public bool UpdateMasterBillflag(string saleid, int billflag)
        {
            string sql = " UPDATE t_sale_master SET billflag=@billflag WHERE saleid= @saleid ";
            // Updates every master with this saleid, whatever its SPID or SID.
            return DbHelper.DbContext.ExecuteBool(sql, new { billflag, saleid });
        }

        /// <summary>
        /// 修改单据操作类型
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="opertype"></param>
        /// <returns></returns>
        public bool UpdateMasterOpertype(string saleid, int opertype)
        {
            string sql = " UPDATE t_sale_master SET opertype=@opertype WHERE saleid= @saleid ";
            // Matches on saleid alone, like UpdateMasterBillflag.
            return DbHelper.DbContext.ExecuteBool(sql, new { opertype, saleid });
        }

        #endregion

        #region 挂单
        /// <summary>
        /// Suspends an order. The master gets a suspend bill number, status 2 and upflag 0, fresh
        /// create and update times, and an empty takecode. Because takecode is empty, SaveOrder
        /// writes no pickup record for it.
        /// </summary>
        public BusinessResult RegisterOrder(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            t_sale_master salemaster = DtoMapper.Convert<t_sale_master_tmpDto, t_sale_master>(master);
            salemaster.billno = CommBusiness.GetSuspendBillNo();
            salemaster.status = 2;
            salemaster.upflag = 0;
            salemaster.createtime = CommBusiness.GetNow();
            salemaster.updatetime = CommBusiness.GetNow();
            salemaster.takecode = "";//初始化操作，进入挂单，取号号码置为空
            List<t_sale_detail> saledetailList = DtoMapper.Convert<List<t_sale_detail_tmpDto>, List<t_sale_detail>>(detailList);

            // Flattens every line's cook list into one list so SaveOrder can replace all cook rows
            // of the order at once. Lines with a null cook list add nothing.
            List<t_sale_cook> salecookList = new List<t_sale_cook>();
            foreach (var i in detailList)
            {
                i.updatetime = CommBusiness.GetNow();
                if (i.cooklist != null)
                {
                    salecookList.AddRange(DtoMapper.Convert<List<t_sale_cook_tmpDto>, List<t_sale_cook>>(i.cooklist));
                }
            }

            // Saves with type 3 and no payments or takeout. The save does not generate a new
            // regular bill number, and the result carries an empty message and the saved master.
            return new BusinessResult(SaveOrder(salemaster, saledetailList, null, null, salecookList, 3), "", salemaster);
        }

        public int GetRegisterBillCount()
        {
            // Counts suspended orders (status 2) in the current SPID and SID.
            object registerCount = DbHelper.ExecuteScalar(string.Format(@" SELECT COALESCE(COUNT(*),0) FROM t_sale_master 
                                    WHERE SPID = {0} AND SID = {1} AND status = 2 ", CommBusiness.GetSPID(), CommBusiness.GetSID()));
            if (registerCount != null)
                return Convert.ToInt32(registerCount);
            else
                return 0;
        }

        public List<t_sale_masterDto> GetRegisterMasterList(string billno = "")
        {
            // Lists suspended orders of the current SPID and SID, oldest first.
            string sql = string.Format(@" SELECT * FROM t_sale_master where SPID = {0} AND SID = {1} AND status=2  ", CommBusiness.GetSPID(), CommBusiness.GetSID());
            if (!string.IsNullOrWhiteSpace(billno))
            {
                // The billno parameter is always passed, but it only filters the query when this
                // clause is added.
                sql = sql + " AND billno = @billno ";
            }
            sql += " ORDER BY createtime asc ";

            return DbHelper.DbContext.Query<t_sale_masterDto>(sql, new { billno }).ToList();
        }

        /// <summary>
        /// Removes one suspended order with its detail and cook rows in a single transaction. It
        /// uses the same five-try, 2 s lock retry as SaveOrder.
        /// </summary>
        public bool DeleteRegister(string saleid)
        {
            var context = new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            };

            using (var db = new DbContext(context))
            {
                try
                {
                    db.Open();
                    db.BeginTransaction();

                    // The status 2 condition means only a suspended master can be deleted. If no
                    // row matches, the transaction rolls back and the child rows are kept.
                    int result = db.From<t_sale_master>().Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID
                        && i.saleid == saleid && i.status == 2).Delete();
                    if (result <= 0)
                    {
                        Log4NetService.NotesToFile("删除挂单主记录记录失败" + saleid);
                        db.RollbackTransaction();
                        return false;
                    }

                    // The detail and cook deletes are not checked, so an order with no such rows
                    // still commits.
                    db.From<t_sale_detail>().Where(i => i.spid == CommBusiness.SPID
                        && i.sid == CommBusiness.SID && i.saleid == saleid).Delete();

                    db.From<t_sale_cook>().Where(i => i.spid == CommBusiness.SPID
                        && i.sid == CommBusiness.SID && i.saleid == saleid).Delete();

                    exceptionCount = 0;

                    db.CommitTransaction();

                    Log4NetService.NotesToFile("批量付款时，删除记录，单号" + saleid + "成功");

                    return true;
                }
                catch (Exception e)
                {
                    db.RollbackTransaction();
                    Log4NetService.NotesToFile("批量付款时，删除记录，单号" + saleid + "出现异常：" + e.Message + e.StackTrace);

                    //只有当遇到数据库锁时才重试
                    if (e is SQLiteException || e.Message.Contains("database is locked"))
                    {
                        if (exceptionCount == 5)
                        {
                            Log4NetService.NotesToFile("批量付款时，删除记录，单号" + saleid + "，第2次在插入时出现异常：" + e.Message + e.StackTrace);
                            exceptionCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("批量付款时，删除记录，单号=" + saleid + "出现了锁定，休眠2秒");

                        Thread.Sleep(2000);

                        exceptionCount++;
                        //递归调用
                        Log4NetService.NotesToFile("批量付款时，删除记录，单号" + saleid + "，这是第" + exceptionCount + "次重试");
                        return DeleteRegister(saleid);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("批量付款时，删除记录，单号" + saleid + "，Message:" + e.Message + " StackTrace:" + e.StackTrace);
                    }

                    return false;
                }
            }
        }

        
        #endregion

        #region 挂单相关
        /// <summary>
        /// Moves the detail and cook rows of the suspended order OldSaleid to NewSaleid and then
        /// deletes the old master, all in one transaction. No affected-row counts are checked, so
        /// the call commits and returns true even when nothing matched. Lock-type exceptions are
        /// retried up to five times with a 2 s pause each.
        /// </summary>
        public bool TakeBill(string NewSaleid, string OldSaleid)
        {
            var context = new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            };

            using (var db = new DbContext(context))
            {
                try
                {
                    db.Open();
                    db.BeginTransaction();
                    // The children are re-keyed before the old master is deleted. Because all
                    // three statements commit together, the children are never left without a
                    // master.
                    db.From<t_sale_detail>().Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID
                    && i.saleid == OldSaleid).Set(i => i.saleid, NewSaleid).Update();
                    db.From<t_sale_cook>().Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID
                    && i.saleid == OldSaleid).Set(i => i.saleid, NewSaleid).Update();

                    db.From<t_sale_master>().Where(i => i.spid == CommBusiness.SPID && i.sid == CommBusiness.SID
                    && i.saleid == OldSaleid).Delete();

                    exceptionCount = 0;
                    db.CommitTransaction();

                    Log4NetService.NotesToFile("取单时，将挂单记录:" + OldSaleid + "修改为使用记录:" + NewSaleid + "成功");
                    
                    return true;
                }
                catch (Exception e)
                {
                    db.RollbackTransaction();
                    if (e is SQLiteException || e.Message.Contains("database is locked"))
                    {
                        if (exceptionCount == 5)
                        {
                            Log4NetService.NotesToFile("取单时，修改订单号，将挂单记录:" + OldSaleid + "修改为使用记录:" + NewSaleid + "，第2次在插入时出现异常：" + e.Message + e.StackTrace);
                            exceptionCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("取单时，将挂单记录:" + OldSaleid + "修改为使用记录:" + NewSaleid + "出现了锁定，休眠2秒");
                        Thread.Sleep(2000);

                        exceptionCount++;
                        //递归调用
                        Log4NetService.NotesToFile("取单时，修改订单号，将挂单记录:" + OldSaleid + "修改为使用记录:" + NewSaleid + "，这是第" + exceptionCount + "次重试");
                        return TakeBill(NewSaleid, OldSaleid);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("取单时，将挂单记录:" + OldSaleid + "修改为使用记录:" + NewSaleid + "出现异常" + e.Message + e.StackTrace);
                    }

                    return false;
                }
            }
        }

        #endregion

        #region 批量结账

        /// <summary>
        /// Sets subqty on each detail row by onlyid. lastAffected keeps only the last item's affected count,
        /// so the result reflects the last row alone. For example, if the first two rows update and
        /// the last matches nothing, the result is false. An empty list also returns false.
        /// </summary>
        public bool UpdateSaleMasterDetailSubqty(List<t_sale_detail_tmpDto> detailList)
        {
            int lastAffected = 0;
            foreach (var i in detailList)
            {
                lastAffected = DbHelper.DbContext.From<t_sale_detail>().Where(j => j.onlyid == i.onlyid).Set(j => j.subqty, i.subqty).Update();
            }
            return lastAffected > 0;
        }

        #endregion

        #region 退货

        public bool IsExistRCOrder(string mallbillid)
        {
            // True if any master row carries this mallbillid, checked across all SPID and SID
            // values.
            return DbHelper.DbContext.From<t_sale_master>().Where(i => i.mallbillid == mallbillid).Exists();
        }

        /// <summary>
        /// For each payment row matched by both id and saleid, the return amount is added to the
        /// running returned total. paywaystatus becomes 2 once that total reaches rramt, otherwise
        /// 1. For example, rramt 100 with 30 already returned and 70 now gives a total of 100 and
        /// status 2, while 20 now gives 50 and status 1.
        /// </summary>
        public void UpdateSalePaway(List<t_sale_paywayDto> salepaywaylist)
        {
            var paywaylist = DtoMapper.Convert<t_sale_paywayDto, t_sale_payway>(salepaywaylist);

            foreach (var item in paywaylist)
            {
                DbHelper.DbContext.From<t_sale_payway>().Set(i => i.returnTotalamt, item.returnrramt + item.returnTotalamt)
                    .Set(j => j.paywaystatus, item.returnrramt + item.returnTotalamt >= item.rramt ? 2 : 1)
                    .Where(i => i.id == item.id && i.saleid == item.saleid).Update();
            }
        }

        #endregion
    }
}
