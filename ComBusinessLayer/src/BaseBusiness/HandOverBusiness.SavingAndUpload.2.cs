/*
 * Reads settled shift records (t_sale_jkd) and their detail rows from the local SQLite database,
 * filtering by the SPID and SID held in CommBusiness, and maps the entity lists to DTOs through
 * DtoMapper. Upload flags are set in bulk with a parameterised IN list. Print settings for one
 * printer type are replaced inside a single transaction, delete then insert, and the whole call is
 * retried up to five times when SQLite fails. The gift, deposit and remaining-deposit queries take
 * the operator and time bounds from a t_sale_jkdDto supplied by the caller.
 */
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Grpc.Core;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using SeviceLayer.Http;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交班服务
    /// </summary>
    public class HandOverBusiness : IHandOverBusiness
    {
        /// <summary>
        /// 获取上传交班明细
        /// </summary>
        /// <param name="fowids">连单明细编号，多个用,分割</param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetUpLoadHandOverDetails(string fowids)
        {
            // Split keeps empty entries and surrounding spaces, so each id must match flowid
            // exactly; a null fowids throws here, unlike UpdateHandOverUpflag.
            string[] ids = fowids.Split(',');

            List<t_sale_jkd_detail> list = DbHelper.DbContext.From<t_sale_jkd_detail>()
                .Where(f => f.spid == CommBusiness.SPID && f.sid == CommBusiness.SID && ids.Contains(f.flowid)).Select()?.ToList();
            // Because of the ?. on Select, null is returned rather than an empty list when no list
            // comes back, so callers must handle both cases.
            if (list != null) return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(list);
            return null;
        }

        /// <summary>
        /// 修改交班状态
        /// </summary>
        /// <param name="list"></param>
        public void UpdateHandOverUpflag(string list)
        {
            // Input is normalised, e.g. "'a1', 'b2'," becomes [a1, b2]: each piece is trimmed of
            // spaces, then of quotes, and empty pieces are dropped, so null or empty input gives
            // an empty array.
            string[] ids = (list ?? string.Empty).Split(',')
                .Select(s => s.Trim().Trim('\''))
                .Where(s => s.Length > 0)
                .ToArray();
            DynamicParameters param = new DynamicParameters();
            for (int i = 0; i < ids.Length; i++)
            {
                // Each id gets its own parameter @id0, @id1, …, so the values are bound rather
                // than pasted into the SQL text.
                param.Add("id" + i, ids[i]);
            }
            // For two ids this yields "@id0,@id1"; with no ids the string is empty.
            string inList = string.Join(",", ids.Select((id, i) => "@id" + i));
            using (SQLiteConnection conn = new SQLiteConnection(DbHelper.getconStr()))
            {
                // Both {0} placeholders receive the same inList, so one parameter set binds every
                // @id in the statement; the subqueries only match rows still at upflag=0.
                conn.Execute(string.Format("update t_sale_jkd set upflag=1 where ormid in (select fowid from t_sale_jkd where flowid in ({0}) and upflag=0" +
                   " union select fowid from t_sale_jkd_detail where flowid in ({0}) and upflag=0)", inList), param);
            }
        }

        /// <summary>
        /// 获取已结账未交款连单
        /// </summary>
        /// <returns></returns>
        public List<t_sale_jkdDto> GetSaleJKDList()
        {
            // status == 1 selects shifts that are settled but not yet handed in; null is returned
            // when Select yields no list.
            List<t_sale_jkd> list = DbHelper.DbContext.From<t_sale_jkd>()
                .Where(f => f.spid == CommBusiness.SPID && f.sid == CommBusiness.SID && f.status == 1).Select()?.ToList();
            if (list != null) return DtoMapper.Convert<List<t_sale_jkd>, List<t_sale_jkdDto>>(list);
            return null;
        }

        /// <summary>
        /// 获取连单明细列表
        /// </summary>
        /// <param name="flowid"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetSaleJKDDetailList(string flowid)
        {
            List<t_sale_jkd_detail> list = DbHelper.DbContext.From<t_sale_jkd_detail>()
                 .Where(f => f.spid == CommBusiness.SPID && f.sid == CommBusiness.SID && f.flowid == flowid).Select()?.ToList();
            if (list != null) return DtoMapper.Convert<List<t_sale_jkd_detail>, List<t_sale_jkd_detailDto>>(list);
            return null;
        }

        /// <summary>
        /// 设置交班小票打印标记
        /// </summary>
        /// <param name="typeflag"></param>
        /// <param name="setList"></param>
        public BusinessResult SetHandOverTypeSet(int typeflag, List<t_type_handover_prnDto> setList, bool reAutoFlag = false)
        {
            string errMsg = "";
            //计时器，测试写入小票的耗时时间
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // The DTO list is mapped before the connection opens, while setList itself is passed
            // unchanged to each retry.
            List<t_type_handover_prn> list = DtoMapper.Convert<List<t_type_handover_prnDto>, List<t_type_handover_prn>>(setList);
            // A dedicated single-connection context keeps the existence check, delete and insert
            // on one connection inside one transaction, separate from the shared
            // DbHelper.DbContext.
            DbContextBuilder dbContext = new DbContextBuilder();
            dbContext.Connection = new SQLiteConnection(DbHelper.getconStr());
            dbContext.DbContextType = DbContextType.SingleConnection;
            // 数据库会话上下文对象
            using (DbContext dbCon = new DbContext(dbContext))
            {
                try
                {
                    dbCon.Open();
                    dbCon.BeginTransaction();
                    // Deleting only when rows exist lets a zero delete count be treated as a
                    // failure: if rows were found but none were removed, the transaction is rolled
                    // back.
                    if (dbCon.From<t_type_handover_prn>()
                        .Exists(f => f.spid == CommBusiness.SPID && f.sid == CommBusiness.SID && f.typeflag == typeflag))
                    {
                        if (dbCon.From<t_type_handover_prn>()
                       .Where(f => f.spid == CommBusiness.SPID && f.sid == CommBusiness.SID && f.typeflag == typeflag).Delete() <= 0)
                        {
                            dbCon.RollbackTransaction();
                            errMsg = string.Format("删除打印机类型{0}的交班打印记录出错ROLLBACK", typeflag);
                            Log4NetService.NotesToFile(errMsg);
                            return new BusinessResult(false, errMsg);
                        }
                    }
                    // An empty setList simply clears the settings for this typeflag and commits.
                    if (list.Count > 0)
                    {
                        // Every row must insert; e.g. 3 rows sent and 2 reported rolls back and
                        // returns failure.
                        if (dbCon.From<t_type_handover_prn>().Insert(list) != list.Count)
                        {
                            dbCon.RollbackTransaction();
                            errMsg = string.Format("保存打印机类型{0}的交班打印记录出错ROLLBACK", typeflag);
                            Log4NetService.NotesToFile(errMsg);
                            return new BusinessResult(false, errMsg);
                        }
                    }

                    dbCon.CommitTransaction();

                    sw.Stop();

                    errMsg = string.Format("==写入打印机类型{0}的交班小票成功，耗时{1}毫秒", typeflag, sw.ElapsedMilliseconds);
                    Log4NetService.NotesToFile(errMsg);

                    return new BusinessResult(true, errMsg);
                }
                catch (Exception ex)
                {
                    dbCon.RollbackTransaction();
                    // Any SQLiteException, or a message containing "database locked", takes the
                    // retry path; other errors fall through to the failure result below.
                    if (ex is SQLiteException || ex.Message.Contains("database locked"))
                    {
                        // reAutoFlag marks a retry call, so a failing retry does not start its own
                        // loop; its failure just returns to the loop here.
                        if (!reAutoFlag)
                        {
                            //锁定时停1秒，重新尝试新增，最多停5秒
                            int i = 1;
                            // Up to five attempts, each preceded by a 1 s sleep; success on
                            // attempt 2 breaks with i=2, and if all five fail the loop ends with
                            // i=6.
                            for (; i <= 5; i++)
                            {
                                System.Threading.Thread.Sleep(1000);
                                Log4NetService.NotesToFile(string.Format("==写入打印机类型{0}的交班小票，第{1}次尝试", typeflag, i));
                                if (SetHandOverTypeSet(typeflag, setList, true).Success)
                                {
                                    break;
                                }
                            }
                            // i > 5 happens only when no attempt succeeded.
                            if (i > 5)
                            {
                                errMsg = string.Format("写入打印机类型{0}的交班小票失败：{1}", typeflag, ex.Message);
                                Log4NetService.NotesToFile(string.Format("==写入打印机类型{0}的交班小票异常信息：{1}", typeflag, ex.ToString()));
                                return new BusinessResult(false, errMsg);
                            }
                            // The message returned here is whatever errMsg held when this call
                            // threw, not the retry's own message.
                            return new BusinessResult(true, errMsg);
                        }
                    }
                    // Reached for non-SQLite errors and for failures inside a retry call; the
                    // result carries ex.Message, while the log gets the full exception.
                    errMsg = string.Format("写入打印机类型{0}的交班小票失败：{1}", typeflag, ex.Message);
                    Log4NetService.NotesToFile(string.Format("==写入打印机类型{0}的交班小票异常信息：{1}", typeflag, ex.ToString()));
                    return new BusinessResult(false, errMsg);
                }
            }
        }

        /// <summary>
        /// 获取除押金外的赠送商品
        /// </summary>
        /// <returns></returns>
        public List<HandOverProTypeDto> GetJKDPresentProductDataList(t_sale_jkdDto jkdDto)
        {
            // First part: for categories whose capid equals their iparentid, sums pqty of fnum=0
            // detail rows in this operator's shift, leaving out itype 10 and 11.
            string sql = "select a.capid,sum(a.pqty) pqty from t_sale_jkd_detail a where a.capid in(select capid from t_prod_type where capid =iparentid)" +
                "and a.fnum=0 and a.spid =@spid and a.sid =@sid and a.operid =@operid and a.logintime=@logintime and logouttime<=@logouttime" +
                " and (itype is null or itype not in(10,11)) group by a.capid";
            // Second part: for each chiid that is a category whose capid differs from its
            // iparentid, takes rows with pqty=0 and fnum=0 and aliases chiid as capid so both
            // parts fit HandOverProTypeDto; UNION also drops duplicate rows.
            sql += " union select a.chiid as capid,sum(a.pqty)pqty from t_sale_jkd_detail a where pqty=0 and fnum=0" +
                " and exists (select capid from t_prod_type t where t.capid=a.chiid and t.capid!=t.iparentid)";
            sql += " and a.spid =@spid and a.sid =@sid and a.operid =@operid and a.logintime=@logintime and logouttime<=@logouttime group by chiid order by pqty desc";
            // logintime must match exactly while logouttime is only an upper bound, both compared
            // as the formatted strings from jkdDto.
            return DbHelper.DbContext.Query<HandOverProTypeDto>(sql, new
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                operid = jkdDto.operid,
                logintime = jkdDto.logintimeFormat,
                logouttime = jkdDto.logouttimeFormat
            }).ToList();
        }

        /// <summary>
        /// 获取押金明细列表
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public List<t_sale_jkd_detailDto> GetDepositDataList(t_sale_jkdDto jkdDto)
        {
            // Unlike the gift query, logintime here is an upper bound as well, so rows from
            // earlier logins of the same operator that end by this logout time also match.
            string sql = "select * from t_sale_jkd_detail where spid =@spid and sid =@sid and operid =@operid and logintime <=@logintime and" +
            " logouttime <=@logouttime and(itype=10 or itype=11) ";
            return DbHelper.DbContext.Query<t_sale_jkd_detailDto>(sql, new
            {
                spid = CommBusiness.GetSPID(),
                sid = CommBusiness.GetSID(),
                operid = jkdDto.operid,
                logintime = jkdDto.logintimeFormat,
                logouttime = jkdDto.logouttimeFormat
            }).ToList();
        }

        /// <summary>
        /// 根据连单获取押金未使用金额
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <returns></returns>
        public decimal GetDepositRemAmt(t_sale_jkdDto jkdDto)
        {
            // Starting at 0 means a missing or NULL sum returns 0.
            decimal remAmt = 0;
            //根据座位时间段找当时的商品销售单，退货金额为剩余押金
            object obj;
            using (SQLiteConnection conn = new SQLiteConnection(DbHelper.getconStr()))
            {
                // Sums fprodgrade over t_mat_doc rows whose flowid equals the shift's formatted
                // logout time; spid and sid come from the DTO rather than CommBusiness.
                obj = conn.ExecuteScalar("select sum(fprodgrade)  from t_mat_doc  where spid=@spid and sid=@sid and " +
                    "flowid=@flowid", new
                    {
                        spid = Convert.ToString(jkdDto.spid),
                        sid = Convert.ToString(jkdDto.sid),
                        flowid = Convert.ToString(jkdDto.logouttimeFormat)
                    });
            }
            // SUM over no rows gives NULL, which arrives as DBNull.Value; e.g. two rows of 5 and
            // 7.5 give 12.5.
            if (obj != null && obj != DBNull.Value)
            {
                remAmt = Convert.ToDecimal(obj);
            }
            return remAmt;
        }
    }
}
