/*
 * Stores and reads restaurant sale orders in the local SQLite database. RepalceMaster overwrites
 * the in-progress bill in a cache table. SaveOrder writes a finished bill's master, lines,
 * payments, takeout record, cooking notes and optional pickup-call record in one transaction,
 * retrying on database errors through the shared tmpTryCount counter, and calls
 * CommBusiness.GenBillNo only after a commit. GetUpLoadSaleInfo bundles masters with their child
 * rows for upload, and the two update methods then mark or count upload attempts using a WHERE
 * condition the caller builds. The query methods filter, page and map saved orders to DTOs.
 */
using Dapper;
using Models;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Models.ClientModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.ServiceHelper;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// The only state is tmpTryCount. The save methods each open their own SQLiteConnection from
    /// DbHelper.getconStr, while the query and update methods go through DbHelper and
    /// DbHelper.DbContext.
    /// </summary>
    public class SaleMasterBusiness : ISaleMasterBusiness
    {
        /// <summary>
        /// Retry counter shared by SaveOrder and both TestSaveMaster overloads. Each retried
        /// database error adds one, and a fully written save resets it to 0. The give-up check is
        /// equality with 5, so attempt 1 fails (0→1) and so on until attempt 6 fails with the count
        /// at 5 and returns false: six attempts in all. Giving up in SaveOrder, like a successful
        /// save, sets it back to 0. Calls on the same instance share this count.
        /// </summary>
        private int tmpTryCount = 0;

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal in the string-built SQL
        /// below, e.g. O'Neil becomes O''Neil. Null passes through as null, which string.Format
        /// renders as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 当前交易缓存

        /// <summary>
        /// Writes the current bill to t_sale_master_tmp with SQLite "replace into". When a row
        /// collides on a primary or unique key, SQLite deletes it and inserts this one, so repeated
        /// calls for the same key overwrite rather than add rows. Returns DbHelper.ExecuteSql's
        /// result.
        /// </summary>
        public bool RepalceMaster(t_sale_master_tmpDto model)
        {
            // The stopwatch only feeds the timing line logged after the write; it has no effect on
            // the result.
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            string sqlStr = "replace into t_sale_master_tmp(spid,sid,saleid,billno,billdate,tableid,tablecode,vipid,vipno,vipname,vipmobile,retailamt,amt,dscamt,addamt,payment,changeamt,billtype,mallbillid,makedataflag,upflag,cashid,serverid,machno,takeouttype,localbillno,returnbillno,remark,personnum,status,createtime,opertime,createid,createname,operid,opername,roundamt,lowamt,opertype,serviceamt,operremark,operamt,qty,cashname,servername,billflag,tablenobyinput,tablename,takecode,allunitablenames) values( " +
                "  @spid,  " +
                "  @sid,  " +
                "  @saleid,  " +
                "  @billno,  " +
                "  @billdate,  " +
                "  @tableid,  " +
                "  @tablecode,  " +
                "  @vipid,  " +
                "  @vipno,  " +
                "  @vipname,  " +
                "  @vipmobile,  " +
                "  @retailamt,  " +
                "  @amt,  " +
                "  @dscamt,  " +
                "  @addamt,  " +
                "  @payment,  " +
                "  @changeamt,  " +
                "  @billtype,  " +
                "  @mallbillid,  " +
                "  @makedataflag,  " +
                "  @upflag,  " +
                "  @cashid,  " +
                "  @serverid,  " +
                "  @machno,  " +
                "  @takeouttype,  " +
                "  @localbillno,  " +
                "  @returnbillno,  " +
                "  @remark,  " +
                "  @personnum,  " +
                "  @status,  " +
                "  @createtime,  " +
                "  @opertime,  " +
                "  @createid,  " +
                "  @createname,  " +
                "  @operid,  " +
                "  @opername,  " +
                "  @roundamt,  " +
                "  @lowamt,  " +
                "  @opertype,  " +
                "  @serviceamt,  " +
                "  @operremark,  " +
                "  @operamt,  " +
                "  @qty,  " +
                "  @cashname,  " +
                "  @servername,  " +
                "  @billflag,  " +
                "  @tablenobyinput,  " +
                "  @tablename,  " +
                "  @takecode,  " +
                "  @allunitablenames  " +
                "  ) ";

            // Parameters are matched to the @ placeholders by name, so their order need not follow
            // the column list. billdate is stamped with CommBusiness.GetNowMilliSecond() on every
            // call, not taken from model.billdate.
            SQLiteParameter[] pars = new[]
               {
                    new SQLiteParameter("spid", model.spid),
                    new SQLiteParameter("sid", model.sid),
                    new SQLiteParameter("saleid", model.saleid),
                    new SQLiteParameter("billno", model.billno),
                    new SQLiteParameter("billdate", CommBusiness.GetNowMilliSecond()),
                    new SQLiteParameter("tableid", model.tableid),
                    new SQLiteParameter("tablecode", model.tablecode),
                    new SQLiteParameter("vipid", model.vipid),
                    new SQLiteParameter("vipno", model.vipno),
                    new SQLiteParameter("vipname", model.vipname),
                    new SQLiteParameter("vipmobile", model.vipmobile),
                    new SQLiteParameter("retailamt", model.retailamt),
                    new SQLiteParameter("amt", model.amt),
                    new SQLiteParameter("dscamt", model.dscamt),
                    new SQLiteParameter("addamt", model.addamt),
                    new SQLiteParameter("payment", model.payment),
                    new SQLiteParameter("changeamt", model.changeamt),
                    new SQLiteParameter("billtype", model.billtype),
                    new SQLiteParameter("mallbillid", model.mallbillid),
                    new SQLiteParameter("makedataflag", model.makedataflag),
                    new SQLiteParameter("upflag", model.upflag),
                    new SQLiteParameter("cashid", model.cashid),
                    new SQLiteParameter("serverid", model.serverid),
                    new SQLiteParameter("machno", model.machno),
                    new SQLiteParameter("takeouttype", model.takeouttype),
                    new SQLiteParameter("localbillno", model.localbillno),
                    new SQLiteParameter("returnbillno", model.returnbillno),
                    new SQLiteParameter("remark", model.remark),
                    new SQLiteParameter("personnum", model.personnum),
                    new SQLiteParameter("status", model.status),
                    new SQLiteParameter("createtime", model.createtime),
                    new SQLiteParameter("createtime", model.createtime),
                    new SQLiteParameter("createid", model.createid),
                    new SQLiteParameter("createname", model.createname),
                    new SQLiteParameter("operid", model.operid),
                    new SQLiteParameter("opername", model.opername),
                    new SQLiteParameter("roundamt", model.roundamt),
                    new SQLiteParameter("lowamt", model.lowamt),
                    new SQLiteParameter("opertype", model.opertype),
                    new SQLiteParameter("serviceamt", model.serviceamt),
                    new SQLiteParameter("operremark", model.operremark),
                    new SQLiteParameter("operamt", model.operamt),
                    new SQLiteParameter("qty", model.qty),
                    new SQLiteParameter("opertime", model.opertime),
                    new SQLiteParameter("cashname", model.cashname),
                    new SQLiteParameter("servername", model.servername),
                    new SQLiteParameter("billflag", model.billflag),
                    new SQLiteParameter("tablenobyinput", model.tablenobyinput),
                    new SQLiteParameter("tablename", model.tablename),
                    new SQLiteParameter("takecode", model.takecode),
                    new SQLiteParameter("allunitablenames", model.allunitablenames)
                };

            // The timing log below runs whether or not the write succeeded.
            bool flag = DbHelper.ExecuteSql(sqlStr, pars);
            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format("存储主单缓存表语耗时(毫秒):{0}", stopwatch.ElapsedMilliseconds));
            return flag;
        }
        #endregion

        #region 保存主单
        /// <summary>
        /// Returns true when at least one saved master for the current SPID and SID already carries
        /// this bill number.
        /// </summary>
        public bool CheckDuplicateBillNo(string billno)
        {
            // SPID and SID are formatted unquoted as numbers; only billno is quoted, after
            // EscapeSqlValue.
            string sql = string.Format("Select COUNT(*) from t_sale_master where spid ={0} and sid={1} and billno='{2}'",
                CommBusiness.GetSPID(),
                CommBusiness.GetSID(), EscapeSqlValue(billno));

            var counts = DbHelper.ExecuteScalar(sql);

            // A null scalar counts as no duplicate. Otherwise the COUNT result goes through
            // Convert.ToInt16, e.g. 1 gives true and 0 gives false.
            if (counts != null && Convert.ToInt16(counts) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the pickup code stored on a saved master for the current SPID and SID. It returns
        /// "" when ExecuteScalar yields null, e.g. when no row matches.
        /// </summary>
        public string GetTakeCodeBySaleID(string saleid)
        {
            string sql = string.Format("Select takecode from t_sale_master where spid ={0} and sid={1} and saleid='{2}'",
                CommBusiness.GetSPID(),
                CommBusiness.GetSID(), EscapeSqlValue(saleid));

            var res = DbHelper.ExecuteScalar(sql);

            if (res != null)
            {
                return res.ToString();
            }
            return "";
        }

        /// <summary>
        /// 获取待上传销售单
        /// </summary>
        /// <returns>待上传销售单</returns>
        public List<UploadSaleBillDto> GetUpLoadSaleInfo(bool auto)
        {
            // Each batch holds at most the 100 masters with the newest createtime. Older ones are
            // reached only on later calls.
            int top = 100;

            // This query takes the store's masters not yet uploaded (upflag 0); it does not filter
            // on SPID.
            string sql = "select * from t_sale_master where sid = " + CommBusiness.GetSID().ToString() + " and upflag = 0";

            if (auto)
            {
                // Automatic runs take only masters with status 1 and opertype 1. With auto false,
                // every master not yet uploaded is a candidate regardless of status.
                sql += " and status = 1 and opertype = 1 ";
            }

            sql += string.Format(" order by createtime desc limit {0}", top);

            var salelist = DbHelper.ExecuteList<t_sale_master>(sql);
            // Returns null when no master matches at all. A batch whose masters are all skipped
            // below returns an empty list instead.
            if (salelist != null && salelist.Count > 0)
            {
                var lst = new List<UploadSaleBillDto>();

                // Both helpers are created once per batch and reused for every master in the loop.
                ISaleDetailBusiness saleDetailBusiness = new SaleDetailBusiness();
                PayBusiness payBusiness = new PayBusiness();

                foreach (var id in salelist)
                {
                    // A master with no detail lines is left out of the upload.
                    var saleProductLst = saleDetailBusiness.GetSaleDetailList(id.saleid);

                    if (saleProductLst == null || saleProductLst.Count == 0)
                    {
                        continue;
                    }

                    // Cooking notes and takeout flows may be empty. Only missing details or
                    // missing payments cause a master to be skipped.
                    var saleProductCookLst = saleDetailBusiness.GetSaleDetailCookList(id.saleid);
                    var saleWayList = payBusiness.GetSalePaywayList(id.saleid);
                    if (saleWayList == null || saleWayList.Count == 0)
                    {
                        continue;
                    }

                    var takeoutFlowList = payBusiness.GetSaleTakeOutFlowList(id.saleid);
                    // Each bundle carries the master together with every child list read for its
                    // saleid.
                    var saleMaster = new UploadSaleBillDto(id, saleProductLst, saleProductCookLst, saleWayList, takeoutFlowList);

                    lst.Add(saleMaster);
                }

                return lst;
            }

            return null;
        }

        /// <summary>
        /// 根据主单SID和SALEID修改UPFLAG
        /// </summary>
        /// <param name="list">List<{sid,saleid}></param>
        /// <returns></returns>
        public bool UpdateSaleMasterUpFlag(string list)
        {
            // The argument is pasted verbatim after WHERE, so the caller must supply a complete
            // SQL condition, such as the sid/saleid pairs the doc comment mentions. Matching rows
            // get upflag 2 and also status 1.
            string sql = string.Format("update t_sale_master set upflag = 2 ,status=1 where {0}", list);

            return DbHelper.ExecuteSql(sql);
        }

        public bool UpdateSaleMasterUpLoadNums(string list)
        {
            // Uses the same caller-built condition. It adds one to uploadnums on every matched
            // row, e.g. 2 becomes 3. A NULL uploadnums stays NULL, because NULL + 1 is NULL in
            // SQL.
            string sql = string.Format("update t_sale_master set uploadnums = uploadnums + 1 where {0}", list);

            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 获取最大小票号
        /// </summary>
        /// <returns></returns>
        public int GetMaxMasterBillNoCounter(int sid)
        {
            // The counter is 0 when the scalar is null, so a day with no bills counts from 0. The
            // window is rows whose createtime compares at or after today's date formatted
            // yyyy-MM-dd.
            int maxco = 0;
            var ret = DbHelper.ExecuteScalar(string.Format("Select max(cast(localbillno as integer)) from t_sale_master where sid={0} and createtime>='{1}'",
                sid, DateTime.Now.ToString("yyyy-MM-dd")));

            if (ret != null)
            {
                maxco = Convert.ToInt32(ret);
            }

            return maxco;
        }

        /// <summary>
        /// 根据小票号提取相关退款支付方式
        /// </summary>
        /// <param name="billno">小票号</param>
        /// <returns>退款支付方式</returns>
        public List<t_sale_paywayDto> GetReturnPaywayList(string billno)
        {
            // Matches payway rows by bill number only, with no SPID or SID filter.
            return DbHelper.ExecuteList<t_sale_paywayDto>("Select * from t_sale_payway where billno='" + EscapeSqlValue(billno) + "'");
        }

        /// <summary>
        /// 保存订单
        /// </summary>
        /// <param name="salemaster">销售主单</param>
        /// <param name="saledetailList">详情单</param>
        /// <param name="salePayWayList">支付列表</param>
        /// <param name="saletakeout">外卖单</param>
        /// <param name="salecookList">菜品做法列表</param>
        /// <param name="type">0销售1退货2挂起</param>
        /// <returns>成功失败标识</returns>
        public bool SaveOrder(t_sale_master salemaster, List<t_sale_detail> saledetailList,
            List<t_sale_payway> salePayWayList, t_takeout_flow saletakeout,
            List<t_sale_cook> salecookList, int type = 0)
        {
            // type only chooses the label used in log lines. A value other than 0, 1 or 2 leaves
            // the label empty, but the save proceeds the same way.
            string overtype = "";
            if (type == 0)
            {
                overtype = "商品销售";
            }
            else if (type == 1)
            {
                overtype = "商品退货";
            }
            else if (type == 2)
            {
                overtype = "商品挂起";
            }

            Log4NetService.NotesToFile("------------------------生成" + overtype + "单开始----------------");

            // Every call, including each retry, builds a fresh connection. A retry recurses from
            // inside the catch, so the failed attempt's context is disposed only after the retry
            // returns.
            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    //开启事务
                    dbContext.Open();
                    // Every failure branch below rolls back before returning false. A failed step
                    // therefore leaves none of this bill's rows changed, including those already
                    // written by earlier steps.
                    dbContext.BeginTransaction();

                    int mastercount;
                    // The master is upserted by saleid, so saving an existing saleid again updates
                    // it instead of inserting a second row. A count of 0 or less means nothing was
                    // written, and the whole save is abandoned.
                    if (dbContext.From<t_sale_master>().Exists(it => it.saleid == salemaster.saleid))
                    {
                        mastercount = dbContext.From<t_sale_master>().Where(it => it.saleid == salemaster.saleid, true).Update(salemaster);
                    }
                    else
                    {
                        mastercount = dbContext.From<t_sale_master>().Insert(salemaster);
                    }

                    if (mastercount <= 0)
                    {
                        Log4NetService.NotesToFile("保存主单信息" + overtype + "!失败");

                        dbContext.RollbackTransaction();
                        return false;
                    }

                    // Child lines are replaced wholesale: all rows with this saleid are deleted,
                    // then the new list is inserted. The insert must report exactly list.Count
                    // rows, e.g. 3 lines must report 3. A null or empty list leaves the existing
                    // lines untouched rather than clearing them.
                    if (saledetailList != null && saledetailList.Count > 0)
                    {
                        var delcount = dbContext.From<t_sale_detail>().Where(it => it.saleid == salemaster.saleid, true).Delete();
                        Log4NetService.NotesToFile("删除" + delcount + "条详情单");

                        if (dbContext.From<t_sale_detail>().Insert(saledetailList) != saledetailList.Count)
                        {
                            Log4NetService.NotesToFile("保存详情单" + overtype + "!失败");

                            dbContext.RollbackTransaction();
                            return false;
                        }
                    }

                    // Payments follow the same delete-then-insert rule. A null or empty list keeps
                    // any previously saved payments.
                    if (salePayWayList != null && salePayWayList.Count > 0)
                    {
                        var delcount = dbContext.From<t_sale_payway>().Where(it => it.saleid == salemaster.saleid, true).Delete();
                        Log4NetService.NotesToFile("删除" + delcount + "条支付行");

                        if (dbContext.From<t_sale_payway>().Insert(salePayWayList) != salePayWayList.Count)
                        {
                            Log4NetService.NotesToFile("保存支付行" + overtype + "!失败");

                            dbContext.RollbackTransaction();
                            return false;
                        }
                    }

                    // At most one takeout record is kept per saleid. A null argument keeps
                    // whatever record is already saved.
                    if (saletakeout != null)
                    {
                        var delcount = dbContext.From<t_takeout_flow>().Where(it => it.saleid == salemaster.saleid, true).Delete();
                        Log4NetService.NotesToFile("删除" + delcount + "条外卖单");

                        if (dbContext.From<t_takeout_flow>().Insert(saletakeout) <= 0)
                        {
                            Log4NetService.NotesToFile("保存外卖单" + overtype + "!失败");

                            dbContext.RollbackTransaction();
                            return false;
                        }
                    }

                    // Cooking notes only need Insert to report more than zero rows; the count is
                    // not compared with salecookList.Count.
                    if (salecookList != null && salecookList.Count > 0)
                    {
                        var delcount = dbContext.From<t_sale_cook>().Where(it => it.saleid == salemaster.saleid, true).Delete();
                        Log4NetService.NotesToFile("删除" + delcount + "条菜品做法");
                        if (dbContext.From<t_sale_cook>().Insert(salecookList) <= 0)
                        {
                            Log4NetService.NotesToFile("保存菜品做法单" + overtype + "!失败");

                            dbContext.RollbackTransaction();
                            return false;
                        }
                    }

                    //2021-02-02 如果（不是外卖 && 没定金 && 定金也没使用 && 没菜码 ）and 开启呼叫 and 开启叫号/提货开关
                    if (CommBusiness.voiceCallParamDto.PickupCallSwitch == "1"
                        && salemaster.billflag == 0 && salemaster.tablenobyinput != 2)
                    {
                        // Reached only when the pickup-call switch is "1", billflag is 0 and
                        // tablenobyinput is not 2. The bill type must then match one of the two
                        // configured order-type codes, as noted.
                        if ((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("2") && salemaster.billtype == 1) //提货柜现结订单需要生成提货记录
                            || (CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("6") && salemaster.billtype == 3)) //呼叫找我需要生成提货记录
                        {
                            // An empty, whitespace or "-1" tableid all count as no table. A pickup
                            // record is also skipped when takecode is blank.
                            if (string.IsNullOrWhiteSpace(salemaster.tableid) || salemaster.tableid == "-1")//没选桌台
                            {
                                if (!string.IsNullOrWhiteSpace(salemaster.takecode))//是否有取件码
                                {
                                    //如果有更新，没有就新增
                                    ISaleTakeBusiness saleTakeBusiness = new SaleTakeBusiness();
                                    // NewSaleTake builds the record from the master. It is
                                    // upserted by saleid, so re-saving a bill updates its pickup
                                    // record instead of adding another.
                                    t_sale_take saleTake = saleTakeBusiness.NewSaleTake(salemaster);

                                    int takecount;
                                    if (dbContext.From<t_sale_take>().Exists(it => it.saleid == salemaster.saleid))
                                    {
                                        takecount = dbContext.From<t_sale_take>().Where(it => it.saleid == saleTake.saleid, true).Update(saleTake);
                                    }
                                    else
                                    {
                                        takecount = dbContext.From<t_sale_take>().Insert(saleTake);
                                    }

                                    // A failed pickup-record write rolls back the whole order,
                                    // including the master and lines already written.
                                    if (takecount <= 0)
                                    {
                                        Log4NetService.NotesToFile("保存叫号记录" + saleTake.saleid + "!失败," + saleTake.flowno);

                                        dbContext.RollbackTransaction();
                                        return false;
                                    }

                                    Log4NetService.NotesToFile("保存叫号记录" + saleTake.saleid + "成功," + saleTake.flowno);
                                }
                            }
                        }
                    }

                    // Cleared once every write has succeeded and before the commit, so the next
                    // save starts its retries from zero.
                    tmpTryCount = 0;
                    //提交事务
                    dbContext.CommitTransaction();
                    // The next bill number is generated only after a commit. A save that fails, or
                    // that only succeeds through a retry, advances it exactly once, from the
                    // attempt that committed.
                    CommBusiness.GenBillNo();

                    Log4NetService.NotesToFile("------------------------生成" + overtype + "单完成----------------");

                    return true;
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back first; the retry decision comes afterwards.
                    dbContext.RollbackTransaction();

                    // Retries any SQLiteException, or any exception whose message contains 锁定.
                    // Other exceptions are logged and return false at once.
                    if ((ex is SQLiteException) || ex.Message.Contains("锁定"))
                    {
                        if (tmpTryCount == 5)
                        {
                            Log4NetService.NotesToFile("保存" + overtype + "信息多次未成功!失败，已重试5次，放弃。");
                            tmpTryCount = 0;
                            return false;
                        }

                        Log4NetService.NotesToFile("保存信息失败,等待2秒重试");
                        // Blocks the calling thread for 2 seconds per retry, so a save that gives
                        // up has slept about 10 seconds in total.
                        Thread.Sleep(2000);//此数据库操作异常，2秒后再试，在时间内如果是其他线程中执行,再等待2秒就可以running
                        tmpTryCount += 1;
                        Log4NetService.NotesToFile("保存" + overtype + "信息失败,重试第" + tmpTryCount);
                        // The retry reruns the entire save with the same arguments, including the
                        // delete-and-insert of child rows. Its result becomes this call's result.
                        return SaveOrder(salemaster, saledetailList, salePayWayList, saletakeout, salecookList, type);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("保存" + overtype + "信息!失败，" + ex.Message);
                    }

                    return false;
                }
            }
        }

        #region 保存压力测试
        /// <summary>
        /// Stress harness. It starts ten background tasks, each building its own list of 50 to 99
        /// masters (the upper bound of Random.Next is exclusive). Each task then re-saves its list
        /// forever through the list overload of TestSaveMaster, pausing 50 to 99 ms between rounds.
        /// </summary>
        public void StartTestSaveMaster()
        {
            for (int i = 1; i <= 10; i++)
            {
                // Copies the loop variable because a C# for-loop variable is shared across
                // iterations. Without the copy, the tasks could all see a later value of i.
                var spid = i;

                Task.Run(async () =>
                {
                    List<t_sale_master> list = new List<t_sale_master>();

                    var maxcounter = new Random().Next(50, 100);
                    var sleeptime = new Random().Next(50, 100);

                    for (int j = 1; j <= maxcounter; j++)
                    {
                        // saleid is the task number followed by the item counter, e.g. task 3,
                        // item 12 gives "312". Every row in a task shares billno equal to the task
                        // number, with spid and sid 0.
                        t_sale_master t = new t_sale_master
                        {
                            saleid = string.Format("{0}{1}", spid, j),
                            billno = string.Format("{0}", spid),
                            spid = 0,
                            sid = 0,
                            billdate = CommBusiness.GetNowMilliSecond()
                        };

                        list.Add(t);
                    }

                    // testno labels the log lines and is passed as the billno argument for the
                    // delete step of the list overload.
                    var packetCounter = 0; var testno = string.Format("{0}测试测试", spid);

                    // The loop has no exit, so each task runs until the process ends.
                    // TestSaveMaster's return value is ignored.
                    while (true)
                    {
                        packetCounter++;
                        Log4NetService.NotesToFile(string.Format("线程{0}>>>流水线{1}>>>开始保存订单{2}次，剩余次数:{3}", spid, testno, packetCounter, maxcounter));
                        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                        sw.Start();

                        TestSaveMaster(list, testno, packetCounter.ToString());

                        sw.Stop();
                        Log4NetService.NotesToFile(string.Format("线程{0}>>>流水线{1}>>>开始保存订单{2}次，剩余次数:{3}>>>耗时（毫秒）:{4}", spid, testno, packetCounter, maxcounter, sw.ElapsedMilliseconds));

                        Thread.Sleep(sleeptime);
                    }
                });
            }
        }

        /// <summary>
        /// Single-master test overload. It performs the same upsert-by-saleid and retry handling as
        /// SaveOrder's master step, without child rows, the pickup record or bill-number
        /// generation.
        /// </summary>
        public bool TestSaveMaster(t_sale_master salemaster, string count)
        {
            Log4NetService.NotesToFile("------------------------开始生成主单" + count + "：" + salemaster.billno);

            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    //开启事务
                    dbContext.Open();
                    dbContext.BeginTransaction();

                    int mastercount;
                    if (dbContext.From<t_sale_master>().Exists(it => it.saleid == salemaster.saleid))
                    {
                        mastercount = dbContext.From<t_sale_master>().Where(it => it.saleid == salemaster.saleid, true).Update(salemaster);
                    }
                    else
                    {
                        mastercount = dbContext.From<t_sale_master>().Insert(salemaster);
                    }

                    if (mastercount <= 0)
                    {
                        Log4NetService.NotesToFile("保存主单信息!失败");
                        dbContext.RollbackTransaction();
                        return false;
                    }

                    tmpTryCount = 0;
                    //提交事务
                    dbContext.CommitTransaction();

                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.RollbackTransaction();

                    if ((ex is SQLiteException) || ex.Message.Contains("锁定"))
                    {
                        if (tmpTryCount == 5)
                        {
                            Log4NetService.NotesToFile("保存主单信息多次未成功!失败，已重试5次，放弃。");
                            return false;
                        }

                        Log4NetService.NotesToFile("保存主单信息失败,等待1.5秒重试");
                        Thread.Sleep(2000);//此数据库操作异常，2秒后再试
                        tmpTryCount += 1;
                        Log4NetService.NotesToFile("保存主单信息失败,重试第" + tmpTryCount);
                        return TestSaveMaster(salemaster, string.Format("{0},重试第{1}次", count, tmpTryCount));
                    }
                    else
                    {
                        Log4NetService.NotesToFile("保存主单信息!失败，" + ex.Message);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// List test overload. Inside one transaction it deletes every master carrying the given
        /// billno, then inserts the whole list. The ten tasks of StartTestSaveMaster call this on
        /// one instance, so they share a single tmpTryCount.
        /// </summary>
        public bool TestSaveMaster(List<t_sale_master> list, string billno, string count)
        {
            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    //开启事务
                    dbContext.Open();
                    dbContext.BeginTransaction();

                    if (dbContext.From<t_sale_master>().Exists(it => it.billno == billno))
                    {
                        dbContext.From<t_sale_master>().Where(it => it.billno == billno, true).Delete();
                    }

                    // The insert must report exactly list.Count rows, e.g. 60 masters must report
                    // 60; otherwise the delete is rolled back too.
                    if (dbContext.From<t_sale_master>().Insert(list) != list.Count)
                    {
                        Log4NetService.NotesToFile("保存主单失败");
                        dbContext.RollbackTransaction();
                        return false;
                    }

                    tmpTryCount = 0;
                    //提交事务
                    dbContext.CommitTransaction();

                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.RollbackTransaction();

                    if ((ex is SQLiteException) || ex.Message.Contains("锁定"))
                    {
                        if (tmpTryCount == 5)
                        {
                            Log4NetService.NotesToFile("保存主单信息多次未成功!失败，已重试5次，放弃。");
                            return false;
                        }

                        Log4NetService.NotesToFile("保存主单信息失败,等待1.5秒重试");
                        Thread.Sleep(2000);//此数据库操作异常，2秒后再试
                        tmpTryCount += 1;
                        Log4NetService.NotesToFile("保存主单信息失败,重试第" + tmpTryCount);
                        return TestSaveMaster(list, billno, string.Format("{0},重试第{1}次", count, tmpTryCount));
                    }
                    else
                    {
                        Log4NetService.NotesToFile("保存主单信息!失败，" + ex.Message);
                    }

                    return false;
                }
            }
        }
        #endregion
        #endregion

        #region 查询订单
        /// <summary>
        /// 查询销售主单
        /// </summary>
        /// <param name="saleid">saleid</param>
        /// <returns>销售主单</returns>
        public t_sale_masterDto QuerySaleMaster(string saleid)
        {
            // Filters on CommBusiness.SPID, CommBusiness.SID and saleid. The row is mapped to a
            // DTO only when one is found; otherwise the method returns null.
            var mainorder = DbHelper.DbContext.From<t_sale_master>().
                Where(it => it.spid == CommBusiness.SPID && it.sid == CommBusiness.SID && it.saleid == saleid).Single();

            if (mainorder != null)
            {
                return DtoMapper.Convert<t_sale_master, t_sale_masterDto>(mainorder);
            }
            return null;
        }

        /// <summary>
        /// 查询销售主单列表
        /// </summary>
        /// <param name="queryOrderParameter">查询条件</param>
        /// <returns>销售主单</returns>
        public List<t_sale_masterDto> QuerySaleMasterList(QueryOrderParameter queryOrderParameter)
        {
            // Any failure is logged and yields an empty list. In that case
            // queryOrderParameter.pages and total are left as they were.
            try
            {
                // Starts from an always-true predicate and ANDs in only the filters that were
                // given. With no text or type filter, only the date range and status conditions
                // apply.
                var predicate = PredicateBuilder.True<t_sale_master>();

                if (!string.IsNullOrWhiteSpace(queryOrderParameter.pccond))
                {
                    // The search text matches as a substring of billno or vipno, or exactly equals
                    // tableno. For example, "12" matches billno "A120".
                    predicate = predicate.And(it => it.billno.Contains(queryOrderParameter.pccond) ||
                    it.tableno == queryOrderParameter.pccond || it.vipno.Contains(queryOrderParameter.pccond));
                }

                if (!string.IsNullOrWhiteSpace(queryOrderParameter.billtype))
                {
                    // billtype is parsed with int.Parse, so non-numeric text throws a
                    // FormatException, which lands in the catch.
                    predicate = predicate.And(it => it.billtype == int.Parse(queryOrderParameter.billtype));
                }

                // datetype "0" or blank filters on createtime; any other value filters on
                // billdate. Both ranges include their start and end values.
                if (queryOrderParameter.datetype == "0" || string.IsNullOrWhiteSpace(queryOrderParameter.datetype))
                {
                    predicate = predicate
                    .And(it => it.createtime >= queryOrderParameter.startdate && it.createtime <= queryOrderParameter.enddate);
                }
                else
                {
                    predicate = predicate
                   .And(it => it.billdate >= queryOrderParameter.startdate && it.billdate <= queryOrderParameter.enddate);
                }

                // Rows are sorted newest createtime first, then cut to the requested page using
                // currentpage and pagesize.
                var mainorder = DbHelper.DbContext.From<t_sale_master>().
                    Where(it => it.status == 1 && it.opertype != 2, true). //查询状态为已下单和退货的，挂起取消的不显示
                    Where(predicate)
                    .OrderByDescending(it => it.createtime).Page(queryOrderParameter.currentpage, queryOrderParameter.pagesize, true).Select().ToList();

                int count = DbHelper.DbContext.From<t_sale_master>().
                    Where(it => it.status == 1 && it.opertype != 2).Where(predicate).Count();

                // Page count rounds up, e.g. 45 rows with pagesize 20 gives 2.25, which becomes 3
                // pages.
                queryOrderParameter.pages = (int)Math.Ceiling((double)count / queryOrderParameter.pagesize);
                // The total and page count are written back into the parameter object for the
                // caller to read.
                queryOrderParameter.total = count;

                return DtoMapper.Convert<t_sale_master, t_sale_masterDto>(mainorder);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("查询主单失败" + ex.Message);
                return new List<t_sale_masterDto>();
            }
        }

        /// <summary>
        /// 查询销售详细详情列表
        /// </summary>
        /// <param name="saleid">saleid</param>
        /// <returns>销售详情</returns>
        public OrderDetailDto QueryMasterDetail(string saleid)
        {
            try
            {
                // All three queries match on saleid alone, without SPID or SID. A saleid with no
                // rows returns the object with empty collections; null comes only from an
                // exception.
                OrderDetailDto orderDetail = new OrderDetailDto();

                var detaillist = DbHelper.DbContext.From<t_sale_detail>().Where(it => it.saleid == saleid).Select().ToList();
                var cooklist = DbHelper.DbContext.From<t_sale_cook>().Where(it => it.saleid == saleid).Select().ToList();
                var paylist = DbHelper.DbContext.From<t_sale_payway>().Where(it => it.saleid == saleid).Select().ToList();

                // Payments and lines are wrapped in ObservableCollection, which raises change
                // notifications when items are added or removed. Cooking notes stay as the list
                // DtoMapper returns. Lines are mapped to t_sale_detail_tmpDto.
                orderDetail.paylist = new ObservableCollection<t_sale_paywayDto>(DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(paylist));
                orderDetail.prolist = new ObservableCollection<t_sale_detail_tmpDto>(DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(detaillist));
                orderDetail.cooklist = DtoMapper.Convert<t_sale_cook, t_sale_cook_tmpDto>(cooklist);

                return orderDetail;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("查询单明失败" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 更新单据打印记录
        /// </summary>
        /// <param name="saleid">saleid</param>
        /// <param name="billflag">打印标识</param>
        /// <returns>成功失败标识</returns>
        public bool UpdateMasterBillflag(string saleid, int billflag)
        {
            // billflag is formatted as a number and saleid is quoted after escaping. Every master
            // with this saleid is updated, regardless of SPID or SID, and the method returns
            // ExecuteBool's result.
            var sql = string.Format("update t_sale_master set billflag = {0} where  saleid = '{1}'", billflag, EscapeSqlValue(saleid));
            return DbHelper.DbContext.ExecuteBool(sql);
        }

        /// <summary>
        /// opertype = 1退货修改
        /// </summary>
        /// <param name="saleid">saleid</param>
        /// <param name="opertype">1退货</param>
        /// <returns></returns>
        public bool UpdateMasterOpertype(string saleid, int opertype)
        {
            // Uses the same pattern as UpdateMasterBillflag, writing opertype instead. Because
            // QuerySaleMasterList hides opertype 2, setting it removes the bill from that list.
            var sql = string.Format("update t_sale_master set opertype = {0} where  saleid = '{1}'", opertype, EscapeSqlValue(saleid));
            return DbHelper.DbContext.ExecuteBool(sql);
        }
        #endregion
    }
}
