/*
 * Reads the store's payment-method catalogue and a ticket's recorded payment lines from the local
 * SQLite database, builds in-memory payment lines as the cashier tenders, and saves a finished
 * ticket. SavePayInfo is the main path: it stamps the master, writes master, detail and cook rows
 * through the sale business objects, then balances foreign-currency totals in
 * ForeignCurrencySettlementAutoAdjust, then replaces the ticket's payment rows in one transaction
 * in ReplacepaywaylistNew. Open-tab ("fornow") payments go from SavePayawyFornow into a separate
 * table together with a JSON snapshot of the order lines they cover, and upload flags on that
 * table are set later. Store scope comes from CommBusiness SPID/SID and the logged-in user from
 * CommBusiness.systemParam. CalcFastPayAmount turns an amount due into a short list of suggested
 * cash tenders.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.PayModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Collections.ObjectModel;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.HostBusiness;
using Dapper;
using System.Data;
using System.Net.Http;
using Newtonsoft.Json;
using SeviceLayer;
using System.Data.SQLite;
using Models;
using System.Threading;
using ComBusinessLayer.IHostBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 餐谈数据处理
    /// </summary>
    public class PayBusiness : IPayBusiness
    {
        /// <summary>
        /// Collaborators used by SavePayInfo: saleMasterBusiness writes the master row,
        /// saleDetailBusiness calculates points and writes detail and cook rows, and
        /// saleTakeBusiness builds and stores the pickup record. Each PayBusiness instance creates
        /// its own set.
        /// </summary>
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private ISaleDetailBusiness saleDetailBusiness = new SaleDetailBusiness();
        private ISaleTakeBusiness saleTakeBusiness = new SaleTakeBusiness();

        /// <summary>
        ///查询t_bi_payway
        /// 
        /// </summary>
        public List<t_bi_paywayDto> QueryPaywayList()
        {
            // Filters on CommBusiness.SPID alone, not SID, and keeps only methods with fuseflag 1
            // that are not stopped and have Valid status.
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_bi_payway>();
            List<t_bi_payway> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.fuseflag == 1
                                           && a.stopflag == 0 && a.status == (int)Status.Valid).Select().ToList();
            if (dblist != null)
            {

                // Ordering is applied after mapping, so the list comes back sorted by isort
                // ascending.
                List<t_bi_paywayDto> modelList = DtoMapper.Convert<List<t_bi_payway>, List<t_bi_paywayDto>>(dblist).OrderBy(c => c.isort).ToList();
                return modelList;
            }


            return null;
        }

        /// <summary>
        ///查询销售小票用支付方式
        ///
        /// </summary>
        /// <param name="saleid"></param>
        public List<t_sale_paywayDto> QuerySalePaywayList(string saleid)
        {
            // Unlike the catalogue query, these rows are scoped by SPID, SID and saleid together,
            // and no ordering is applied.
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_payway>();
            List<t_sale_payway> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID 
                                                    && a.saleid == saleid).Select().ToList();
            if (dblist != null)
            {

                List<t_sale_paywayDto> modelList = DtoMapper.Convert<List<t_sale_payway>, List<t_sale_paywayDto>>(dblist);
                return modelList;
            }


            return null;
        }

        /// <summary>
        ///插入支付方式
        /// 
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<t_sale_paywayDto> InsertSalePaywayDto(string saleid, t_bi_paywayDto model,
                                                    decimal payamt, decimal changeamt, ObservableCollection<t_sale_paywayDto> salePaywayDtos)
        {
            // Builds one paid line from a catalogue method and the tendered amount, adds it to the
            // caller's collection and hands the same collection back. Nothing is written to the
            // database here; ReplacepaywaylistNew stores the lines later.
            var sale_payWay = new t_sale_paywayDto();
            sale_payWay.spid = CommBusiness.GetSPID();
            sale_payWay.sid = CommBusiness.GetSID();
            sale_payWay.saleid = saleid;
            // A blank payid on the catalogue method is stored as an empty string rather than null.
            sale_payWay.payid = string.IsNullOrWhiteSpace(model.payid) ? "" : model.payid.ToString();
            sale_payWay.payname = model.name;
            sale_payWay.payamt = payamt;
            sale_payWay.rate = model.rate;
            // Only methods with changeflag 1 give change, and rramt is what stays in the till
            // after change, converted by the method's rate. With rate 1, a tender of 100 and
            // change of 18 give rramt 82. With changeflag 0 the same tender gives rramt 100 and
            // changeamt 0.
            if (model.changeflag == 1)
            {
                sale_payWay.rramt = (payamt - changeamt) * model.rate;
                sale_payWay.changeamt = changeamt;
            }
            else
            {
                sale_payWay.rramt = payamt * model.rate;
                sale_payWay.changeamt = 0;
            }
            sale_payWay.vipid = model.vipid;
            sale_payWay.vipno = model.vipno;
            sale_payWay.vipname = model.vipname;
            sale_payWay.vipnowmoney = model.vipnowmoney;
            sale_payWay.viptypeid = model.viptypeid;
            sale_payWay.voucher = model.voucher;
            // A zero face value falls back to the rramt just computed, so in the example above
            // faceamt becomes 82.
            sale_payWay.faceamt = model.faceamt == 0 ? sale_payWay.rramt : model.faceamt;
            //微信支付相关记录 微信流水号 微信退货流水号 微信商家实例号
            sale_payWay.wxtrade = model.wxtrade;
            sale_payWay.wxrefund = model.wxrefund;
            sale_payWay.wxclientid = model.wxclientid;
            //基础字段
            sale_payWay.status = (int)Status.Valid;
            // Audit fields come from the logged-in user, and both timestamps are taken when the
            // line is created, not when the ticket is saved.
            sale_payWay.createid = CommBusiness.systemParam.SysUserModel.userid;
            sale_payWay.createname = CommBusiness.systemParam.SysUserModel.name;
            sale_payWay.operid = CommBusiness.systemParam.SysUserModel.userid;
            sale_payWay.opername = CommBusiness.systemParam.SysUserModel.name;
            sale_payWay.createtime = CommBusiness.GetNow();
            sale_payWay.updatetime = CommBusiness.GetNow();
            // 会员优惠信息
            sale_payWay.vipFavourableDto = model.vipFavourableDto;
            sale_payWay.paystatus = (int)EnumOrderPayStatus.Paid;
            sale_payWay.remark = model.payremark;
            sale_payWay.machno = CommBusiness.MachNo;
            sale_payWay.clienttype = "POS";

            // 押金抵用相关信息
            sale_payWay.depositonlyid = model.depositonlyid;

            // 充送金额
            sale_payWay.subsidyqty = model.subsidyqty;
            sale_payWay.subsidyamt = model.subsidyamt;

            // The terminal serial number is recorded only for lines that carry a wxtrade value and
            // only when the payment platform is not xft.
            if (!string.IsNullOrWhiteSpace(model.wxtrade) && CommBusiness.PaymentPlat != EnumPaymentPlatForm.xft)
            {
                sale_payWay.terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }

            // 如果是抖音支付
            if(model.payid == Constants.PAY_DOUYIN)
            {
                // Douyin lines are marked as already confirmed online at the moment they are
                // added.
                sale_payWay.onlinepayokflag = 1;
            }
            // 插入列表
            salePaywayDtos.Add(sale_payWay);
            // The argument collection itself is changed; callers holding it see the new line
            // whether or not they use the return value.
            return salePaywayDtos;
        }

        /// <summary>
        /// 支付方式金额计算
        /// 
        /// </summary>
        /// <param name="master"></param>
        /// <param name="payway"></param>
        /// <param name="payamount"></param>
        /// <returns></returns>
        public t_sale_master_tmpDto PayCalculation(t_sale_master_tmpDto master, t_bi_paywayDto payway, decimal payamount)
        {
            // A zero or negative amount leaves the master untouched. With master.rate 0.9, a
            // tender of 100 adds 90 to master.payment.
            if (payamount > 0)
            {
                // 支付金额(转换为本位币)
                master.payment += payamount * master.rate;
                // 找零 找零 = 实付 - 总应付
                if (master.ShowPayment > master.Showamt && payway.changeflag == 1)
                {
                    
                    // Change is the raw tender minus ShowDueinamt, without applying master.rate.
                    // When ShowDueinamt is 82, a tender of 100 sets changeamt to 18. If the method
                    // gives no change, or ShowPayment does not exceed Showamt, changeamt keeps
                    // whatever value earlier calls left.
                    master.changeamt = payamount - master.ShowDueinamt;
                }
            }

            return master;
        }

        /// <summary>
        /// 保存支付信息
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <param name="paywaylist"></param>
        public bool SavePayInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_detail_tmpDto> detailList,
                                ObservableCollection<t_sale_paywayDto> paywaylist)
        {
            // 为空则记录日志后返回相关信息
            if (master == null)
            {
                // A null master returns false straight away, before any stamping or writing.
                return false;
            }

            var sw = new Stopwatch();
            sw.Start();


            Log4NetService.NotesToFile(master.billno + "@保存单据之前检查是否加入抹零处理放在@@SavePayInfo@@" + master.saleid);

            // 处理支付
            master.updatetime = CommBusiness.GetNow();
            // 添加收银员记录
            master.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            // The cashier is always overwritten with the user logged in now, whoever opened the
            // ticket.
            master.cashname = CommBusiness.systemParam.SysUserModel.name;
            // 状态改为上传未完成
            master.upflag = (int)DataStatus.ToBeUploaded;

            // 如果存在抹零支付方式则累计抹零金额
            if (paywaylist.Where(a => a.payid == Constants.PAY_REMOVE).Count() > 0)
            {
                // roundamt is replaced, not added to, with the sum of rramt over all PAY_REMOVE
                // lines; two such lines of 0.3 and 0.2 give 0.5. This runs before
                // ForeignCurrencySettlementAutoAdjust, so any PAY_REMOVE line that method adds
                // later is not counted in roundamt.
                master.roundamt = paywaylist.Where(a => a.payid == Constants.PAY_REMOVE).ToList().Sum(b => b.rramt);
            }

            // 判断如果是入账就变正常
            if (master.amt >= 0)
            {
                // A non-negative amount turns a Deduction ticket into Normal and leaves any other
                // opertype unchanged. A negative amount keeps Deduction.
                master.opertype = master.opertype == (int)Opertype.Deduction ? (int)Opertype.Normal : master.opertype;
            }

            #region 生成订单号取号
            // 如果开启语音呼叫并且是外卖或外带则生成快速取餐编码
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch == ((int)EnumOpenStatus.Open).ToString() && master.billflag == (int)billflag.Normal && master.tablenobyinput != 1)
            {
                // Because && binds tighter than ||, this reads as "WM is supported and this is a
                // WM ticket" or "WC is supported and this is a WC ticket". Tickets with
                // tablenobyinput 1 get no fast take code.
                if ((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("1") && master.billtype == 1) ||
                    CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("3") && master.billtype == 3)
                {
                    new SaleTakeBusiness().SetFastTakeCode(master);
                }
            }
            #endregion

            #region 处理子单
            // 处理赠菜子单
            // 2.子单
            List<t_sale_cook_tmpDto> saleCookList = new List<t_sale_cook_tmpDto>();
            // Every detail and every cook line gets a fresh updatetime. The cook lists are
            // flattened into one list so they can be written in a single call further down.
            foreach (var detail in detailList)
            {
                detail.updatetime = CommBusiness.GetNow();
                if (detail.cooklist != null)
                {
                    saleCookList.AddRange(detail.cooklist);
                }
            }
            foreach (var cook in saleCookList)
            {
                cook.updatetime = CommBusiness.GetNow();
            }
            #endregion

            #region 处理主单
            // Writes run in this order: master, details, cook lines, payment lines, pickup record.
            // The method returns false at the first failure, and rows already written by earlier
            // steps are left as they are.
            if (!saleMasterBusiness.RepalceMaster(master))
            {
                Log4NetService.NotesToFile(master.billno + "，sales_master" + "写入失败");
                return false;
            }
            #endregion

            #region 处理子单
            // 写入小票详单
            if (detailList != null)
            {
                Log4NetService.NotesToFile(master.billno + "，子表写入条数：" + detailList.Count().ToString() + "，应收金额：" + detailList.Sum(a => a.rramt).ToString());
                // Points are calculated before InsertDetail so that whatever CalcPoint sets on the
                // rows is stored. It receives a copy of the payment lines taken before the
                // foreign-currency balancing line exists.
                saleDetailBusiness.CalcPoint(master, ref detailList, paywaylist.ToList());
                if (!saleDetailBusiness.InsertDetail(detailList, master))
                {
                    Log4NetService.NotesToFile(master.billno + "，子表写入失败");
                    return false;
                }
            }
            #endregion

            #region 处理赠菜子单
            // 写入小票赠菜详单
            Log4NetService.NotesToFile(master.billno + "，赠菜子表:" + saleCookList.Count().ToString());
            // Called even when no detail has cook lines, in which case it receives an empty list.
            if (!saleDetailBusiness.InsertDetailCook(saleCookList, master))
            {
                Log4NetService.NotesToFile(master.billno + "，赠菜子表写入失败");
                return false;
            }
            #endregion
            #region 小票支付方式
            // 如果是外汇结算自动调整，转换为本位币计算
            ForeignCurrencySettlementAutoAdjust(detailList, ref paywaylist);
            // The count logged here includes any balancing line the foreign-currency adjustment
            // has just added to paywaylist.
            Log4NetService.NotesToFile(master.billno + "，paywaylist：" + paywaylist.Count().ToString());
            // 写入子表小票支付方式
            if (!ReplacepaywaylistNew(paywaylist, master))
            {
                Log4NetService.NotesToFile(master.billno + "，支付方式写入失败");
                return false;
            }
            #endregion

            #region 取餐单
            // 如果开启语音呼叫并且是外卖或外带则处理取单记录
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch == ((int)EnumOpenStatus.Open).ToString() && master.billflag == (int)billflag.Normal)
            {
                // This check repeats the pickup conditions without the tablenobyinput 1 exclusion.
                // The inner test then writes a pickup record only for tickets with no table, a
                // take code and tablenobyinput other than 2.
                if ((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("1") && master.billtype == 1) ||
                    CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("3") && master.billtype == 3)
                {
                    // 外带及外卖主动生成订单无柜台操作将takecode转变成tableno
                    if (String.IsNullOrWhiteSpace(master.tableid) && !String.IsNullOrWhiteSpace(master.takecode) && master.tablenobyinput != 2)
                    {
                        t_sale_takeDto saletakeModel = saleTakeBusiness.NewSaleTake(master);
                        // A failed pickup insert only skips the log line; the save still reports
                        // success.
                        if (saleTakeBusiness.InsertSaleTake(saletakeModel))
                        {
                            Log4NetService.NotesToFile(master.billno + "，取单号已处理" + saletakeModel.flowno);

                        }

                    }

                }
            }

            #endregion

            sw.Stop();
            Log4NetService.NotesToFile(string.Format("billno：{0},小票主表子表业务直到保存到本地数据库用时{1}ms", master.billno, sw.ElapsedMilliseconds));


            return true;
        }

        /// <summary>
        /// Runs only when at least one payment line has a positive rate other than 1. It compares
        /// the sum of payment rramt with the sum of detail rramt, both already in base currency. If
        /// they differ, it appends a PAY_REMOVE line for the difference so the two totals match. It
        /// receives the list by ref but changes the same collection in place.
        /// </summary>
        public void ForeignCurrencySettlementAutoAdjust(ObservableCollection<t_sale_detail_tmpDto> detailList, ref ObservableCollection<t_sale_paywayDto> payList)
        {
            // 如果没有使用外汇
            if (payList == null || payList.Where(c => c.rate != 1 && c.rate > 0).Count() <= 0)
            {
                return;
            }

            if (detailList == null)
            {
                return;
            }

            // Example: details summing to 100 and payment lines summing to 99.98 produce a
            // balancing line with rramt 0.02. Payments summing to 100.05 produce rramt -0.05.
            decimal payAmount = payList.Sum(a => a.rramt);
            decimal goodsAmount = detailList.Sum(a => a.rramt);

            //如果支付金额不等于本位币金额，则强制转换为本位币结算（此为终极判断，不可更改）
            if (payAmount != goodsAmount)
            {
                t_sale_paywayDto model = new t_sale_paywayDto();
                // Reading payList[0] cannot fail here, because the check above found at least one
                // line. The ticket and store keys are copied from that first line.
                model.saleid = payList[0].saleid;
                model.spid = payList[0].spid;
                model.sid = payList[0].sid;
                model.payid = Constants.PAY_REMOVE;
                model.payname = "强制转换";
                // The line carries only rramt, with payamt 0 and rate 1. Status, user and time
                // fields stay at their defaults.
                model.payamt = 0;
                model.rate = 1;
                model.rramt = Math.Round(goodsAmount - payAmount, 6);

                payList.Add(model);
            }
        }

        /// <summary>
        /// 替换销售单支付方式
        /// </summary>
        /// <param name="paywaylist"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        public bool ReplacepaywaylistNew(ObservableCollection<t_sale_paywayDto> paywaylist, t_sale_master_tmpDto master)
        {
            // Replaces every stored payment line of the ticket with the lines passed in. The
            // delete and all inserts share one transaction, so saving the same ticket again leaves
            // exactly the given lines. Returns true only after commit.
            var sw = new Stopwatch();
            sw.Start();

            bool success = false;
            // 删除
            string sql = @" DELETE FROM t_sale_payway WHERE spid = @spid AND sid=@sid AND saleid = @saleid";
            // 插入
            string insertSql = @"INSERT INTO t_sale_payway(id,spid,sid,saleid,payid,payname,payamt,rate,rramt,changeamt,vipid,vipno,vipname,voucher,faceamt,
                        wxtrade,wxrefund,wxclientid,vipnowmoney,status,createtime,lastupdate,createid,
                        createname,operid,opername,paystatus,remark ,terminalsn,machno,timestamp,depositonlyid)
                        VALUES (@id,@spid,@sid,@saleid,@payid,@payname,@payamt,@rate,@rramt,@changeamt,@vipid,@vipno,@vipname,@voucher,@faceamt,
                        @wxtrade,@wxrefund,@wxclientid,@vipnowmoney,@status,@createtime,@lastupdate,@createid,@createname,@operid,
                        @opername,@paystatus,@remark,@terminalsn,@machno,@timestamp,@depositonlyid)";

            try
            {
                // Uses the shared connection from DbHelper rather than opening a new one, and this
                // method does not dispose it.
                SQLiteConnection conn = SeviceLayer.DbService.DbHelper.getConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    using (var tran = conn.BeginTransaction())
                    {
                        try
                        {
                            cmd.Transaction = tran;
                            cmd.CommandText = sql;
                            // The delete is keyed by the master's spid, sid and saleid, not by the
                            // values on the individual lines.
                            cmd.Parameters.AddWithValue("@spid", master.spid);
                            cmd.Parameters.AddWithValue("@sid", master.sid);
                            cmd.Parameters.AddWithValue("@saleid", master.saleid);
                            cmd.ExecuteNonQuery();

                            // The same command object is reused for every insert. Clearing its
                            // parameters below removes the delete's parameters and the previous
                            // line's parameters before each new row.
                            cmd.CommandText = insertSql;
                            foreach (var pay in paywaylist)
                            {
                                // Only these columns are stored. Fields such as subsidyamt,
                                // onlinepayokflag and clienttype that InsertSalePaywayDto sets are
                                // not part of this insert. id is passed as null, spid and sid fall
                                // back to the current store when they are 0, and machno is always
                                // this machine's number, not the value on the line.
                                SQLiteParameter[] parameters =
                                        {
                                        new SQLiteParameter("@id", null),
                                        new SQLiteParameter("@spid", pay.spid==0 ? CommBusiness.GetSPID(): pay.spid),
                                        new SQLiteParameter("@sid", pay.sid==0 ? CommBusiness.GetSID():pay.sid),
                                        new SQLiteParameter("@saleid",pay.saleid),
                                        new SQLiteParameter("@payid",pay.payid),
                                        new SQLiteParameter("@payname",pay.payname),
                                        new SQLiteParameter("@payamt",pay.payamt),
                                        new SQLiteParameter("@rate",pay.rate),
                                        new SQLiteParameter("@rramt",pay.rramt),
                                        new SQLiteParameter("@changeamt",pay.changeamt),
                                        new SQLiteParameter("@vipid",pay.vipid),
                                        new SQLiteParameter("@vipno",pay.vipno),
                                        new SQLiteParameter("@vipname",pay.vipname),

                                        new SQLiteParameter("@voucher",pay.voucher),
                                        new SQLiteParameter("@faceamt",pay.faceamt),
                                        new SQLiteParameter("@wxtrade",pay.wxtrade),
                                        new SQLiteParameter("@wxrefund",pay.wxrefund),
                                        new SQLiteParameter("@wxclientid",pay.wxclientid),
                                        new SQLiteParameter("@vipnowmoney",pay.vipnowmoney),
                                        new SQLiteParameter("@status",pay.status),
                                        new SQLiteParameter("@createtime",pay.createtime),
                                        new SQLiteParameter("@lastupdate",CommBusiness.GetNowMilliSecond()),
                                        new SQLiteParameter("@createid",pay.createid),
                                        new SQLiteParameter("@createname",pay.createname),
                                        new SQLiteParameter("@operid",pay.operid),
                                        new SQLiteParameter("@opername",pay.opername),
                                        new SQLiteParameter("@paystatus",pay.paystatus),
                                        new SQLiteParameter("@remark",pay.remark),
                                        new SQLiteParameter("@terminalsn",pay.terminalsn),
                                        new SQLiteParameter("@machno",CommBusiness.MachNo),
                                        new SQLiteParameter("@timestamp",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")),
                                        new SQLiteParameter("@depositonlyid", pay.depositonlyid)
                                        };
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddRange(parameters);
                                cmd.ExecuteNonQuery();
                            }

                            // Any exception from the delete or from any insert skips the commit
                            // and goes to the rollback below, so a partial set of lines is never
                            // committed.
                            tran.Commit();
                            Log4NetService.NotesToFile(master.billno + "，支付插入成功");
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            success = false;
                            Log4NetService.NotesToFile(master.billno + " " + ex.ToString());
                        }
                    }
                }
                sw.Stop();
                Log4NetService.NotesToFile(string.Format("billno：{0},支付方式插入用时{1}ms", master.billno, sw.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                // The outer catch covers failures before the transaction exists, such as opening
                // the connection or beginning the transaction. success then stays false.
                Log4NetService.NotesToFile("@ReplacepaywaylistNew@" + ex.ToString());
            }

            return success;
        }
        #region 挂单分支（暂不用）

        /// <summary>
        /// 查询支付方式
        /// </summary>
        /// <param name="payid">支付方式ID</param>
        /// <returns></returns>
        public t_bi_paywayDto QueryPayway(string payid)
        {
            // Matches on payid among Valid rows of the store group only, with no stopflag or
            // fuseflag filter, so stopped methods are still found. What happens when nothing
            // matches depends on the ORM's Single.
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_bi_payway>();
            return DtoMapper.Convert<t_bi_payway, t_bi_paywayDto>(query.Where(a => a.spid == CommBusiness.SPID &&
                        a.payid == payid && a.status == (int)Status.Valid).Single());
        }
        /// <summary>
        /// 查询会员储值付款方式
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryMemberAddMoneyPaywayList()
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_bi_payway>();
            // Same shape as QueryPaywayList, but selects methods marked for member top-ups
            // (rechargeflag 1) instead of fuseflag.
            List<t_bi_payway> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.rechargeflag == 1
                                           && a.stopflag == 0 && a.status == (int)Status.Valid).Select().ToList();
            if (dblist != null)
            {

                List<t_bi_paywayDto> modelList = DtoMapper.Convert<List<t_bi_payway>,
                                     List<t_bi_paywayDto>>(dblist).OrderBy(c => c.isort).ToList();
                return modelList;
            }


            return null;
        }

        /// <summary>
        /// 查询押金支付方式
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryDepositPaywayList()
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_bi_payway>();
            // Selects methods flagged for deposits (depositflag 1), sorted by isort.
            List<t_bi_payway> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.depositflag == 1
                                           && a.stopflag == 0 && a.status == (int)Status.Valid).Select().ToList();
            if (dblist != null)
            {
                List<t_bi_paywayDto> modelList = DtoMapper.Convert<List<t_bi_payway>,
                                     List<t_bi_paywayDto>>(dblist).OrderBy(c => c.isort).ToList();
                return modelList;
            }

            return null;
        }

        /// <summary>
        /// 获取单据支付方式
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_payway> GetSalePaywayList(string saleid)
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_payway>();
            // Returns the raw database entities rather than DTOs, unlike QuerySalePaywayList,
            // which uses the same filter.
            var dblist = query.Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID && a.saleid == saleid).Select().ToList();

            if (dblist != null)
            {
                return dblist;
            }
            return null;
        }

        /// <summary>
        /// 获取单据外卖外带流水
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_takeout_flow> GetSaleTakeOutFlowList(string saleid)
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_takeout_flow>();
            // Same SPID, SID and saleid filter, applied to the takeout flow table.
            var dblist = query.Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID && a.saleid == saleid).Select().ToList();

            if (dblist != null)
            {
                return dblist;
            }
            return null;
        }
        #endregion 挂单分支

        #region 写换新（2022-4-21）

        #region 线上挂账

        /// <summary>
        /// 保存支付方式
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="detailList"></param>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        public BusinessResult SavePayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist)
        {
            // Copies each payment line into an open-tab record with a new onlyid, the tab id,
            // status 1, current user and millisecond timestamps, and Paid status.
            List<t_sale_payway_fornowDto> list = new List<t_sale_payway_fornowDto>();
            foreach (var item in paywaylist)
            {
                var model = DtoMapper.Convert<t_sale_paywayDto, t_sale_payway_fornowDto>(item);
                model.onlyid = CommBusiness.GetPrimaryID();
                model.fornowid = fornowid;
                model.status = 1;
                model.createid = CommBusiness.systemParam.SysUserModel.userid;
                model.createname = CommBusiness.systemParam.SysUserModel.name;
                model.createtime = CommBusiness.GetNowMilliSecond();
                model.operid = CommBusiness.systemParam.SysUserModel.userid;
                model.opername = CommBusiness.systemParam.SysUserModel.name;
                model.updatetime = CommBusiness.GetNowMilliSecond();
                model.paystatus = (int)EnumOrderPayStatus.Paid;
                list.Add(model);
            }

            // 组合订单明细信息
            List<Dictionary<object, object>> OrderList = new List<Dictionary<object, object>>();
            // Captures saleid, onlyid, rrprice, discount and rramt of each covered order line.
            // InsertPayawyFornow later uses the onlyid values to tag those detail rows with the
            // tab id.
            if (detailList.Count > 0)
            {
                foreach (var item in detailList)
                {
                    Dictionary<object, object> tempDic = new Dictionary<object, object>();
                    tempDic.Add("saleid", item.saleid);
                    tempDic.Add("onlyid", item.onlyid);
                    tempDic.Add("rrprice", item.rrprice);
                    tempDic.Add("discount", item.discount);
                    tempDic.Add("rramt", item.rramt);
                    OrderList.Add(tempDic);
                }

                // The JSON snapshot goes only on the first record. InsertPayawyFornow reads it
                // from index 0 alone. With no detail lines, no record carries a snapshot.
                if (list.Count > 0)
                    list[0].list = JsonConvert.SerializeObject(OrderList);
            }

            // The save is handed to HostTablePayTmpBusiness's InsertPayawyFornow, not this class's
            // method of the same name, with true as its final argument.
            return new HostTablePayTmpBusiness().InsertPayawyFornow(master, fornowid, list, true);
        }

        /// <summary>
        /// 插入支付方式
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool reAutoFlag = false)
        {
            // In one transaction on a fresh SQLite connection, it replaces the tab's payment
            // records for this ticket and tags the covered detail rows with fornowid. reAutoFlag
            // false allows up to five retries on SQLite errors; true makes a single attempt.
            string msg = "";
            var sw = new Stopwatch();
            sw.Start();
            var modelList = new List<t_sale_payway_fornow>();
            foreach (var model in paywaylist)
            {
                modelList.Add(DtoMapper.Convert<t_sale_payway_fornowDto, t_sale_payway_fornow>(model));
            }

            // 提取挂账支付方式订单列表中
            string orderDetail = "";
            // Only the first record's list is read. Indexing [0] assumes paywaylist has at least
            // one record.
            if (!string.IsNullOrWhiteSpace(paywaylist[0]?.list))
            {
                var orderDetailList = JsonConvert.DeserializeObject<List<Dictionary<object, object>>>(paywaylist[0]?.list);
                foreach (var item in orderDetailList)
                {
                    object tempObj = null;
                    item.TryGetValue("onlyid", out tempObj);
                    if (tempObj != null)
                    {
                        orderDetail += tempObj?.ToString() + ",";
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(orderDetail))
            {
                // Trims the trailing comma: onlyids A1 and B2 build "A1,B2," and then "A1,B2",
                // which splits into A1 and B2. With no snapshot the string stays empty, and Split
                // returns one empty entry.
                orderDetail = orderDetail.Substring(0, orderDetail.Length - 1);
            }
            string[] orderDetailOnlyCodeArr = orderDetail.Split(',');

            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            // A new connection per call keeps this transaction apart from the shared DbHelper
            // connection. The using block disposes it.
            dbContextBuilder.Connection = new SQLiteConnection(SeviceLayer.DbService.DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    dbContext.Open();
                    // 开始事务
                    dbContext.BeginTransaction();
                    // 先删再添
                    if (dbContext.From<t_sale_payway_fornow>().Exists(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && a.fornowid == fornowid))
                    {
                        // Delete runs only when matching rows exist, because a delete affecting 0
                        // rows counts as a failure and would roll back.
                        if (dbContext.From<t_sale_payway_fornow>().Where(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && a.fornowid == fornowid).Delete() <= 0)
                        {
                            dbContext.RollbackTransaction();
                            msg = "支付方式表账单号" + master.tablecode + "写入时删除支付方式失败";
                            Log4NetService.NotesToFile(msg);
                            return new BusinessResult(false, msg);
                        }
                    }
                    // Every record must be inserted: if the reported count differs from the list
                    // size, the whole transaction is rolled back.
                    if (dbContext.From<t_sale_payway_fornow>().Insert(modelList) != modelList.Count)
                    {
                        dbContext.RollbackTransaction();
                        msg = "支付方式表" + master.tablecode + "添加支付方式失败";
                        Log4NetService.NotesToFile(msg);
                        return new BusinessResult(false, msg);
                    }

                    //子单操作
                    if (dbContext.From<t_sale_detail_tmp>().Exists(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && orderDetailOnlyCodeArr.Contains(a.onlyid)))
                    {
                        // The Exists check means a ticket whose listed order lines are not in the
                        // detail table is not a failure. If matching rows exist but the update
                        // changes none, it rolls back.
                        if (dbContext.From<t_sale_detail_tmp>()
                            .Set(a => a.fornowid, fornowid, true)
                            .Where(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && orderDetailOnlyCodeArr.Contains(a.onlyid)).Update() <= 0)
                        {
                            dbContext.RollbackTransaction();
                            msg = "支付方式表" + master.tablecode + "修改挂账支付方式下的订单为已挂账失败";
                            Log4NetService.NotesToFile(msg);
                            return new BusinessResult(false, msg);
                        }
                    }

                    dbContext.CommitTransaction();
                    sw.Stop();
                    msg = String.Format("桌号：{0}，挂账单号：{1}，来源挂账ID：{2}，主单保存到支付方式挂账共用时：{3}ms", master.tablecode, master.saleid, fornowid, sw.ElapsedMilliseconds);
                    Log4NetService.NotesToFile(msg);
                    return new BusinessResult(true, msg);
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back first. SQLite errors, including busy errors,
                    // are retried when reAutoFlag is false; any other exception fails immediately.
                    dbContext.RollbackTransaction();
                    // 1.01允许重试（直接扔异常backflag不处理）
                    if (ex is SQLiteException || ex.Message.Contains("BusyException"))
                    {
                        if (!reAutoFlag)
                        {
                            // Each retry waits one second and calls this method again with
                            // reAutoFlag true, so retries never nest. Each retry opens its own
                            // connection and redoes the delete, insert and update from the start.
                            // The calling thread is blocked for up to about five seconds plus the
                            // attempts themselves.
                            int tryCount = 1;
                            for (; tryCount <= 5; tryCount++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile(String.Format("桌号：{0}，批量保存支付方式挂账共用入库,失败第{1}次重试", master.tablecode, tryCount));
                                if (InsertPayawyFornow(master, fornowid, paywaylist, true).Success)
                                {
                                    break;
                                }
                            }

                            // tryCount goes past 5 only if all five retries failed. A break leaves
                            // it at the attempt that succeeded.
                            if (tryCount > 5)
                            {
                                msg = "批量保存支付方式挂账共用入库桌台号" + master.tablecode + "重试失败:" + ex.Message;
                                Log4NetService.NotesToFile("支付方式表" + master.tablecode + "批量保存支付方式挂账共用入库失败" + ex.ToString());
                                return new BusinessResult(false, msg);
                            }
                            return new BusinessResult(true, msg);
                        }
                    }

                    // Also reached by a retry call (reAutoFlag true) whose SQLite error is not
                    // retried again.
                    msg = "支付表，桌号" + master.tablecode + ex.Message;
                    Log4NetService.NotesToFile("支付表" + master.tablecode + "共用保存失败" + ex.ToString());
                    return new BusinessResult(false, msg);
                }
            }

        }

        #endregion

        /// <summary>
        /// 清除暂存单: in one transaction removes the tab's payment records for this ticket and
        /// frees the detail rows that InsertPayawyFornow tagged with fornowid.
        /// </summary>
        public BusinessResult ReturnFornow(t_sale_master_tmpDto master, string fornowid, bool reAutoFlag = false)
        {
            string msg = "";
            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(SeviceLayer.DbService.DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    dbContext.Open();
                    dbContext.BeginTransaction();
                    dbContext.From<t_sale_payway_fornow>().Where(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && a.fornowid == fornowid).Delete();
                    dbContext.From<t_sale_detail_tmp>()
                        .Set(a => a.fornowid, "", true)
                        .Where(a => a.spid == master.spid && a.sid == master.sid && a.saleid == master.saleid && a.fornowid == fornowid).Update();
                    dbContext.CommitTransaction();
                    msg = String.Format("桌号：{0}，挂账单号：{1}，挂账ID：{2}，清除暂存单", master.tablecode, master.saleid, fornowid);
                    Log4NetService.NotesToFile(msg);
                    return new BusinessResult(true, msg);
                }
                catch (Exception ex)
                {
                    dbContext.RollbackTransaction();
                    msg = "支付表，桌号" + master.tablecode + ex.Message;
                    Log4NetService.NotesToFile("支付表" + master.tablecode + "清除暂存单失败" + ex.ToString());
                    return new BusinessResult(false, msg);
                }
            }
        }

        #region 线上挂账反结账
        /// <summary>
        /// 获取线上支付方式
        /// </summary>
        /// <returns></returns>
        public List<t_sale_payway_fornowDto> GetUploadSalePayFornowList()
        {
            // 暂时不用选checkout，否则出bug了 （未结账成功）
            // 因为如果upflag=-1，不upload
            string sql = string.Format(@"SELECT a.* FROM sale_payway_fornow a INNER JOIN (SELECT * FROM sale_master_fornow WHERE upflag=0 ) d ON 
a.spid = d.spid AND a.sid = d.sid AND a.saleid = d.saleid WHERE a.spid = {0} AND a.sid = {1} ", CommBusiness.GetSPID(), CommBusiness.GetSID());
            // Returns every open-tab payment row of this store whose tab master has upflag 0,
            // whatever the payment row's own upflag is. SPID and SID are formatted straight into
            // the SQL text.
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_sale_payway_fornowDto>(sql);
        }

        /// <summary>
        /// 更新线上支付方式上传标志(旧)
        /// </summary>
        /// <returns></returns>
        public bool UpdateSalePaywayFornowUpFlagBAK(string list)
        {
            // A null list is treated as empty. Each entry is replaced by its integer parse, and an
            // entry that does not parse becomes 0, so "5,x,7" becomes "5,0,7" in the IN clause.
            string[] idArr = (list ?? "").Split(',');
            for (int i = 0; i < idArr.Length; i++)
            {
                int tempInt = 0;
                int.TryParse(idArr[i], out tempInt);
                idArr[i] = tempInt.ToString();
            }
            string sql = string.Format(@"UPDATE sale_payway_fornow SET upflag = 1 WHERE id IN ({0})", string.Join(",", idArr));
            return SeviceLayer.DbService.DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 更新线上支付方式上传标志
        /// </summary>
        /// <param name="list">(1,2,3)</param>
        /// <param name="reAutoFlag">是否第二次重试</param>
        /// <returns></returns>
        public bool UpdateSalePaywayFornowUpFlag(string list, bool reAutoFlag = false)
        {
            // An empty or whitespace list returns false without touching the database.
            if (string.IsNullOrWhiteSpace(list))
            {
                return false;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Entries that do not parse become 0, as in the older variant, and are matched as id
            // 0.
            string[] uploadStrArr = list.Split(',');
            int[] upload = new int[uploadStrArr.Length];
            for (int i = 0; i < uploadStrArr.Length; i++)
            {
                int tempInt = 0;
                int.TryParse(uploadStrArr[i], out tempInt);
                upload[i] = tempInt;
            }

            DbContextBuilder dbContextBuilder = new DbContextBuilder();
            dbContextBuilder.Connection = new SQLiteConnection(SeviceLayer.DbService.DbHelper.getconStr());
            dbContextBuilder.DbContextType = DbContextType.SQLite;
            using (var dbContext = new DbContext(dbContextBuilder))
            {
                try
                {
                    dbContext.Open();
                    dbContext.BeginTransaction();

                    // The update runs only when at least one id matches, because an update of 0
                    // rows would count as failure.
                    if (dbContext.From<t_sale_payway_fornow>().Exists(a => upload.Contains(a.id)))
                    {
                        if (dbContext.From<t_sale_payway_fornow>().Set(a => a.upflag, (int)DataStatus.HaveBeenUploaded, true)
                            .Where(a => upload.Contains(a.id)).Update() <= 0)
                        {
                            dbContext.RollbackTransaction();
                            Log4NetService.NotesToFile("mysql_t_change_log挂账共用改上传标志失败");
                            return false;
                        }
                    }
                    // When no id matches, nothing is changed but the commit still happens and the
                    // method returns true.
                    dbContext.CommitTransaction();
                    sw.Stop();
                    Log4NetService.NotesToFile(String.Format("支付方式线上挂账反结账改上传标志用时{0}ms", sw.ElapsedMilliseconds));
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.RollbackTransaction();
                    // 1.01允许重试
                    if (ex is SQLiteException || ex.Message.Contains("BusyException"))
                    {
                        // Same retry scheme as InsertPayawyFornow: up to five one-second retries,
                        // each a fresh call with reAutoFlag true, returning true as soon as one
                        // succeeds.
                        if (!reAutoFlag)
                        {
                            int tryCount = 1;
                            for (; tryCount <= 5; tryCount++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile(String.Format("支付方式线上挂账反结账改上传标志第{0}次重试", tryCount));
                                if (UpdateSalePaywayFornowUpFlag(list, true))
                                {
                                    break;
                                };
                            }
                            if (tryCount > 5)
                            {
                                Log4NetService.NotesToFile("mysql_t_change_log挂账共用批量改上传标志异常" + ex.ToString());
                                return false;
                            }

                            return true;
                        }
                    }
                    Log4NetService.NotesToFile("mysql_t_change_log挂账共用改上传标志异常" + ex.ToString());
                    return false;
                }
            }

        }

        #endregion

        /// <summary>
        /// 取线上支付方式
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_payway_fornowDto> GetSalePaywayFornowList(string saleid)
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_sale_payway_fornow>();
            // Returns the open-tab payment rows of one ticket in this store as DTOs, in query
            // order.
            List<t_sale_payway_fornow> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.sid == CommBusiness.SID
                                                && a.saleid == saleid).Select().ToList();
            if (dblist != null)
            {
                List<t_sale_payway_fornowDto> modelList = DtoMapper.Convert<List<t_sale_payway_fornow>, List<t_sale_payway_fornowDto>>(dblist);
                return modelList;
            }
            return null;
        }

        /// <summary>
        /// 挂账支付方式转支付方式
        /// </summary>
        /// <returns></returns>
        public List<t_sale_paywayDto> ToSalePaywayList(List<t_sale_payway_fornowDto> list)
        {
            // A null input yields an empty list, not null.
            var payModelList = new List<t_sale_paywayDto>();
            if (list != null)
            {
                foreach (var fp in list)
                {
                    var payModel = DtoMapper.Convert<t_sale_payway_fornowDto, t_sale_paywayDto>(fp);
                    // id is reset to 0, and the lines are flagged as coming from a tab and as
                    // already confirmed online, so they go back in as ordinary paid lines.
                    payModel.id = 0;
                    payModel.fornowflag = 1;
                    payModel.onlinepayokflag = 1;
                    payModelList.Add(payModel);
                }
            }

            return payModelList;
        }
        #endregion

        #region 快捷付款
        /// <summary>
        /// 计算快捷付款金额（一致性、异常情况处理）
        /// </summary>
        /// <param name="totalAmt"></param>
        /// <returns></returns>
        public List<string> CalcFastPayAmount(decimal totalAmt)
        {
            // 待付金额向上五取十元金额
            decimal roundValue = totalAmt;
            // Suggests cash tenders: the amount itself plus rounded-up values, sorted ascending,
            // with duplicates removed. For 37: highValue is 100 and the candidates are 37, 100,
            // 40, 50, 100, 100, 57, 100. After sorting and removing duplicates the result is 37,
            // 40, 50, 57, 100.
            decimal highValue = 0;
            if (roundValue == 100)
            {
                highValue = 100;
            }
            else
            {
                // Next hundred above the amount, using truncating int division: 37 gives 100,
                // 137.5 gives 200, 200 gives 300. 100 alone is kept as 100. highValue fills every
                // slot that no rule below replaces.
                highValue = (((int)(roundValue / 100)) + 1) * 100;
            }

            decimal[] moneyArr = new decimal[] { roundValue, highValue, highValue, highValue, highValue, highValue, highValue, highValue };

            // The next multiple of 5 is offered only above 100: 137.5 gives 140. Below 100 this
            // slot stays at highValue.
            if (roundValue % 5 != 0 && roundValue > 100)
            {
                moneyArr[1] = (((int)((roundValue / 5) + 1)) * 5);
            }
            if (roundValue % 10 != 0)
            {
                // The next multiple of 10, 50 and 100 fill slots 2 to 4 when the amount is not
                // already one. 37 gives 40, 50 and 100.
                moneyArr[2] = (((int)((roundValue / 10) + 1)) * 10);
            }
            if (roundValue % 50 != 0)
            {
                moneyArr[3] = (((int)((roundValue / 50) + 1)) * 50);
            }
            if (roundValue % 100 != 0)
            {
                moneyArr[4] = (((int)((roundValue / 100) + 1)) * 100);
            }

            // An amount of exactly 10 also offers 20.
            if (roundValue == 10)
            {
                moneyArr[5] = 20;
            }

            // For amounts not a multiple of 5 below 50, a tender of 50 plus the units digit is
            // offered, so 37 gives 57. Between 50 and 100 it is 100 plus the units digit, so 73
            // gives 103.
            if (roundValue < 50)
            {
                if (roundValue % 5 != 0)
                {
                    moneyArr[6] = 50 + roundValue % 10;
                }
            }
            else if (roundValue < 100)
            {
                if (roundValue % 5 != 0)
                {
                    moneyArr[6] = 100 + roundValue % 10;
                }
            }


            // 升序排列
            for (int i = 0; i < moneyArr.Length; i++)
            {
                // Each outer pass swaps any smaller later element into position i, so the array
                // ends in ascending order.
                for (int j = i; j < moneyArr.Length - 1; j++)
                {
                    if (moneyArr[i] >= moneyArr[j + 1])
                    {
                        decimal temp = moneyArr[i];
                        moneyArr[i] = moneyArr[j + 1];
                        moneyArr[j + 1] = temp;
                    }
                }
            }
            List<string> resultList = new List<string>();
            // The largest candidate is kept for padding before duplicates are removed.
            decimal highOldAmount = moneyArr[moneyArr.Length - 1];
            for (int i = 0; i < moneyArr.Length; i++)
            {
                // Duplicates are detected by comparing string forms, so values that are equal but
                // print differently are both kept.
                if (string.IsNullOrWhiteSpace(resultList.FirstOrDefault(c => c == moneyArr[i].ToString())))
                {
                    resultList.Add(moneyArr[i].ToString());
                }
            }

            if (resultList.Count < 5)
            {
                // A short list is padded to five entries. For 10 the distinct values 10, 20, 50,
                // 100 become 10, 20, 50, 100, 100.
                for (int i = resultList.Count; i < 5; i++)
                {
                    resultList.Add(highOldAmount.ToString());
                }
            }

            return resultList;
        }
        #endregion

        /// <summary>
        /// 普通付款界面支付方式
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryGeneralPaywayList()
        {
            var query = SeviceLayer.DbService.DbHelper.DbContext.From<t_bi_payway>();
            // Uses the same base filter as QueryPaywayList, then narrows it to the methods shown
            // on the ordinary payment screen.
            List<t_bi_payway> dblist = query.Where(a => a.spid == CommBusiness.SPID && a.fuseflag == 1
            && a.stopflag == 0 && a.status == (int)Status.Valid).Select().ToList();
            if (dblist != null)
            {
                // Removal goes from the end so that RemoveAt does not shift entries not yet
                // checked.
                for (int i = dblist.Count - 1; i >= 0; i--)
                {
                    var item = dblist[i];
                    // A method is kept if its paytype is 2 or it is cash, bank card, WeChat,
                    // Alipay or member payment. All other methods are removed.
                    if (item.paytype != 2 &&
                        item.payid != Constants.PAY_CASH &&
                        item.payid != Constants.PAY_BANK &&
                        item.payid != Constants.PAY_WECHAT &&
                        item.payid != Constants.PAY_ALIPAY &&
                        item.payid != Constants.PAY_VIP)
                    {
                        dblist.RemoveAt(i);
                    }
                }

                List<t_bi_paywayDto> modelList = DtoMapper.Convert<List<t_bi_payway>, List<t_bi_paywayDto>>(dblist).OrderBy(c => c.isort).ToList();
                return modelList;
            }

            return null;
        }
    }
}
