/*
 * Reads and maintains a till's handover records in the local SQLite database, filtered to the
 * current shop by CommBusiness.SPID and SID. Handover and detail rows are read through the shared
 * DbHelper.DbContext and mapped to DTOs with DtoMapper, and uploaded handovers are flagged by flow
 * id. The printed type totals for one typeflag are replaced by delete-then-insert on a private
 * connection in one transaction, with a bounded retry on SQLite errors. The remaining queries
 * aggregate gifted products, pick deposit rows and sum the outstanding deposit for an operator's
 * login-to-logout window.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// Returns detail rows whose flowid is in a comma-separated list; items are neither trimmed
        /// nor unquoted here, so "a, b" looks up " b". A null argument throws on Split, and the
        /// result is null only when Select yields null, otherwise a mapped list that may be empty.
        /// </summary>
        public List<t_sale_jkd_detailDto> GetUpLoadHandOverDetails(string fowids)
        {
            string[] flowids = fowids.Split(',');

            var jkdDetailList = DbHelper.DbContext.From<t_sale_jkd_detail>().Where(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && flowids.Contains(n.flowid)).Select()?.ToList();
            if (jkdDetailList != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(jkdDetailList);
            }

            return null;
        }

        /// <summary>
        /// Sets upflag = 1 on every handover whose flowid is in the list; the ids travel as one
        /// array parameter rather than being spliced into the SQL text, which is why quoted input
        /// is unquoted first.
        /// </summary>
        public void UpdateHandOverUpflag(string list)
        {
            var param = new { flowids = SplitFlowIds(list) };

            // The returned rows are enumerated and discarded; only the update matters.
            DbHelper.DbContext.Query<int>("update t_sale_jkd set upflag = 1 where flowid in @flowids", param).ToList();
        }

        /// <summary>
        /// Accepts bare or single-quoted ids: "'A1', B2,,'O''K'" gives A1, B2 and O'K, since each
        /// item is trimmed, one pair of outer quotes is stripped, doubled quotes collapse to one
        /// and empty items are dropped. A null list yields an empty array.
        /// </summary>
        private static string[] SplitFlowIds(string list)
        {
            return (list ?? string.Empty).Split(',')
                .Select(s => s.Trim())
                .Select(s => s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'") ? s.Substring(1, s.Length - 2).Replace("''", "'") : s)
                .Where(s => s.Length > 0)
                .ToArray();
        }

        /// <summary>
        /// Only handovers with status 1 for the current shop are listed; a null return follows the
        /// same rule as the detail lookups.
        /// </summary>
        public List<t_sale_jkdDto> GetSaleJKDList()
        {
            var saleJkdList = DbHelper.DbContext.From<t_sale_jkd>().Where(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && n.status == 1).Select()?.ToList();
            if (saleJkdList != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd>, List<t_sale_jkdDto>>(saleJkdList);
            }

            return null;
        }

        /// <summary>
        /// Exact match on a single flowid, unlike GetUpLoadHandOverDetails, which takes a list.
        /// </summary>
        public List<t_sale_jkd_detailDto> GetSaleJKDDetailList(string flowid)
        {
            var saleJkdDetailList = DbHelper.DbContext.From<t_sale_jkd_detail>().Where(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && n.flowid == flowid).Select()?.ToList();
            if (saleJkdDetailList != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(saleJkdDetailList);
            }

            return null;
        }

        /// <summary>
        /// 采用事务插入解款类型汇总表数据
        /// </summary>
        public BusinessResult SetHandOverTypeSet(int typeflag, List<t_type_handover_prnDto> setList, bool reAutoFlag = false)
        {
            // Stays empty unless set just before a return, so a retry that succeeds normally
            // returns true with empty text rather than the inner call's message.
            string returnMsg = "";

            Stopwatch watch = new Stopwatch();
            watch.Start();

            //临时对象
            List<t_type_handover_prn> insertSetList = DtoMapper.Convert<List<t_type_handover_prnDto>, List<t_type_handover_prn>>(setList);

            // A fresh connection, not the shared DbHelper.DbContext, so the transaction covers
            // only this call and is released by the using block.
            var dbcb = new DbContextBuilder
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = Dapper.DbContextType.Sqlite
            };

            using (var db = new DbContext(dbcb))
            {                
                try
                {
                    db.Open();
                    db.BeginTransaction();

                    //先删除已上传的数据
                    if (db.From<t_type_handover_prn>().Exists(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && n.typeflag == typeflag))
                    {
                        // The Exists check comes first because Delete returns 0 when nothing
                        // matched; without it a typeflag with no earlier rows would be reported as
                        // a delete failure. All rows for this shop and typeflag go, so the insert
                        // replaces the whole set.
                        if (db.From<t_type_handover_prn>().Where(n => n.spid == CommBusiness.SPID && n.sid == CommBusiness.SID && n.typeflag == typeflag).Delete() <= 0)
                        {
                            db.RollbackTransaction();
                            returnMsg = string.Format("上传解款类型打印合计表时删除{0}的记录失败, 请重新操作.", typeflag);
                            Log4NetService.NotesToFile(returnMsg);
                            return new BusinessResult(false, returnMsg);
                        }
                    }

                    //再插入记录
                    if (insertSetList.Count > 0)
                    {
                        // Any count short of the list size rolls back and leaves the old rows in
                        // place. An empty setList skips the insert, so the commit only clears the
                        // typeflag.
                        if(db.From<t_type_handover_prn>().Insert(insertSetList) != insertSetList.Count)
                        {
                            db.RollbackTransaction();
                            returnMsg = string.Format("上传解款类型打印合计表时插入{0}的记录失败, 请重新操作.", typeflag);
                            Log4NetService.NotesToFile(returnMsg);
                            return new BusinessResult(false, returnMsg);
                        }
                    }


                    db.CommitTransaction();

                    watch.Stop();

                    returnMsg = string.Format("上传解款类型打印合计表时成功插入{0}的记录, 用时:{1}", typeflag, watch.ElapsedMilliseconds);
                    Log4NetService.NotesToFile(returnMsg);

                    return new BusinessResult(true, returnMsg);
                }
                catch (Exception ex)
                {
                    // This attempt's changes are discarded before any retry opens its own
                    // connection.
                    db.RollbackTransaction();

                    // Any SQLiteException, not only a busy one, takes the retry path.
                    if (ex is SQLiteException || ex.Message.Contains("[SQLITE_BUSY]"))
                    {
                        // Nested calls pass true, so only the outermost call loops, and an error
                        // inside a retry falls through to the failure result below instead of
                        // retrying again.
                        if (!reAutoFlag)
                        {
                            int i = 1;
                            // Up to five retries, each after a one-second pause, so the worst case
                            // waits about five seconds beyond the first attempt.
                            for (; i <= 5; i++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile(string.Format("重新尝试插入优惠券打印表时{0}的记录-{1}.", typeflag, i));
                                if (SetHandOverTypeSet(typeflag, setList, true).Success) break;
                            }

                            // i reaches 6 only when no retry succeeded; a success breaks out with
                            // i at 5 or less.
                            if(i > 5)
                            {
                                returnMsg = string.Format("上传解款类型打印合计表时插入{0}时失败, 请重新操作1{1}.", typeflag, ex.Message);
                                Log4NetService.NotesToFile(string.Format("上传解款类型打印合计表时插入{0}时失败, 请重新操作1{1}.", typeflag, ex.ToString()));
                                return new BusinessResult(false, returnMsg);
                            }

                            return new BusinessResult(true, returnMsg);
                        }
                    }

                    // Reached for non-SQLite errors and for any error inside a retry call.
                    returnMsg = string.Format("上传解款类型打印合计表时插入{0}时失败, 请重新操作2{1}.", typeflag, ex.Message);
                    Log4NetService.NotesToFile(string.Format("上传解款类型打印合计表时插入{0}时失败, 请重新操作2{1}.", typeflag, ex.ToString()));
                    return new BusinessResult(false, returnMsg);
                }
            }

        }

        /// <summary>
        /// Combines gifted-product totals from handover details (by enddate) and from non-refunded
        /// sale details (by createtime) within the operator's login-to-logout window, both bounds
        /// inclusive. union all does not merge the sources, so one product can come back as two
        /// rows.
        /// </summary>
        public List<HandOverProTypeDto> GetJKDPresentProductDataList(t_sale_jkdDto jkdDto)
        {
            // itype is a group key, so each group is wholly itype 2 or not: an itype 2 group with
            // billnum 3 and 2 yields billnum 0, saleamt 0 and exbillnum 5, while other groups keep
            // their counts in billnum and saleamt with exbillnum 0.
            string sql = "select a.itype, a.giveproductid as pid, b.pname," +
                "sum(case when a.itype=2 then 0 else a.billnum end) as billnum, a.saleprice, " +
                "sum(case when a.itype=2 then 0 else a.saleamt end) as saleamt, cast(sum(case when a.itype=2 then a.billnum else 0 end) as decimal(18,0)) as exbillnum " +
                "from t_sale_jkd_detail_product a INNER JOIN t_productInfo b on a.spid = b.spid and a.sid = b.sid and a.giveproductid = b.pid " +
                "where a.useflag = 1 and a.uf_logid is null and a.spid = @spid and a.sid = @sid and a.operid = @operid and a.enddate >= @logintime and a.enddate <= @logouttime ";


            // The group by closes the first select before union all appends the second, whose
            // column list matches so the results line up.
            sql += string.Format("group by a.itype, a.giveproductid, b.pname, a.saleprice union all ");

            sql += "select a.itype, a.giveproductid as pid, b.pname, " +
                            "sum(case when a.itype=2 then 0 else a.billnum end) as billnum, a.saleprice, " +
                            "sum(case when a.itype=2 then 0 else a.saleamt end) as saleamt, cast(sum(case when a.itype=2 then a.billnum else 0 end) as decimal(18,0)) as exbillnum " +
                            "from t_sale_tran_detail_product a INNER JOIN t_productInfo b on a.spid = b.spid and a.sid = b.sid and a.giveproductid = b.pid " +
                            "where a.useflag = 1 and a.uf_logid is null and a.refundflag = 0 and a.spid = @spid and a.sid = @sid and a.operid = @operid and a.createtime >= @logintime and a.createtime <= @logouttime ";


            sql += string.Format("group by a.itype, a.giveproductid, b.pname, a.saleprice");

            // Shop ids come from CommBusiness.GetSPID and GetSID, the time bounds from the DTO's
            // formatted login and logout times.
            var param = new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat };

            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql, param).ToList();
        }

        /// <summary>
        /// Returns the operator's detail rows in the login window whose member has cartype 12 or
        /// whose itype is 3.
        /// </summary>
        public List<t_sale_jkd_detailDto> GetDepositDataList(t_sale_jkdDto jkdDto)
        {
            // When no member row matches, the subquery yields null and the comparison fails, so
            // such rows qualify only through itype 3.
            string sql = "select * from t_sale_jkd_detail where spid = @spid and sid = @sid and operid = @operid and logintime >= @logintime and logintime <= @logouttime and " +
                "(12 = (select cartype from t_memberInfo where spid = @spid and sid = @sid and memid = t_sale_jkd_detail.memid) or itype in (3)) ";

            var param = new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), operid = jkdDto.operid, logintime = jkdDto.logintimeFormat, logouttime = jkdDto.logouttimeFormat };

            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql, param).ToList();
        }

        /// <summary>
        /// Sums positive deposits with useflag 1, no uf_logid, upflag 1 and paystatus 0 or 1
        /// created up to logout, with no lower time bound, so earlier shifts count too. The shop
        /// comes from the DTO's spid and sid rather than CommBusiness.
        /// </summary>
        public decimal GetDepositRemAmt(t_sale_jkdDto jkdDto)
        {
            decimal depositremamt = 0;

            
            var param = new { spid = jkdDto.spid, sid = jkdDto.sid, logouttime = jkdDto.logouttimeFormat };

            // sum over no rows returns NULL, which arrives as null and leaves the result at 0.
            var depositSum = DbHelper.DbContext.Query<decimal?>("select sum(depositamt) from t_sale_jkd_detail where useflag = 1 and uf_logid is null " +
                "and spid = @spid and sid = @sid and createtime <= @logouttime and upflag = 1 and paystatus in (0,1) and depositamt > 0 ", param).FirstOrDefault();
            
            if (depositSum != null)
            {
                depositremamt = Convert.ToDecimal(depositSum);
            }

            return depositremamt;
        }
        
        /// <summary>
        /// 保存交班单
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <param name="jkdDetails"></param>
        /// <param name="reAutoFlag"></param>
        /// <returns></returns>
        public BusinessResult SaveHandOver(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails, bool reAutoFlag = false)
        {
            string error = "";
            t_sale_jkd sjkd;
            List<t_sale_jkd_detail> sjkdDetails;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();//  开始监视代码运行时间 
            sjkd = DtoMapper.Convert<t_sale_jkdDto, t_sale_jkd>(jkdDto);
            sjkdDetails = DtoMapper.Convert<List<t_sale_jkd_detailDto>, List<t_sale_jkd_detail>>(jkdDetails);
            using (DbContext context = new DbContext(new DbContextBuilder()
            {
                Connection = new SQLiteConnection(DbHelper.getconStr()),
                DbContextType = DbContextType.SQLite
            }))
            {
                try
                {
                    context.Open();
                    context.BeginTransaction();
                    if (context.From<t_sale_jkd>().Exists(c => c.spid == sjkd.spid
                      && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                      ))
                    {
                        if (context.From<t_sale_jkd>().Where(c => c.spid == sjkd.spid
                        && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                        , true).Delete() <= 0)
                        {
                            context.RollbackTransaction();
                            error = "交班主表删除委流水号" + jkdDto.flowid + "原数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }
                    if (context.From<t_sale_jkd>().Insert(sjkd) <= 0)
                    {
                        context.RollbackTransaction();
                        error = "交班主表新增流水号" + jkdDto.flowid + "新数据失败,保存交班单数据失败";
                        Log4NetService.NotesToFile(error);
                        return new BusinessResult(false, error);
                    }
                    if (context.From<t_sale_jkd_detail>().Exists(c => c.spid == sjkd.spid
                         && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                         ))
                    {
                        if (context.From<t_sale_jkd_detail>().Where(c => c.spid == sjkd.spid
                        && c.sid == sjkd.sid && c.flowid == sjkd.flowid
                        , true).Delete() <= 0)
                        {
                            context.RollbackTransaction();
                            error = "交班明细表删除委流水号" + jkdDto.flowid + "原数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }
                    if (sjkdDetails.Count > 0)
                    {
                        if (context.From<t_sale_jkd_detail>().Insert(sjkdDetails) != sjkdDetails.Count)
                        {
                            context.RollbackTransaction();
                            error = "交班单明细新增流水号" + jkdDto.flowid + "新数据失败,保存交班单数据失败";
                            Log4NetService.NotesToFile(error);
                            return new BusinessResult(false, error);
                        }
                    }

                    context.CommitTransaction();
                    stopwatch.Stop();
                    error = $@"成功:交班流水号{jkdDto.flowno},{jkdDto.flowid},记录,执行时间:{stopwatch.ElapsedMilliseconds}ms";
                    Log4NetService.NotesToFile(error);
                    return new BusinessResult(true, error);
                }
                catch (Exception ex)
                {
                    context.RollbackTransaction();
                    if (ex is SQLiteException || ex.Message.Contains("database is locked"))
                    {
                        if (!reAutoFlag)
                        {
                            int i = 1;
                            for (; i <= 5; i++)
                            {
                                Thread.Sleep(1000);
                                Log4NetService.NotesToFile($@"保存交班数据已重试{jkdDto.flowid}第{i}次,");
                                if (SaveHandOver(jkdDto, jkdDetails, true).Success)
                                {
                                    break;
                                }
                            }
                            if (i > 5)
                            {
                                error = "交班单数据写入失败:流水号" + jkdDto.flowid + ex.Message;
                                Log4NetService.NotesToFile("交班单数据,相同单据重试写入失败流水号:" + jkdDto.flowid + ex.ToString());
                                return new BusinessResult(false, error);
                            }
                            return new BusinessResult(true, error);
                        }
                    }
                    error = "交班单数据写入失败:流水号" + jkdDto.flowid + ex.Message;
                    Log4NetService.NotesToFile("交班单数据写入失败:流水号" + jkdDto.flowid + ex.ToString());
                    return new BusinessResult(false, error);
                }

            }

        }
        /// <summary>
        /// 查询上报数据(交班单数据)
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkdDto> GetUpLoadHandOver()
        {
            var list = DbHelper.DbContext.From<t_sale_jkd>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID
                       && c.status == 1
                        && c.upflag == 0, true).Select()?.ToList();
            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_jkd>, List<t_sale_jkdDto>>(list);
            }
            return null;
        }
    }
}
