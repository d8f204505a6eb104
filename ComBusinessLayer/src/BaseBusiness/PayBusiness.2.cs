/*
 * Handles the payment side of a sale on a point-of-sale client. It reads configured pay methods
 * and a bill's recorded payments from the local SQLite store, builds payment rows in memory and
 * saves a pre-settled bill. SavePayInfo is the main path: it stamps the bill header, writes the
 * header, detail lines and cooking notes through the sale business objects, balances
 * foreign-currency payments with ForeignCurrencySettlementAutoAdjust, then rewrites the bill's
 * payment rows in one transaction through ReplacepaywaylistNew. A second group handles payments
 * held against a bill under a fornowid: it packs them, inserts them while tagging the matching
 * detail lines, marks them uploaded and turns them back into settleable rows. Most queries filter
 * by the shared SPID and SID from CommBusiness, and CalcFastPayAmount proposes quick cash tender
 * amounts.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Dapper;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.PayModels;
using Newtonsoft.Json;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Keeps no state of its own besides the three sale business objects below. Most methods read
    /// the current store, machine and user from CommBusiness, so that context must be set before
    /// calling them.
    /// </summary>
    public class PayBusiness : IPayBusiness
    {
        /// <summary>
        /// Used by SavePayInfo to replace the bill header before any detail or payment rows are
        /// written.
        /// </summary>
        private ISaleMasterBusiness saleMasterBll = new SaleMasterBusiness();
        /// <summary>
        /// Used by SavePayInfo to compute points on the detail lines and to insert the detail lines
        /// and their cooking notes.
        /// </summary>
        private ISaleDetailBusiness saleDetailBll = new SaleDetailBusiness();
        /// <summary>
        /// Used by SavePayInfo to build and insert a pickup record for qualifying takeaway bills.
        /// </summary>
        private ISaleTakeBusiness saleTakeBll = new SaleTakeBusiness();

        /// <summary>
        /// 查询下拉支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryPaywayList()
        {
            // Only pay methods of the current SPID that are marked for use (fuseflag 1), not
            // stopped and available are offered. The list is sorted by isort after mapping to
            // DTOs.
            List<t_bi_payway> list = DbHelper.DbContext.From<t_bi_payway>()
                                .Where(t => t.spid == CommBusiness.SPID
                                    && t.fuseflag == 1
                                    && t.stopflag == 0
                                    && t.status == EnumStatus.Available).ToList();
            // An empty query result still passes this check and comes back as an empty sorted
            // list. Null is returned only when ToList itself yields null.
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_payway>, List<t_bi_paywayDto>>(list).OrderBy(c => c.isort).ToList();
            }
            return null;
        }

        /// <summary>
        /// 查询单据支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_sale_paywayDto> QuerySalePaywayList(string saleid)
        {
            // Rows are narrowed to the current SPID and SID as well as the saleid, so a saleid
            // from another store returns no rows.
            List<t_sale_payway> list = DbHelper.DbContext.From<t_sale_payway>()
                                .Where(t => t.spid == CommBusiness.SPID
                                    && t.sid == CommBusiness.SID
                                    && t.saleid == saleid).ToList();
            if (list != null)
            {
                // Unlike the pay method lists, no sort is applied, so rows keep the order the
                // query returns.
                return DtoMapper.Convert<List<t_sale_payway>, List<t_sale_paywayDto>>(list);                
            }
            return null;
        }

        /// <summary>
        /// 添加单据支付方式列表
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<t_sale_paywayDto> InsertSalePaywayDto(string saleid, t_bi_paywayDto model, decimal payamt,decimal changeamt, ObservableCollection<t_sale_paywayDto> salePaywayDtos)
        {
            // Builds one payment row from the chosen pay method and appends it to the caller's
            // collection. The same collection instance is returned, so callers see the new row
            // whether or not they use the return value.
            t_sale_paywayDto salePaywayDto = new t_sale_paywayDto();
            salePaywayDto.spid = CommBusiness.GetSPID();
            salePaywayDto.sid = CommBusiness.GetSID();
            salePaywayDto.saleid = saleid;
            // A missing or blank payid is stored as an empty string rather than null.
            salePaywayDto.payid = String.IsNullOrWhiteSpace(model.payid) ? "" : model.payid.ToString();  
            salePaywayDto.payname = model.name;           
            salePaywayDto.payamt = payamt;
            salePaywayDto.rate = model.rate;
            //这里的付款金额不再是实收了，因为修改为客户结的逻辑
            salePaywayDto.rramt = (payamt - changeamt) * model.rate;
            salePaywayDto.changeamt = changeamt;
            salePaywayDto.vipid = model.vipid;
            salePaywayDto.vipno = model.vipno;
            salePaywayDto.vipname = model.vipname;
            salePaywayDto.vipnowmoney = model.vipnowmoney;
            salePaywayDto.viptypeid = model.viptypeid;
            salePaywayDto.voucher = model.voucher;
            // When the pay method carries no face amount (0), the computed rramt is used instead.
            // In the first example above, faceamt becomes 80.
            salePaywayDto.faceamt = model.faceamt== 0 ? salePaywayDto.rramt : model.faceamt ;
            salePaywayDto.wxtrade = model.wxtrade;
            salePaywayDto.wxrefund = model.wxrefund;
            salePaywayDto.wxclientid = model.wxclientid;            
            salePaywayDto.status = EnumStatus.Available;
            salePaywayDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            salePaywayDto.createname = CommBusiness.systemParam.SysUserModel.name;
            salePaywayDto.operid = CommBusiness.systemParam.SysUserModel.userid;
            salePaywayDto.opername = CommBusiness.systemParam.SysUserModel.name;
            // Both timestamps come from separate GetNow calls, and ReplacepaywaylistNew later
            // overwrites updatetime with its own time when saving.
            salePaywayDto.createtime = CommBusiness.GetNow();
            salePaywayDto.updatetime = CommBusiness.GetNow();
            salePaywayDto.vipFavourableDto = model.vipFavourableDto;
            //银联支付状态
            salePaywayDto.paystatus = 1;            
            salePaywayDto.remark = model.payremark;
            salePaywayDto.machno = CommBusiness.MachNo;
            salePaywayDto.clienttype = CommBusiness.clientType; //客户端类型  pos收银机发送给服务器微信
            // The store's terminal serial number is recorded only when the row carries a wxtrade
            // value and the current payment platform is not AliPayScan.
            if(!string.IsNullOrWhiteSpace(model.wxtrade) && CommBusiness.PaymentPlat != EnumPaymentPlatForm.AliPayScan)
            {
                salePaywayDto.terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            salePaywayDtos.Add(salePaywayDto);
            return salePaywayDtos;
        }

        /// <summary>
        /// 支付方式的计算 
        /// </summary>
        /// <returns></returns>
        public t_sale_master_tmpDto PayCalculation(t_sale_master_tmpDto master, t_bi_paywayDto payway, decimal payamount)
        {
            // Only a positive amount changes the bill. A zero or negative amount returns the
            // master unchanged.
            if (payamount > 0)
            {
                // Payment accumulates across calls, scaled by the bill's own rate. For example,
                // two calls of 50 at rate 1 add 100 in total.
                master.payment += (payamount * master.rate);
                // Change is computed only when the displayed payment exceeds the displayed amount
                // and the pay method allows change. The tendered amount, not rate-scaled, minus
                // ShowDueinamt replaces any earlier changeamt; for example, 100 tendered against
                // 87 due gives 13.
                if (master.ShowPayment > master.Showamt && payway.changeflag == 1)
                {
                    master.changeamt = payamount - master.ShowDueinamt;
                }
            }

            return master;
        }

        /// <summary>
        /// 支付预结单
        /// </summary>
        /// <returns></returns>
        public bool SavePayInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_detail_tmpDto> detailList, ObservableCollection<t_sale_paywayDto> paywaylist)
        {
            // A null master returns false before anything is logged or written.
            if (master == null)
            {
                return false;
            }
            // Times the whole save; the elapsed milliseconds are logged only when every step
            // succeeds.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            SeviceLayer.Log4NetService.NotesToFile(master.billno + "支付预结单开始 " + master.saleid + ">>>>>>>>>>>>>>>1");
            master.updatetime = CommBusiness.GetNow();
            // The current logged-in user becomes the cashier; a null userid is stored as an empty
            // string.
            master.cashid = CommBusiness.systemParam.SysUserModel.userid == null ?"": CommBusiness.systemParam.SysUserModel.userid.ToString();
            master.cashname = CommBusiness.systemParam.SysUserModel.name;           
            // Clears upflag on the header before it is written.
            master.upflag = 0;
            // roundamt becomes the sum of rramt over all PAY_REMOVE rows; for example, rows of
            // -0.3 and -0.2 give -0.5. Without such rows roundamt keeps its previous value. This
            // runs before ForeignCurrencySettlementAutoAdjust, so a PAY_REMOVE row added there is
            // not counted here.
            if (paywaylist.Where(c => c.payid == Constants.PAY_REMOVE).Count() > 0)
            {
                master.roundamt = paywaylist.Where(a => a.payid == Constants.PAY_REMOVE).ToList().Sum(c => c.rramt);
            }
            // A bill with a non-negative amount is switched from Refund to Sale, and other
            // operation types are left alone. A negative amount keeps whatever operation type it
            // had.
            if (master.amt >= 0)
            {
                master.opertype = master.opertype == EnumOperType.Refund ? EnumOperType.Sale : master.opertype;
            }
            // Cooking notes from every detail line are gathered into one flat list so they can be
            // inserted in a single call after the details.
            List<t_sale_cook_tmpDto> cooklist = new List<t_sale_cook_tmpDto>();
            foreach (var detailDto in detailList)
            {
                detailDto.updatetime = CommBusiness.GetNow();
                //订单做法
                if (detailDto.cooklist != null)
                {
                    cooklist.AddRange(detailDto.cooklist);
                }
            }
            foreach (var dto in cooklist)
            {
                dto.updatetime = CommBusiness.GetNow();
            }

            // Steps run in a fixed order: header, details, cooking notes, payments. The first
            // failing step logs and returns false, and later steps do not run.
            if (!saleMasterBll.RepalceMaster(master))
            {
                SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 RepalceMaster 失败");

                return false;
            }
            if (detailList != null)
            {
                SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 正在保存明细 " +detailList.Count().ToString()  + " 条 共计： " + detailList.Sum(c=>c.qty).ToString());
                // Points are calculated on the detail lines, passed by ref, before they are
                // inserted. They use the payment list as it stands before the foreign-currency
                // balancing row is added.
                saleDetailBll.CalcPoint(master,ref detailList,paywaylist.ToList());
                if (!saleDetailBll.InsertDetail(detailList, master))
                {
                    SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 InsertDetail  失败");

                    return false;
                }
            }
            SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 正在保存做法 " + cooklist.Count().ToString() + " 条 ");
            // Called even when no line has cooking notes, so an empty list reaches
            // InsertDetailCook.
            if (!saleDetailBll.InsertDetailCook(cooklist, master))
            {
                SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 InsertDetailCook  失败");

                return false;
            }

            // Must run before ReplacepaywaylistNew so that any balancing row is saved with the
            // other payments. The row is added to the same collection the caller passed in.
            ForeignCurrencySettlementAutoAdjust(detailList, ref paywaylist);

            SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 正在保存支付方式 " + paywaylist.Count().ToString() + " 条 ");
            if (!ReplacepaywaylistNew(paywaylist, master))
            {
                SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 ReplacepaywaylistNew  失败");

                return false;
            }
            // A pickup record is made only when the pickup call switch is "1", billflag is 0 and
            // the bill type is enabled ("1" for OutDish, "3" for TakeOut). The bill must also have
            // no table but a take code. A failed pickup insert is not logged as an error and does
            // not change the true result.
            if (CommBusiness.voiceCallParamDto.PickupCallSwitch == "1" && master.billflag == 0)
            {
                if((CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("1")&& master.billtype == EnumBillType.OutDish) || (CommBusiness.voiceCallParamDto.SupportOrderTypes.Contains("3") && master.billtype == EnumBillType.TakeOut))
                {
                    if (string.IsNullOrWhiteSpace(master.tableid) && !string.IsNullOrWhiteSpace(master.takecode)) 
                    {
                        //创建取餐信息
                        var takeInfo = saleTakeBll.NewSaleTake(master);
                        if (saleTakeBll.InsertSaleTake(takeInfo))
                        {
                            SeviceLayer.Log4NetService.NotesToFile(master.billno + "保存预结单 生成取餐成功：" + takeInfo.flowno);
                        }
                    }                    
                }
            }
            sw.Stop();
            SeviceLayer.Log4NetService.NotesToFile(string.Format("{0} 保存预结单耗时：{1}",master.billno, sw.ElapsedMilliseconds));
            return true;
        }

        /// <summary>
        /// 自动处理外币结账调整支付
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="payList"></param>
        public void ForeignCurrencySettlementAutoAdjust(ObservableCollection<t_sale_detail_tmpDto> detailList, ref ObservableCollection<t_sale_paywayDto> payList)
        {
            // Nothing is adjusted for a null list or when no payment has a rate that is positive
            // and not 1, that is, when no foreign currency is involved.
            if (payList == null || payList.Where(c => c.rate != 1 && c.rate > 0).Count() <= 0)
            {
                return ;
            }
            // A null detail list also leaves the payments untouched.
            if(detailList == null)
            {
                return ;
            }

            // Compares the payments' rramt total with the detail lines' rramt total; any gap
            // becomes one extra balancing row.
            decimal payRRAmount = payList.Sum(c => c.rramt);//实收金额汇总

            decimal detailRRAmount = detailList.Sum(c => c.rramt);//账单实际金额汇总

            if(payRRAmount != detailRRAmount)
            {
                //不相等，支持公共支付方式。
                t_sale_paywayDto model = new t_sale_paywayDto();
                // Identity fields are copied from the first payment, which the earlier rate check
                // guarantees exists.
                model.saleid = payList[0].saleid;
                model.spid = payList[0].spid;
                model.sid = payList[0].sid;
                model.payid = Constants.PAY_REMOVE;           
                model.payname = "抹零";
                model.payamt = 0;
                model.rate = 1;
                //公共 特殊处理 始终用账单的-实收汇总来做支付方式里的公共 参与估清计算
                model.rramt = System.Math.Round(detailRRAmount - payRRAmount, 6);
                payList.Add(model);//直接添加一种公共支付方式到列表。
            }
        }

        /// <summary>
        /// 添加单据支付临时表
        /// </summary>
        /// <returns></returns>
        public bool ReplacepaywaylistNew(ObservableCollection<t_sale_paywayDto> paywaylist, t_sale_master_tmpDto master)
        {
            // Makes the stored payment rows for the bill exactly match the list: a delete and the
            // inserts run in one SQLite transaction. Any error rolls back to the previous rows and
            // returns false.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            bool ret = false;
            // The delete is scoped by the master's spid, sid and saleid. The insert statement is
            // reused for every row with fresh parameters.
            var delsql = string.Format(t_sale_paywayDal.DelListNewSql, master.spid, master.sid, master.saleid);
            var sql = t_sale_paywayDal.InsertListNewSql;
            try
            {
                // The connection comes from DbHelper.getConnection. Only the command and the
                // transaction are disposed in this method.
                SQLiteConnection conn = DbHelper.getConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction tran = conn.BeginTransaction()) //开启事物
                    {
                        try
                        {
                            cmd.Transaction = tran;
                            cmd.CommandText = delsql;
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = sql;
                            foreach (var paywaytmp in paywaylist)
                            {
                                // A spid or sid of 0 is replaced by the current value. updatetime
                                // is the current millisecond time, and machno and clienttype come
                                // from the current client rather than from the row.
                                SQLiteParameter[] paras = new SQLiteParameter[] {
                                    new SQLiteParameter("@id", null),
                                    new SQLiteParameter("@spid", (paywaytmp.spid == 0 ? CommBusiness.GetSPID() : paywaytmp.spid)),
                                    new SQLiteParameter("@sid", (paywaytmp.sid == 0 ? CommBusiness.GetSID() : paywaytmp.sid)),
                                    new SQLiteParameter("@saleid", paywaytmp.saleid),
                                    new SQLiteParameter("@payid", paywaytmp.payid),
                                    new SQLiteParameter("@payname", paywaytmp.payname),
                                    new SQLiteParameter("@payamt", paywaytmp.payamt),
                                    new SQLiteParameter("@rate", paywaytmp.rate),
                                    new SQLiteParameter("@rramt", paywaytmp.rramt),
                                    new SQLiteParameter("@changeamt", paywaytmp.changeamt),
                                    new SQLiteParameter("@vipid", paywaytmp.vipid),
                                    new SQLiteParameter("@vipno", paywaytmp.vipno),
                                    new SQLiteParameter("@vipname", paywaytmp.vipname),
                                    new SQLiteParameter("@voucher", paywaytmp.voucher),
                                    new SQLiteParameter("@faceamt", paywaytmp.faceamt),
                                    new SQLiteParameter("@wxtrade", paywaytmp.wxtrade),
                                    new SQLiteParameter("@wxrefund", paywaytmp.wxrefund),
                                    new SQLiteParameter("@wxclientid", paywaytmp.wxclientid),
                                    new SQLiteParameter("@vipnowmoney", paywaytmp.vipnowmoney),
                                    new SQLiteParameter("@status", paywaytmp.status),
                                    new SQLiteParameter("@createtime", paywaytmp.createtime),
                                    new SQLiteParameter("@updatetime", CommBusiness.GetNowMilliSecond()),
                                    new SQLiteParameter("@createid", paywaytmp.createid),
                                    new SQLiteParameter("@createname", paywaytmp.createname),
                                    new SQLiteParameter("@operid", paywaytmp.operid),
                                    new SQLiteParameter("@opername", paywaytmp.opername),
                                    new SQLiteParameter("@paystatus", paywaytmp.paystatus),
                                    new SQLiteParameter("@remark", paywaytmp.remark),
                                    new SQLiteParameter("@terminalsn", paywaytmp.terminalsn),                                   
                                    new SQLiteParameter("@machno", CommBusiness.MachNo),
                                    new SQLiteParameter("@clienttype", CommBusiness.clientType)
                                };

                                //3.对每一个参数赋值
                                cmd.Parameters.AddRange(paras);
                                //4.执行sql
                                cmd.ExecuteNonQuery();
                            }
                            
                            // Committed only after every row has been inserted, so a partial list
                            // is never kept.
                            tran.Commit();// 提交 事务
                            SeviceLayer.Log4NetService.NotesToFile(master.billno + "支付方式事务提交了");

                            ret = true;
                        }
                        catch (Exception ex)
                        {
                            // Any failure inside the transaction restores the rows that existed
                            // before the delete; the exception is logged and false is returned.
                            tran.Rollback();// 回滚事务
                         
                            ret = false;
                            SeviceLayer.Log4NetService.NotesToFile("回滚事务了 "+ex.ToString());
                        }
                    }            
                }
                sw.Stop();
                SeviceLayer.Log4NetService.NotesToFile(string.Format("{0} 保存预结单 支付方式 耗时：{1}", master.billno, sw.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                // Catches errors outside the inner transaction, such as getting the connection or
                // starting the transaction. ret stays false.
                SeviceLayer.Log4NetService.NotesToFile("连接 " + ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// 查询单条的支付方式信息
        /// </summary>
        /// <returns></returns>
        public t_bi_paywayDto QueryPayway(string payid)
        {

            // Looks up one available pay method by payid in the current SPID. Unlike
            // QueryPaywayList, it ignores the use and stop flags.
            return DtoMapper.Convert<t_bi_payway, t_bi_paywayDto>(DbHelper.DbContext.From<t_bi_payway>()
                                .Where(t => t.spid == CommBusiness.SPID && t.payid == payid && t.status == EnumStatus.Available).Single());
        }

        /// <summary>
        /// 查询会员充值的下拉支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryMemberAddMoneyPaywayList()
        {
            // Recharge pay methods are chosen by rechargeflag 1 instead of fuseflag, then sorted
            // by isort.
            List<t_bi_payway> list = DbHelper.DbContext.From<t_bi_payway>()
                                .Where(t => t.spid == CommBusiness.SPID
                                    && t.rechargeflag == 1                                  
                                    && t.stopflag == 0
                                    && t.status == EnumStatus.Available).ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_payway>, List<t_bi_paywayDto>>(list).OrderBy(c => c.isort).ToList();
            }
            return null;
        }

        /// <summary>
        /// 查询存酒的下拉支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_bi_paywayDto> QueryDepositPaywayList()
        {
            // Filters by rechargeflag in the same way as QueryMemberAddMoneyPaywayList and sorts
            // by isort.
            List<t_bi_payway> list = DbHelper.DbContext.From<t_bi_payway>()
                                .Where(t => t.spid == CommBusiness.SPID                                   
                                    && t.rechargeflag == 1
                                    && t.stopflag == 0
                                    && t.status == EnumStatus.Available).ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_bi_payway>, List<t_bi_paywayDto>>(list).OrderBy(c => c.isort).ToList();
            }
            return null;
        }

        /// <summary>
        /// 按单据号
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_payway> GetSalePaywayList(string saleid)
        {
            // Returns the stored entities without DTO mapping, filtered by current SPID, SID and
            // saleid.
            return DbHelper.DbContext.From<t_sale_payway>().Where(t => t.spid == CommBusiness.SPID
                                && t.sid == CommBusiness.SID
                                && t.saleid == saleid
                                ).ToList();
        }

        /// <summary>
        /// 按单据号
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_takeout_flow> GetSaleTakeOutFlowList(string saleid)
        {
            // Same filter as GetSalePaywayList, applied to the takeout flow rows of the bill.
            return DbHelper.DbContext.From<t_takeout_flow>().Where(t => t.spid == CommBusiness.SPID
                                && t.sid == CommBusiness.SID
                                && t.saleid == saleid
                                ).ToList();
        }

        #region  暂结

        /// <summary>
        /// 暂结挂单 事务上传
        /// </summary>
        /// <returns></returns>
        public BusinessResult SavePayawyFornow(t_sale_master_tmpDto master
            , string fornowid
            , List<t_sale_detail_tmpDto> detailList
            , ObservableCollection<t_sale_paywayDto> paywaylist)
        {
            // Each payment becomes a held row with a new onlyid, the given fornowid and fresh
            // creation and operator fields. paystatus is reset to 1.
            List<t_sale_payway_fornowDto> fornowlist = new List<t_sale_payway_fornowDto>();
            foreach (var paywaytmp in paywaylist)
            {
                t_sale_payway_fornowDto tmpDto = DtoMapper.Convert<t_sale_paywayDto, t_sale_payway_fornowDto>(paywaytmp);
                tmpDto.onlyid = CommBusiness.GetPrimaryID();
                tmpDto.fornowid = fornowid;
                tmpDto.status = EnumStatus.Available;
                tmpDto.createid = CommBusiness.systemParam.SysUserModel.userid;
                tmpDto.createname = CommBusiness.systemParam.SysUserModel.name;
                tmpDto.createtime = CommBusiness.GetNowMilliSecond();
                tmpDto.operid = CommBusiness.systemParam.SysUserModel.userid;
                tmpDto.opername = CommBusiness.systemParam.SysUserModel.name;
                tmpDto.updatetime = CommBusiness.GetNowMilliSecond();
                tmpDto.paystatus = 1;
                fornowlist.Add(tmpDto);
            }

            // Snapshots each detail line's saleid, onlyid, rrprice, discount and rramt as a
            // dictionary. InsertPayawyFornow later reads the onlyid values back to tag those
            // lines.
            List<Dictionary<object, object>> listDic = new List<Dictionary<object, object>>();
            if (detailList.Count > 0)
            {
                foreach (t_sale_detail_tmpDto detailMode in detailList)
                {
                    Dictionary<object, object> dic = new Dictionary<object, object>();
                    dic.Add("saleid", detailMode.saleid);
                    dic.Add("onlyid", detailMode.onlyid);
                    dic.Add("rrprice", detailMode.rrprice);
                    dic.Add("discount", detailMode.discount);
                    dic.Add("rramt", detailMode.rramt);
                    listDic.Add(dic);
                }
                // The JSON snapshot is stored only on the first held row. With no payments, the
                // snapshot is dropped.
                if (fornowlist.Count > 0)
                {
                    fornowlist[0].list = JsonConvert.SerializeObject(listDic);
                }
            }

            // The held rows are saved through HostTablePayTmpBusiness with reAutoFlag set to true.
            return ((IHostTablePayTmpBusiness)new HostTablePayTmpBusiness()).InsertPayawyFornow(master, fornowid, fornowlist, true);
        }


        /// <summary>
        /// 插入挂单支付临时表
        /// </summary>
        /// <returns></returns>
        private bool PayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist)
        {            
            // Same delete-then-insert transaction as ReplacepaywaylistNew, applied to the held
            // rows of one fornowid. spid and sid always come from the current context.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            bool ret = false;
            // The delete is also scoped by fornowid, so other held sets of the same bill stay in
            // place.
            var delsql = string.Format(t_sale_payway_fornowDal.DelListNewSql, CommBusiness.GetSPID(), CommBusiness.GetSID(), master.saleid, fornowid);
            var sql = t_sale_payway_fornowDal.InsertListNewSql;
            try
            {
                SQLiteConnection conn = DbHelper.getConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction tran = conn.BeginTransaction()) //开启事物
                    {
                        try
                        {
                            cmd.Transaction = tran;
                            cmd.CommandText = delsql;
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = sql;
                            foreach (var tmpDto in paywaylist)
                            {
                                SQLiteParameter[] paras = new SQLiteParameter[] {
                                    new SQLiteParameter("@id", null),
                                    new SQLiteParameter("@spid", CommBusiness.GetSPID()),
                                    new SQLiteParameter("@sid", CommBusiness.GetSID()),
                                    new SQLiteParameter("@saleid", tmpDto.saleid),
                                    new SQLiteParameter("@fornowid", tmpDto.fornowid),
                                    new SQLiteParameter("@payid", tmpDto.payid),
                                    new SQLiteParameter("@payname", tmpDto.payname),
                                    new SQLiteParameter("@payamt", tmpDto.payamt),
                                    new SQLiteParameter("@rate", tmpDto.rate),
                                    new SQLiteParameter("@rramt", tmpDto.rramt),
                                    new SQLiteParameter("@changeamt", tmpDto.changeamt),
                                    new SQLiteParameter("@vipid", tmpDto.vipid),
                                    new SQLiteParameter("@vipno", tmpDto.vipno),
                                    new SQLiteParameter("@vipname", tmpDto.vipname),
                                    new SQLiteParameter("@voucher", tmpDto.voucher),
                                    new SQLiteParameter("@faceamt", tmpDto.faceamt),
                                    new SQLiteParameter("@wxtrade", tmpDto.wxtrade),
                                    new SQLiteParameter("@wxrefund", tmpDto.wxrefund),
                                    new SQLiteParameter("@wxclientid", tmpDto.wxclientid),
                                    new SQLiteParameter("@vipnowmoney", tmpDto.vipnowmoney),
                                    new SQLiteParameter("@status", tmpDto.status),
                                    new SQLiteParameter("@createtime", tmpDto.createtime),
                                    new SQLiteParameter("@updatetime", CommBusiness.GetNowMilliSecond()),
                                    new SQLiteParameter("@createid", tmpDto.createid),
                                    new SQLiteParameter("@createname", tmpDto.createname),
                                    new SQLiteParameter("@operid", tmpDto.operid),
                                    new SQLiteParameter("@opername", tmpDto.opername),
                                    new SQLiteParameter("@list", tmpDto.list),
                                    new SQLiteParameter("@paystatus", tmpDto.paystatus),
                                    new SQLiteParameter("@remark", tmpDto.remark)
                                };
                                cmd.Parameters.AddRange(paras);
                                cmd.ExecuteNonQuery();
                            }
                            tran.Commit();// 提交 事务

                            SeviceLayer.Log4NetService.NotesToFile(master.billno + "支付方式 事务 提交了");

                            ret = true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();// 回滚事务
                            ret = false;
                            SeviceLayer.Log4NetService.NotesToFile(master.billno + "支付方式回滚事务了 " + ex.ToString());
                        }
                    }
                }
                sw.Stop();
                SeviceLayer.Log4NetService.NotesToFile(string.Format("{0} 支付方式 耗时：{1}", master.billno, sw.ElapsedMilliseconds));
            }
            catch(Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("支付方式 连接 " + ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// 事务批量插入
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <param name="paywaylist"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public BusinessResult InsertPayawyFornow(t_sale_master_tmpDto master, string fornowid, List<t_sale_payway_fornowDto> paywaylist, bool reAutoFlag = false)
        {
            // Opens its own SQLite connection from the connection string. In one transaction it
            // replaces the held rows for this bill and fornowid, then tags the matching detail
            // lines with fornowid.
            string msg = "";
            Stopwatch sw = new Stopwatch();
            sw.Start();

            var paywaySelectlist = DtoMapper.Convert < List<t_sale_payway_fornowDto>, List<t_sale_payway_fornow>>(paywaylist);

            string detailidlist = "";
            // The list needs at least one element: detail ids are read only from the JSON on its
            // first row.
            if (!string.IsNullOrWhiteSpace(paywaylist[0]?.list))
            {
                var listDic = JsonConvert.DeserializeObject<List<Dictionary<object, object>>>(paywaylist[0]?.list);
                foreach (var dic in listDic)
                {
                    object onlyid = null;
                    dic.TryGetValue("onlyid", out onlyid);
                    if (onlyid != null)
                    {
                        // Builds a comma-separated id list, for example "a1,b2,", which the trim
                        // below turns into "a1,b2".
                        detailidlist = detailidlist + (onlyid != null ? onlyid.ToString() : null) + ",";
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(detailidlist))
            {
                detailidlist = detailidlist.Substring(0, detailidlist.Length - 1);
            }
            // With no ids, detailIdArray holds a single empty string.
            var detailIdArray = detailidlist.Split(',');

            var con = new DbContextBuilder();
            con.Connection = new SQLiteConnection(DbHelper.getconStr());
            con.DbContextType = DbContextType.SQLite;
            using (DbContext conn = new DbContext(con))
            {
                try
                {
                    conn.Open();
                    conn.BeginTransaction();
                    // Rows are deleted only if some exist. If existing rows are found but none are
                    // deleted, the whole transaction is rolled back.
                    if (conn.From<t_sale_payway_fornow>().Exists(t => t.spid == master.spid && t.sid == master.sid && t.saleid == master.saleid && t.fornowid == fornowid))
                    {
                        if (conn.From<t_sale_payway_fornow>().Where(t => t.spid == master.spid && t.sid == master.sid && t.saleid == master.saleid && t.fornowid == fornowid).Delete() <= 0)
                        {
                            conn.RollbackTransaction();

                            msg = "删挂单 支付方式记录 失败 " + master.tablecode;

                            SeviceLayer.Log4NetService.NotesToFile(msg);
                            return new BusinessResult(false, msg);
                        }
                    }
                    // Every row must be inserted; a count that differs from the list size rolls
                    // back the transaction.
                    if (conn.From<t_sale_payway_fornow>().Insert(paywaySelectlist) != paywaySelectlist.Count)
                    {
                        conn.RollbackTransaction();

                        msg = "插入挂单支付方式记录 失败 " + master.tablecode;

                        SeviceLayer.Log4NetService.NotesToFile(msg);
                        return new BusinessResult(false, msg);
                    }
                    
                    // Detail lines are tagged only if any match. Finding matches but updating none
                    // rolls back the delete and the insert as well.
                    if (conn.From<t_sale_detail_tmp>().Exists(t => t.spid == master.spid && t.sid == master.sid && t.saleid == master.saleid && detailIdArray.Contains(t.onlyid)))
                    {
                        if (conn.From<t_sale_detail_tmp>().Set(c=>c.fornowid , fornowid, true).Where(t => t.spid == master.spid && t.sid == master.sid && t.saleid == master.saleid && detailIdArray.Contains(t.onlyid)).Update() <= 0)
                        {
                            conn.RollbackTransaction();

                            msg = "更新已挂单挂账的账单 失败 " + master.tablecode;

                            SeviceLayer.Log4NetService.NotesToFile(msg);
                            return new BusinessResult(false, msg);
                        }
                    }
                 
                    conn.CommitTransaction();
                    sw.Stop();
                    // On success the message names the table, bill, fornowid and the elapsed
                    // milliseconds.
                    msg = string.Format("挂单支付方式 {0} {1} {2} 耗时： " + sw.ElapsedMilliseconds, master.tablecode, master.saleid, fornowid);
                    SeviceLayer.Log4NetService.NotesToFile(msg);
                    return new BusinessResult(true, msg);
                }
                catch (Exception ex)
                {
                    // Rolls back first. A SQLiteException or a message containing "RELEASE" is
                    // retried up to five times, one second apart, by calling this method again
                    // with reAutoFlag true, so retries never start their own retry loops.
                    conn.RollbackTransaction();

                    if ((ex is SQLiteException) || ex.Message.Contains("RELEASE"))
                    {
                        if (!reAutoFlag)
                        {
                            int reTryTimes = 1;
                            for (; reTryTimes <= 5; reTryTimes++)
                            {
                                System.Threading.Thread.Sleep(1000);

                                SeviceLayer.Log4NetService.NotesToFile(string.Format("挂单支付方式事物 上传 {0} 失败 正在重试第 {1} 次", master.tablecode, reTryTimes));
                                if (this.InsertPayawyFornow(master, fornowid, paywaylist,true).Success)
                                {
                                    break;
                                }
                            }

                            // The loop leaves reTryTimes at 6 only when all five retries fail; a
                            // successful retry breaks out earlier and success is returned.
                            if (reTryTimes > 5)
                            {
                                msg = "挂单支付方式事物 上传 " + master.tablecode + " 失败次数过多当前跳过 " + ex.Message;
                                SeviceLayer.Log4NetService.NotesToFile("挂单支付方式事物 上传 " + master.tablecode + " 失败次数过多 当前挂单支付方式跳过 " + ex.ToString());

                                return new BusinessResult(false, msg);
                            }
                            return new BusinessResult(true, msg);
                        }
                    }

                    // Other errors, and any error during a retry call, end here as a failure
                    // carrying the exception message.
                    msg = "挂单 支付方式 事物 上传 " + master.tablecode + " 请联系相关人员 " + ex.Message;
                    SeviceLayer.Log4NetService.NotesToFile("挂单 支付方式 事物 上传 " + master.tablecode + " 请联系相关人员 " + ex.ToString());

                    return new BusinessResult(false, msg);
                }
            }
        }

        /// <summary>
        /// 查询要上传的挂单支付方式列表
        /// </summary>
        /// <returns></returns>
        public List<t_sale_payway_fornowDto> GetUploadSalePayFornowList()
        {
            // Selects the held rows to upload using UploadListSql filled with the current SPID and
            // SID.
            string sql = string.Format(t_sale_payway_fornowDal.UploadListSql,CommBusiness.GetSPID(), CommBusiness.GetSID());

            return DbHelper.ExecuteList<t_sale_payway_fornowDto>(sql);
        }

        /// <summary>
        /// 上传成功后更改为已上传
        /// </summary>
        /// <returns></returns>
        public bool UpdateSalePaywayFornowUpFlagBAK(string list)
        {
            // The id list is placed into UpdateUpFlagSql as text and run without a transaction.
            string sql = string.Format(t_sale_payway_fornowDal.UpdateUpFlagSql, list);

            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 事务更新
        /// </summary>
        /// <param name="list"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public bool UpdateSalePaywayFornowUpFlag(string list, bool reAutoFlag = false)
        {
            // Transactional form that sets upflag to 1 on the held rows whose ids are listed. A
            // blank list returns false at once.
            Stopwatch sw = new Stopwatch();

            if (string.IsNullOrWhiteSpace(list))
            {
                return false;
            }

            sw.Start();

            // Ids that do not parse become 0; for example, "12,x,15" gives [12,0,15].
            var ids = list.Split(',');
            int[] Idarray = new int[ids.Length];
            for(int m=0;m<ids.Length;m++)
            {
                int Id = 0;
                int.TryParse(ids[m], out Id);
                Idarray[m] = Id;
            }          

            var con = new DbContextBuilder();
            con.Connection = new SQLiteConnection(DbHelper.getconStr());
            con.DbContextType = DbContextType.SQLite;
            using (DbContext conn = new DbContext(con))
            {
                try
                {
                    conn.Open();
                    conn.BeginTransaction();
                    // When no listed id exists, nothing is updated and the commit still returns
                    // true.
                    if (conn.From<t_sale_payway_fornow>().Exists(t => Idarray.Contains(t.id)))
                    {
                        if (conn.From<t_sale_payway_fornow>().Set(c => c.upflag, 1, true).Where(t=> Idarray.Contains(t.id)).Update() <= 0)
                        {
                            conn.RollbackTransaction();

                            string errlog = "更新失败";

                            SeviceLayer.Log4NetService.NotesToFile(errlog);

                            return false;
                        }
                    }               

                    conn.CommitTransaction();

                    sw.Stop();
                    SeviceLayer.Log4NetService.NotesToFile(string.Format("挂单支付方式 事务 更新上传标志成功耗时 {0} ：ms", sw.ElapsedMilliseconds));

                    return true;
                }
                catch (Exception ex)
                {
                    conn.RollbackTransaction();

                    // Retries up to five times, as in InsertPayawyFornow. Each retry passes
                    // reAutoFlag true so that it does not retry again.
                    if ((ex is SQLiteException) || ex.Message.Contains("RELEASE"))
                    {
                        if (!reAutoFlag)
                        {
                            int reTryTimes = 1;
                            for (; reTryTimes <= 5; reTryTimes++)
                            {
                                System.Threading.Thread.Sleep(1000);

                                SeviceLayer.Log4NetService.NotesToFile(string.Format("挂单支付方式事物 上传修改标志失败 正在重试第 {0} 次", reTryTimes));
                                if (this.UpdateSalePaywayFornowUpFlag(list, true))
                                {
                                    break;
                                }
                            }

                            if (reTryTimes > 5)
                            {
                                string errlog = "挂单支付方式事物 上传标志修改 失败次数过多当前挂单跳过 " + ex.Message;
                                SeviceLayer.Log4NetService.NotesToFile("挂单支付方式事物 上传标志修改 失败次数过多 当前跳过 " + ex.ToString());
                                return false;
                            }
                            return true;
                        }
                    }

                    string errlog1 = "挂单支付方式 事物 上传标志修改 请联系相关人员 " + ex.Message;
                    SeviceLayer.Log4NetService.NotesToFile("挂单支付方式 事物 上传标志修改 请联系相关人员 " + ex.ToString());

                    return false;
                }
            }
        }

        /// <summary>
        /// 根据预结单单号 查询挂单支付方式
        /// </summary>
        /// <returns></returns>
        public List<t_sale_payway_fornowDto> GetSalePaywayFornowList(string saleid)
        {
            // Returns the held payments of a bill for the current SPID and SID as DTOs.
            var result = DbHelper.DbContext.From<t_sale_payway_fornow>().Where(t => t.spid == CommBusiness.SPID
            && t.sid == CommBusiness.SID
            && t.saleid == saleid
            ).ToList();

            if (result != null)
            {
                return DtoMapper.Convert<List<t_sale_payway_fornow>, List<t_sale_payway_fornowDto>>(result).ToList();
            }
            return null;
        }

        /// <summary>
        /// 数据转为可结账的
        /// </summary>
        /// <returns></returns>
        public List<t_sale_paywayDto> ToSalePaywayList(List<t_sale_payway_fornowDto> list)
        {            
            // Turns held rows back into payment rows for settlement; a null input gives an empty
            // list.
            List<t_sale_paywayDto> paywayList = new List<t_sale_paywayDto>();
            
            if (list != null)
            {
                foreach (var item in list)
                {
                    t_sale_paywayDto tmpDto = DtoMapper.Convert<t_sale_payway_fornowDto, t_sale_paywayDto>(item);
                    // id is reset to 0 and each row is marked with fornowflag 1. onlinepayokflag 1
                    // treats any online payment on the row as already done.
                    tmpDto.id = 0;
                    tmpDto.fornowflag = 1;
                    //复位支付
                    tmpDto.onlinepayokflag = 1;
                    paywayList.Add(tmpDto);
                }
            }

            return paywayList;
        }
        #endregion
        /// <summary>
        /// 按总金额计算确认金额
        /// </summary>
        /// <param name="totalAmt"></param>
        /// <returns></returns>
        public List<string> CalcFastPayAmount(decimal totalAmt)
        {
            // Proposes quick tender amounts for a total. It fills an eight-slot array, sorts it,
            // drops duplicates and returns at least five strings.
            decimal amt = totalAmt;

            decimal defaultAmt = 0;
            // The default is the next multiple of 100 above the total, except exactly 100. For
            // example, 37 gives 100 and 250 gives 300.
            if (amt == 100)
            {
                defaultAmt = 100;
            }
            else
            {
                defaultAmt = (decimal)((int)(amt / 100) + 1) * 100;
            }
            decimal[] array = new decimal[]{
                amt,
                defaultAmt,defaultAmt,defaultAmt,defaultAmt,defaultAmt,defaultAmt,defaultAmt
            };
            //非整数
            if(amt % 5 != 0 && amt > 100)
            {
                // Totals above 100 that are not multiples of 5 round up to the next 5; for
                // example, 123 gives 125.
                array[1] = (decimal)((int)(amt / 5) + 1) * 5;
            }
            //抹零
            if (amt % 10 != 0)
            {
                // Rounds up to the next 10, 50 and 100 in slots 2 to 4. For 37 these give 40, 50
                // and 100.
                array[2] = (decimal)((int)(amt / 10) + 1) * 10;
            }
            //抹零
            if (amt % 50 != 0)
            {
                array[3] = (decimal)((int)(amt / 50) + 1) * 50;
            }
            //抹零
            if (amt % 100 != 0)
            {
                array[4] = (decimal)((int)(amt / 100) + 1) * 100;
            }
            //20
            if(amt == 10)
            {
                array[5] = 20;
            }

            //小于50时整数
            if (amt < 50)
            {
                if (amt % 5 != 0)
                {
                    // Below 50, a total that is not a multiple of 5 also gets 50 plus its last
                    // digit, so 37 gives 57. Totals between 50 and 100 get 100 plus the last
                    // digit.
                    array[6] = 50 + amt % 10;
                }
            }
            else if (amt < 100)
            {
                if (amt % 5 != 0)
                {
                    array[6] = 100 + amt % 10;
                }
            }

            // Each pass swaps smaller later values into position i, so the array ends in ascending
            // order. For 37, [37,100,40,50,100,100,57,100] becomes [37,40,50,57,100,100,100,100].
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = i; j < array.Length - 1; j++)
                {
                    if (array[i] >= array[(j + 1)])
                    {
                        decimal t = array[i];array[i] = array[j + 1];array[j + 1] = t;
                    }
                }
            }
            List<string> list = new List<string>();
            // The largest value is kept as padding for short lists.
            decimal defaultValue = array[array.Length - 1];
            //去重
            for (int i = 0; i < array.Length; i++)
            {
                // Duplicates are removed by comparing string forms, keeping the first occurrence
                // in ascending order. The 37 example yields "37","40","50","57","100".
                if (string.IsNullOrWhiteSpace(list.FirstOrDefault(c=>c == array[i].ToString())))
                {
                    list.Add(array[i].ToString());
                }
            }
            //5个
            if (list.Count < 5)
            {
                // Fewer than five values are padded with the largest. A total of exactly 100
                // yields five "100" strings, while lists longer than five are returned whole.
                for (int j = list.Count; j < 5; j++)
                {
                    list.Add(defaultValue.ToString());
                }
            }
            return list;
        }
    }
}
