/*
 * Reads and writes sale bill headers in the local SQLite table t_sale_master and the tables tied
 * to them by saleid. SaveOrder writes a header with its detail, payway, takeout, cook and optional
 * pick-up rows inside one transaction, and retries after SQLite errors. GetUpLoadSaleInfo gathers
 * up to 100 headers with their child rows into upload DTOs. UpdateSaleMasterUpFlag and
 * UpdateSaleMasterUpLoadNums set upflag or bump uploadnums for a caller-supplied list of saleids.
 * Smaller helpers check for duplicate bill numbers, build the next fast-food table number and read
 * today's highest bill counter. The instance field i is a retry counter shared by SaveOrder and
 * both TestSaveMaster overloads, and StartTestSaveMaster calls the list overload from ten
 * concurrent background loops.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using SeviceLayer;
using SeviceLayer.DbService;
using Grpc.Core;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleMasterBusiness : ISaleMasterBusiness
    {
        /// <summary>
        /// Retry counter shared by SaveOrder and both TestSaveMaster overloads. Each successful
        /// commit resets it to 0, each retried SQLite failure adds 1, and the value 5 ends the
        /// retries. Because it lives on the instance, concurrent calls on one object all read and
        /// change the same count.
        /// </summary>
        private int i = 0;



        #region 根据账单修改
        /// <summary>
        /// Writes one header with SQLite REPLACE INTO. If the row clashes with an existing row on a
        /// unique key, the old row is deleted and the new one inserted, so columns missing from the
        /// list take their defaults. Returns whatever DbHelper.ExecuteSql reports, and logs the
        /// elapsed milliseconds in either case.
        /// </summary>
        public bool RepalceMaster(t_sale_master_tmpDto model)
        {
            //测试保存耗时
            Stopwatch sw2 = new Stopwatch();
            sw2.Start();

            // The column and value lists are matched by position. The updatetime column gets
            // @cretetimeint, and billdate is not taken from the model.
            string sql = "replace into t_sale_master(spid,sid,saleid,billno,billdate,tableid,tablecode,vipid,vipno,vipname,vipmobile,retailamt,amt,dscamt,addamt,payment,changeamt,billtype,mallbillid,makedataflag,upflag,cashid,serverid,machno,takeouttype,localbillno,returnbillno,remark,personnum,status,createtime,updatetime,createid,createname,operid,opername,roundamt,lowamt,opertype,serviceamt,operremark,operamt,qty,opertime,cashname,servername,billflag,tablenobyinput,tablename,takecode) " +
                "values(@spid,@sid,@saleid,@billno,@billdate,@tableid,@tablecode,@vipid,@vipno,@vipname,@vipmobile,@retailamt,@amt,@dscamt,@addamt,@payment,@changeamt,@billtype,@mallbillid,@makedataflag,@upflag,@cashid,@serverid,@machno,@takeouttype,@localbillno,@returnbillno,@remark,@personnum,@status,@createtime,@cretetimeint,@createid,@createname,@operid,@opername,@roundamt,@lowamt,@opertype,@serviceamt,@operremark,@operamt,@qty,@opertime,@cashname,@servername,@billflag,@tablenobyinput,@tablename,@takecode)";
            SQLiteParameter[] parameters2 =
            {
                     new SQLiteParameter("spid",model.spid),
                     new SQLiteParameter("sid",model.sid),
                     new SQLiteParameter("saleid",model.saleid),
                     new SQLiteParameter("billno",model.billno),
                     new SQLiteParameter("billdate",CommBusiness.GetNowMilliSecond()),
                     new SQLiteParameter("tableid",model.tableid),
                     new SQLiteParameter("tablecode",model.tablecode),
                     new SQLiteParameter("vipid",model.vipid),
                     new SQLiteParameter("vipno",model.vipno),
                     new SQLiteParameter("vipname",model.vipname),
                     new SQLiteParameter("vipmobile",model.vipmobile),
                     new SQLiteParameter("retailamt",model.retailamt),
                     new SQLiteParameter("amt",model.amt),
                     new SQLiteParameter("dscamt",model.dscamt),
                     new SQLiteParameter("addamt",model.addamt),
                     new SQLiteParameter("payment",model.payment),
                     new SQLiteParameter("changeamt",model.changeamt),
                     new SQLiteParameter("billtype",model.billtype),
                     new SQLiteParameter("mallbillid",model.mallbillid),
                     new SQLiteParameter("makedataflag",model.makedataflag),
                     new SQLiteParameter("upflag",model.upflag),
                     new SQLiteParameter("cashid",model.cashid),
                     new SQLiteParameter("serverid",model.serverid),
                     new SQLiteParameter("machno",model.machno),
                     new SQLiteParameter("takeouttype",model.takeouttype),
                     new SQLiteParameter("localbillno",model.localbillno),
                     new SQLiteParameter("returnbillno",model.returnbillno),
                     new SQLiteParameter("remark",model.remark),
                     new SQLiteParameter("personnum",model.personnum),
                     new SQLiteParameter("status",model.status),
                     new SQLiteParameter("createtime",model.createtime),
                     new SQLiteParameter("cretetimeint",model.createtime),
                     new SQLiteParameter("createid",model.createid),
                     new SQLiteParameter("createname",model.createname),
                     new SQLiteParameter("operid",model.operid),
                     new SQLiteParameter("opername",model.opername),
                     new SQLiteParameter("roundamt",model.roundamt),
                     new SQLiteParameter("lowamt",model.lowamt),
                     new SQLiteParameter("opertype",model.opertype),
                     new SQLiteParameter("serviceamt",model.serviceamt),
                     new SQLiteParameter("operremark",model.operremark),
                     new SQLiteParameter("operamt",model.operamt),
                     new SQLiteParameter("qty",model.qty),
                     new SQLiteParameter("opertime",model.opertime),
                     new SQLiteParameter("cashname",model.cashname),
                     new SQLiteParameter("servername",model.servername),
                     new SQLiteParameter("billflag",model.billflag),
                     new SQLiteParameter("tablenobyinput",model.tablenobyinput),
                     new SQLiteParameter("tablename",model.tablename),
                     new SQLiteParameter("takecode",model.takecode),
            };
            // Runs as a single statement with no explicit transaction around it.
            var result = DbHelper.ExecuteSql(sql, parameters2);

            sw2.Stop();
            // Logged under the label SaveMaster whether or not the statement succeeded.
            Log4NetService.NotesToFile(String.Format("SaveMaster TimeCount===={0}", sw2.ElapsedMilliseconds));
            return result;
        }
        #endregion

        #region 检查账单号是否重复
        /// <summary>
        /// 检查账单号是否重复
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public bool CheckDuplicateBillNo(string billno)
        {
            // Counts header rows for the current spid and sid that have this billno. Single quotes
            // are doubled so the number stays inside the SQL literal. A null billno formats as an
            // empty string, so it matches only rows whose billno is empty.
            var result = DbHelper.ExecuteScalar(string.Format("select Count(*) from t_sale_master where spid={0} and sid={1} and billno='{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), billno?.Replace("'", "''")));
            // Any count above zero means the number is already used, and the method returns true.
            if (result != null && Convert.ToInt16(result) > 0)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region 获取桌台号
        /// <summary>
        /// 获取桌台号
        /// </summary>
        /// <returns></returns>
        public string GetFastFoodMaxTableNo()
        {
            // Starts from 0, so on a day with no stored table number the first one issued is 1.
            int tableNo = 0;
            // Takes the highest tableno, cast to an integer, among rows of this spid and sid whose
            // sale_date is not earlier than today's date in yyyyMMdd form, compared as text.
            var result = DbHelper.ExecuteScalar(string.Format("select max(cast(tableno as UNSIGNED INTEGER)) from t_sale_master where spid={0} and sid={1} and sale_date>='{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), DateTime.Today.ToString("yyyyMMdd")));
            if (result != null)
            {
                tableNo = Convert.ToInt16(result);
            }
            // The next number is one above today's maximum, for example 16 becomes 17.
            tableNo++;
            // An empty FilterTableType or "0" turns off digit skipping. The value pairs (1, 3) and
            // (2, 4) each choose one digit to avoid.
            if (CommBusiness.mSystemParam.FilterTableType != "" && CommBusiness.mSystemParam.FilterTableType != "0")
            {
                if (CommBusiness.mSystemParam.FilterTableType == "1" || CommBusiness.mSystemParam.FilterTableType == "3")
                {
                    // Steps past every number containing a 7. For example 17 becomes 18, and 70
                    // walks through 71 to 79 until it reaches 80.
                    while (tableNo.ToString().Contains("7"))
                    {
                        tableNo++;
                    }
                }

                if (CommBusiness.mSystemParam.FilterTableType == "2" || CommBusiness.mSystemParam.FilterTableType == "4")
                {
                    // Same stepping for the digit 4. For example 14 becomes 15, and 40 climbs to
                    // 50.
                    while (tableNo.ToString().Contains("4"))
                    {
                        tableNo++;
                    }
                }

            }
            int tableStart = 0;
            int tableEnd = 0;
            // If either bound fails to parse, it stays 0, and the range check below is skipped.
            int.TryParse(CommBusiness.mSystemParam.FilterTableStart, out tableStart);
            int.TryParse(CommBusiness.mSystemParam.FilterTableEnd, out tableEnd);
            // Keeps the number inside the configured range. With start 1 and end 50, a computed 51
            // wraps to 1 and 0 is raised to 1. The wrapped value is not checked again for the
            // filtered digits.
            if (tableStart > 0 && tableEnd > 0)
            {
                if (tableNo > tableEnd)
                {
                    tableNo = tableStart;
                }
                else if (tableNo < tableStart)
                {
                    tableNo = tableStart;
                }
            }


            // Parsing the machine number as an int drops its leading zeros, and the table number
            // is padded to at least four digits. For example, machine "02" and table 17 give "2" +
            // "0017" = "20017". Numbers above 9999 are not cut short.
            return Convert.ToInt32(CommBusiness.GetMachNo()).ToString() + tableNo.ToString().PadLeft(4, '0');
        }
        #endregion

        #region 根据上传标识查询未上传销售单头信息
        /// <summary>
        /// 根据上传标识查询未上传销售单头信息
        /// </summary>
        /// <returns></returns>
        public List<UploadSaleBillDto> GetUpLoadSaleInfo(bool auto)
        {
            // Caps each batch at 100 headers.
            int count = 100;
            string strWhere = " where sid=" + CommBusiness.GetSID().ToString();
            // When auto is set, only headers with upflag 0 are taken. Otherwise any header of this
            // sid qualifies, including ones already uploaded.
            if (auto)
            {
                strWhere += " and upflag = 0";
            }
            // LIMIT is added last, after all the filters.
            strWhere += string.Format(" Limit {0}", count);

            // Only the where and limit text is passed here. DbHelper.ExecuteList supplies the rest
            // of the query for t_sale_master.
            var saleMasterDatas = DbHelper.ExecuteList<t_sale_master>(strWhere);

            // Returns null rather than an empty list when no header matches, so callers must check
            // for null.
            if (saleMasterDatas == null || saleMasterDatas.Count <= 0)
            {
                return null;

            }

            List<UploadSaleBillDto> List = new List<UploadSaleBillDto>();
            ISaleDetailBusiness bs = new SaleDetailBusiness();
            PayBusiness payBll = new PayBusiness();

            foreach (var model in saleMasterDatas)
            {
                var saleDetailDatas = bs.GetSaleDetailList(model.saleid);
                // A header with no detail rows is left out of the batch and its upflag is not
                // changed here.
                if (saleDetailDatas == null || saleDetailDatas.Count == 0)
                {
                    continue;
                }
                // Cook rows are optional. They are passed to the DTO even when empty.
                var saleDetailCookDatas = bs.GetSaleDetailCookList(model.saleid);

                var salePaywayDatas = payBll.GetSalePaywayList(model.saleid);
                // A header with no payway rows is also skipped. Headers that pass both checks
                // carry at least one detail row and one payway row.
                if (salePaywayDatas == null || salePaywayDatas.Count == 0)
                {
                    continue;
                }
                // Takeout flow rows are optional, like the cook rows.
                var saleTakeoutDatas = payBll.GetSaleTakeOutFlowList(model.saleid);

                // Bundles the header with all four child collections as one upload unit.
                UploadSaleBillDto dto = new UploadSaleBillDto(model, saleDetailDatas, saleDetailCookDatas, salePaywayDatas, saleTakeoutDatas);
                List.Add(dto);
            }


            return List;
        }
        #endregion

        #region 更改上传标识
        /// <summary>
        /// 更改上传标识
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool UpdateSaleMasterUpFlag(string list)
        {
            // The list is placed verbatim inside IN (...). It must already be a comma-separated
            // list of saleid values, quoted as the column type needs.
            return DbHelper.ExecuteSql(string.Format("update t_sale_master set upflag=1 where saleid in ({0})", list));
        }
        #endregion

        #region 更改上传次数
        /// <summary>
        /// 更改上传次数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool UpdateSaleMasterUpLoadNums(string list)
        {
            // Takes the same list format as UpdateSaleMasterUpFlag and adds 1 to uploadnums on
            // every matching row.
            return DbHelper.ExecuteSql(string.Format("update t_sale_master set uploadnums=uploadnums + 1 where saleid in ({0})", list));
        }
        #endregion

        #region 获取当天最新账单顺序
        /// <summary>
        /// 获取当天最新账单顺序
        /// </summary>
        /// <returns></returns>
        public int GetMaxMasterBillNoCounter(int sid)
        {
            int billNoCounter = 0;
            // Uses the sid argument, not CommBusiness.GetSID, and today's date in yyyy-MM-dd form.
            // A null scalar leaves the counter at 0, so the first bill of a day starts from 0.
            object o = DbHelper.ExecuteScalar(string.Format("select max(billno_counter) from t_sale_master where sid ={0} and bill_date='{1}'", sid, DateTime.Now.ToString("yyyy-MM-dd")));
            if (o != null)
                billNoCounter = Convert.ToInt32(o);
            return billNoCounter;

        }
        #endregion


        public List<t_sale_paywayDto> GetReturnPaywayList(string billno)
        {
            // Fetches payway rows that point at the given bill through returnbillno and whose
            // amount is not zero. Single quotes in billno are doubled.
            return (List<t_sale_paywayDto>)DbHelper.ExecuteList<t_sale_paywayDto>(" where returnbillno='" + @billno?.Replace("'", "''") + "' and amt!=0 ");
        }

        #region 保存销售信息

        /// <summary>
        /// Saves a whole order in one transaction: header first, then details, payways, takeout,
        /// cook rows and an optional pick-up record. The type argument only chooses the label in
        /// the log lines. Values other than 0 and 1 give an empty label.
        /// </summary>
        public bool SaveOrder(t_sale_master salemaster, List<t_sale_detail> saledetailList, List<t_sale_payway> salePayWayList, t_takeout_flow saletakeout, List<t_sale_cook> salecookList, int type = 0)
        {

            string modeStr = "";
            if (type == 0)
            {
                modeStr = CommBusiness.LangMsg("标准模式");
            }
            else if (type == 1)
            {
                modeStr = CommBusiness.LangMsg("离线模式");
            }

            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程开始__{0}_{1}"), modeStr, salemaster.billno));

            // Each call opens its own SQLite connection, which the using block disposes.
            DbContextBuilder builder = new DbContextBuilder();
            builder.Connection = new SQLiteConnection(DbHelper.getconStr());
            builder.DbContextType = DbContextType.Sqlite;
            using (DbContext conn = new DbContext(builder))
            {
                try
                {
                    //开启事务
                    conn.Open();
                    conn.BeginTransaction();
                    int result = 0;

                    // Upserts the header by saleid: update when a row exists, insert otherwise. A
                    // result of zero or less rolls back and returns false.
                    if (conn.From<t_sale_master>().Exists(p => p.saleid == salemaster.saleid))
                    {
                        result = conn.From<t_sale_master>().Where(p => p.saleid == salemaster.saleid).Update(salemaster);

                    }
                    else
                    {
                        result = conn.From<t_sale_master>().Insert(salemaster);
                    }


                    if (result <= 0)
                    {
                        Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存t_sale_master数据失败"));
                        conn.RollbackTransaction();
                        return false;
                    }
                    // Null or empty detail and payway lists are skipped. When present, the number
                    // of inserted rows must equal the list count exactly.
                    if (saledetailList != null && saledetailList.Count > 0)
                    {
                        if (conn.From<t_sale_detail>().Insert(saledetailList) != saledetailList.Count)
                        {
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存t_sale_detail数据失败"));
                            conn.RollbackTransaction();
                            return false;
                        }
                    }
                    if (salePayWayList != null && salePayWayList.Count > 0)
                    {
                        if (conn.From<t_sale_payway>().Insert(salePayWayList) != salePayWayList.Count)
                        {
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存t_sale_payway数据失败"));
                            conn.RollbackTransaction();
                            return false;
                        }
                    }
                    // The takeout row and the cook rows only need an insert result above zero, not
                    // an exact row count.
                    if (saletakeout != null)
                    {
                        if (conn.From<t_takeout_flow>().Insert(saletakeout) <= 0)
                        {
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存t_takeout_flow数据失败"));
                            conn.RollbackTransaction();
                            return false;
                        }
                    }
                    if (salecookList != null && salecookList.Count > 0)
                    {
                        if (conn.From<t_sale_cook>().Insert(salecookList) <= 0)
                        {
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存salecook数据失败"));
                            conn.RollbackTransaction();
                            return false;
                        }
                    }

                    // Pick-up records are made only when the pickup call switch is "1", billflag
                    // is 0, and billtype is 1 or 3 while SupportOrderTypes contains that same
                    // value.
                    if (CommBusiness.voiceCallParamDto.PickupCallSwitch == "1" && salemaster.billflag == 0)
                    {
                        if ((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("1") && salemaster.billtype == 1) || (CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("3") && salemaster.billtype == 3))
                        {
                            // Further limited to orders with no table (empty or "0") that carry a
                            // take code.
                            if (string.IsNullOrWhiteSpace(salemaster.tableid) || salemaster.tableid == "0")
                            {
                                if (!string.IsNullOrWhiteSpace(salemaster.takecode))
                                {
                                    ISaleTakeBusiness bs = new SaleTakeBusiness();
                                    // Builds the t_sale_take record from the header and upserts it
                                    // by saleid on the same connection, so it commits or rolls
                                    // back with the order.
                                    var saletake = bs.NewSaleTake(salemaster);
                                    var saveSaleTakeResult = 0;
                                    if (conn.From<t_sale_take>().Exists(p => p.saleid == saletake.saleid))
                                    {
                                        saveSaleTakeResult = conn.From<t_sale_take>().Where(p => p.saleid == saletake.saleid).Update(saletake);
                                    }
                                    else
                                    {
                                        saveSaleTakeResult = conn.From<t_sale_take>().Insert(saletake);
                                    }

                                    if (saveSaleTakeResult <= 0)
                                    {
                                        Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}__{2}_{3}_{4}"), modeStr, salemaster.billno, "保存备餐出餐表失败", saletake.saleid, saletake.flowno));
                                        conn.RollbackTransaction();
                                        return false;
                                    }
                                    Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程成功__{0}_{1}__{2}_{3}_{4}"), modeStr, salemaster.billno, "保存备餐出餐表成功", saletake.saleid, saletake.flowno));
                                }
                            }
                        }
                    }

                    //写入完成重新初始化错误次数
                    i = 0;

                    //提交事物
                    conn.CommitTransaction();
                    // GenBillNo runs only after a successful commit, so failed saves do not move
                    // the bill number on.
                    CommBusiness.GenBillNo();
                    Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程完成__{0}_{1}_{2}"), modeStr, salemaster.billno, "保存订单成功"));

                    return true;
                }
                catch (Exception ex)
                {
                    // Rolls back before deciding whether to retry, so a retry starts on a clean
                    // transaction.
                    conn.RollbackTransaction();

                    //数据库锁死，重新保存，超过5次则返回
                    if (ex is SQLiteException || ex.Message.Contains("RollbackTransaction"))
                    {
                        // Trace of the count: failures with i at 0 through 4 each sleep 2 s and
                        // retry. The failure with i at 5 gives up. That is six attempts and about
                        // 10 s of waiting, and i is reset to 0 on the way out.
                        if (i == 5)
                        {
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单流程失败__{0}_{1}_{2}"), modeStr, salemaster.billno, "数据库删除/锁死，5次保存失败，订单保存失败"));
                            i = 0;
                            return false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile(CommBusiness.LangMsg("数据库删除/锁死，重试订单保存中！"));
                            Thread.Sleep(2000);

                            i++;
                            Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单遇到意外错误__{0}_{1}_{2}"), modeStr, salemaster.billno, "重试第" + i + "次"));
                            // The retry passes no type argument, so every retried attempt logs
                            // with the type 0 label.
                            return SaveOrder(salemaster, saledetailList, salePayWayList, saletakeout, salecookList);
                        }


                    }
                    else
                    {
                        // Non-retryable errors are logged with their message, and the method falls
                        // through to return false.
                        Log4NetService.NotesToFile(string.Format(CommBusiness.LangMsg("保存订单遇到意外错误__{0}_{1}_{2}"), modeStr, salemaster.billno, ex.Message));
                    }
                    return false;
                }
            }
        }

        #endregion


        /// <summary>
        /// Starts ten background tasks and returns without waiting for them. Each task builds 50 to
        /// 99 headers with saleids "{j}000{i}" and one shared billno "00{j}0000000". It then loops
        /// forever calling the list overload of TestSaveMaster, pausing 50 to 99 ms between passes.
        /// </summary>
        public void StartTestSaveMaster()
        {

            for (int j = 1; j <= 10; j++)
            {
                // A copy of j is taken per iteration because the for loop variable is shared by
                // all the lambdas.
                int vj = j;
                Task.Run(() =>
                {
                    List<t_sale_master> list = new List<t_sale_master>();

                    int count = new Random().Next(50, 100);
                    int rint = new Random().Next(50, 100);
                    for (int i = 1; i <= count; i++)
                    {
                        t_sale_master model = new t_sale_master()
                        {
                            saleid = $"{vj}000{i}",
                            billno = $"00{vj}0000000",
                            spid = 0,
                            sid = 0,
                            billdate = CommBusiness.GetNowMilliSecond(),
                        };
                        list.Add(model);
                    }

                    int counter = 0;
                    // This billno matches every header in the task's list, so each pass deletes
                    // the previous pass's rows before inserting them again.
                    string billno = $"00{vj}0000000";
                    while (true)
                    {
                        counter++;
                        Log4NetService.NotesToFile($"{vj}--{billno}_{counter}/{count}");

                        Stopwatch sw = new Stopwatch();
                        sw.Start();
                        // The counter is passed as text only as the count label.
                        TestSaveMaster(list, billno, counter.ToString());
                        sw.Stop();

                        Log4NetService.NotesToFile($"{vj}--{billno}_{counter}/{count}_{sw.ElapsedMilliseconds}");

                        Thread.Sleep(rint);
                    }
                });

            }

        }


        /// <summary>
        /// Upserts one header by saleid with the same transaction and retry pattern as SaveOrder,
        /// but writes no child tables. modeStr is empty, so its log lines begin with "__". Each
        /// retry appends "_{i}" to count, for example "3" becomes "3_1" and then "3_1_2".
        /// </summary>
        public bool TestSaveMaster(t_sale_master salemaster, string count)
        {

            Log4NetService.NotesToFile($"{count}_{salemaster.billno}__START");

            string modeStr = "";

            DbContextBuilder builder = new DbContextBuilder();
            builder.Connection = new SQLiteConnection(DbHelper.getconStr());
            builder.DbContextType = DbContextType.Sqlite;
            using (DbContext conn = new DbContext(builder))
            {
                try
                {
                    //开启事务
                    conn.Open();
                    conn.BeginTransaction();
                    int result = 0;

                    if (conn.From<t_sale_master>().Exists(p => p.saleid == salemaster.saleid))
                    {
                        result = conn.From<t_sale_master>().Where(p => p.saleid == salemaster.saleid).Update(salemaster);

                    }
                    else
                    {
                        result = conn.From<t_sale_master>().Insert(salemaster);
                    }


                    if (result <= 0)
                    {
                        Log4NetService.NotesToFile($"{modeStr}__保存数据失败");
                        conn.RollbackTransaction();
                        return false;
                    }

                    //写入完成重新初始化错误次数
                    i = 0;

                    //提交事物
                    conn.CommitTransaction();

                    return true;
                }
                catch (Exception ex)
                {
                    conn.RollbackTransaction();

                    //数据库锁死，重新保存，超过5次则返回
                    if (ex is SQLiteException || ex.Message.Contains("不能从一个OFF的连接中回滚"))
                    {
                        if (i == 5)
                        {
                            Log4NetService.NotesToFile($"{modeStr}__5次保存失败，订单保存失败");
                            return false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile("数据库删除/锁死，重试订单保存中！");
                            Thread.Sleep(2000);

                            i++;
                            Log4NetService.NotesToFile($"{modeStr}__保存重试_{i}");
                            return TestSaveMaster(salemaster, $"{count}_{i}");
                        }


                    }
                    else
                    {
                        Log4NetService.NotesToFile($"{modeStr}__保存订单遇到意外错误_{ex.Message}");
                    }
                    return false;
                }
            }
        }


        /// <summary>
        /// Replaces all headers that have the given billno with the list: existing matches are
        /// deleted, then the whole list is inserted. Both steps run in one transaction, so a failed
        /// insert also restores the deleted rows.
        /// </summary>
        public bool TestSaveMaster(List<t_sale_master> list, string billno, string count)
        {
            string modeStr = "";

            DbContextBuilder builder = new DbContextBuilder();
            builder.Connection = new SQLiteConnection(DbHelper.getconStr());
            builder.DbContextType = DbContextType.Sqlite;
            using (DbContext conn = new DbContext(builder))
            {
                try
                {
                    //开启事务
                    conn.Open();
                    conn.BeginTransaction();

                    if (conn.From<t_sale_master>().Exists(p => p.billno == @billno))
                    {
                        conn.From<t_sale_master>().Where(p => p.billno == @billno).Delete();
                    }


                    // Every row must be inserted. A shorter count rolls back both the delete and
                    // the insert.
                    if (conn.From<t_sale_master>().Insert(list) != list.Count)
                    {
                        Log4NetService.NotesToFile("TestSaveMaster调用保存失败!");
                        conn.RollbackTransaction();
                        return false;
                    }




                    //写入完成重新初始化错误次数
                    i = 0;

                    //提交事物
                    conn.CommitTransaction();

                    return true;
                }
                catch (Exception ex)
                {
                    conn.RollbackTransaction();

                    //数据库锁死，重新保存，超过5次则返回
                    if (ex is SQLiteException || ex.Message.Contains("不能从一个OFF的连接中回滚"))
                    {
                        if (i == 5)
                        {
                            Log4NetService.NotesToFile($"{modeStr}__5次保存失败，订单保存失败");
                            return false;
                        }
                        else
                        {
                            Log4NetService.NotesToFile("数据库删除/锁死，重试订单保存中！");
                            Thread.Sleep(2000);

                            i++;
                            Log4NetService.NotesToFile($"{modeStr}__保存重试_{i}");
                            return TestSaveMaster(list, billno, $"{count}_{i}");
                        }


                    }
                    else
                    {
                        Log4NetService.NotesToFile($"{modeStr}__保存订单遇到意外错误_{ex.Message}");
                    }
                    return false;
                }
            }
        }


    }
}
