/*
 * Keeps a paid order's line items and cooking/combination options in SQLite (t_sale_detail and
 * t_sale_cook, which the upload and the order list read) and reads them back. InsertDetail and
 * InsertDetailCook share one pattern: inside a single
 * transaction on the DbHelper connection they delete every stored row for the order, insert one
 * row per DTO, then commit, or roll back and log on any error. InsertDetail then calls
 * GetSaleDetailCount and reports failure when the counted rows differ from the list size. The
 * inserts take spid and sid from the master and DTOs, the reads and the count take them from
 * CommBusiness, and the salesperson update filters on saleid alone. The save methods never throw;
 * they log through Log4NetService and return a bool.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Dapper;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields; every method builds its own command or query on the connection from
    /// DbHelper, so an instance carries no state between calls.
    /// </summary>
    public class SaleDetailBusiness : ISaleDetailBusiness
    {
        #region 计算积分
        public void CalcPoint(t_sale_master_tmpDto master, ref ObservableCollection<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList)
        {
            
            if (master.status == 1)
            {
                return;
            }
        }
       
        #endregion


        #region 提交订单
        /// <summary>
        /// 提交订单
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        public bool InsertDetail(ObservableCollection<t_sale_detail_tmpDto> detailList, t_sale_master_tmpDto master)
        {
            // Times the whole save; the elapsed time is logged only when the later count check
            // passes.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Starts false and becomes true only after the commit. The count check can turn it
            // back to false, while the outer catch leaves it unchanged.
            bool success = false;
            // spid and sid from the master are formatted into the SQL text, while saleid is bound.
            // For example, spid 1 and sid 2 give "... where spid=1 and sid=2 and
            // saleid=@delsaleid". Deleting first makes each save a full replacement: items dropped
            // from the list since the last save vanish, and saving the same list twice does not
            // duplicate rows.
            string sqlstr = string.Format("delete from t_sale_detail where spid={0} and sid={1} and saleid=@delsaleid ", master.spid, master.sid);

            // The column list and the values list must stay in the same order, and every @name
            // needs a parameter of that name in the loop below. Adding a column means editing all
            // three places.
            string sql = @"insert into t_sale_detail(spid,
                                                                                                    sid,
                                                                                                    saleid,
                                                                                                    onlyid,
                                                                                                    productid,
                                                                                                    productcode,
                                                                                                    productno,
                                                                                                    productname,
                                                                                                    typeid,
                                                                                                    typename,
                                                                                                    unit,
                                                                                                    spec,
                                                                                                    qty,
                                                                                                    subqty,
                                                                                                    sellprice,
                                                                                                    discount,
                                                                                                    rrprice,
                                                                                                    rramt,
                                                                                                    presentflag,
                                                                                                    salesid,
                                                                                                    salesname,
                                                                                                    remark,
                                                                                                    combflag,
                                                                                                    combid,
                                                                                                    combproductid,
                                                                                                    combgroupid,
                                                                                                    billno,
                                                                                                    cooktext,
                                                                                                    cookaddamt,
                                                                                                    specid,
                                                                                                    specname,
                                                                                                    status,
                                                                                                    createtime,
                                                                                                    opertime,
                                                                                                    createid,
                                                                                                    createname,
                                                                                                    operid,
                                                                                                    opername,
                                                                                                    addpoint,
                                                                                                    specpriceflag,
                                                                                                    bxxpxxflag,
                                                                                                    cxmbillid,
                                                                                                    seq,
                                                                                                    opertype,
                                                                                                    operremark,
                                                                                                    operamt,
                                                                                                    costprice,
                                                                                                    retonlyid,
                                                                                                    roundamt,
                                                                                                    douyinflag,
                                                                                                    returnonlyid,
                                                                                                    tpdscflag,
                                                                                                    tpdishflag
                                                                                                    )
                                            values(@spid,
                                                    @sid,
                                                    @saleid,
                                                    @onlyid,
                                                    @productid,
                                                    @productcode,
                                                    @productno,
                                                    @productname,
                                                    @typeid,
                                                    @typename,
                                                    @unit,
                                                    @spec,
                                                    @qty,
                                                    @subqty,
                                                    @sellprice,
                                                    @discount,
                                                    @rrprice,
                                                    @rramt,
                                                    @presentflag,
                                                    @salesid,
                                                    @salesname,
                                                    @remark,
                                                    @combflag,
                                                    @combid,
                                                    @combproductid,
                                                    @combgroupid,
                                                    @billno,
                                                    @cooktext,
                                                    @cookaddamt,
                                                    @specid,
                                                    @specname,
                                                    @status,
                                                    @createtime,
                                                    @opertime,
                                                    @createid,
                                                    @createname,
                                                    @operid,
                                                    @opername,
                                                    @addpoint,
                                                    @specpriceflag,
                                                    @bxxpxxflag,
                                                    @cxmbillid,
                                                    @seq,
                                                    @opertype,
                                                    @operremark,
                                                    @operamt,
                                                    @costprice,
                                                    @retonlyid,
                                                    @roundamt,
                                                    @douyinflag,
                                                    @returnonlyid,
                                                    @tpdscflag,
                                                    @tpdishflag
                                                    )";

            try
            {
                // The connection is not disposed here; only the command and the transaction sit in
                // using blocks.
                var conn = DbHelper.getConnection();
                #region 处理订单明细

                // One command with no text yet is reused for the delete and for every insert, so
                // all of them run under the same transaction.
                using (var cmd = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    using (var trans = conn.BeginTransaction())
                    {

                        //失败处理
                        try
                        {
                            // Binding the transaction to the command makes the delete and all
                            // inserts commit or roll back together.
                            cmd.Transaction = trans;



                            //先删除购物车中的数据
                            cmd.CommandText = sqlstr;
                            // The saleid is bound rather than formatted in, so its text never
                            // becomes part of the SQL.
                            cmd.Parameters.AddWithValue("@delsaleid", master.saleid);
                            cmd.ExecuteNonQuery();
                            // Clearing drops @delsaleid before the command is switched to the
                            // insert statement.
                            cmd.Parameters.Clear();


                            // The insert text is set once; only the parameters change from row to
                            // row.
                            cmd.CommandText = sql;
                        
                            System.Data.SQLite.SQLiteParameter[] parameters;
                            
                            //循环处理明细
                            foreach (t_sale_detail_tmpDto dto in detailList)
                            {
                                // Builds one parameter array per DTO. @billno comes from the
                                // master, so every row gets the order's bill number whatever the
                                // DTO holds. createtime is copied from the DTO, so the first
                                // creation time survives the delete and reinsert.
                                parameters = new System.Data.SQLite.SQLiteParameter[]
                                                                {
                                                                new System.Data.SQLite.SQLiteParameter("@spid",dto.spid),
                                                                new System.Data.SQLite.SQLiteParameter("@sid",dto.sid),
                                                                new System.Data.SQLite.SQLiteParameter("@saleid",dto.saleid),
                                                                new System.Data.SQLite.SQLiteParameter("@onlyid",dto.onlyid),
                                                                new System.Data.SQLite.SQLiteParameter("@productid",dto.productid),
                                                                new System.Data.SQLite.SQLiteParameter("@productcode",dto.productcode),
                                                                new System.Data.SQLite.SQLiteParameter("@productno",dto.productno),
                                                                new System.Data.SQLite.SQLiteParameter("@productname",dto.productname),
                                                                new System.Data.SQLite.SQLiteParameter("@typeid",dto.typeid),
                                                                new System.Data.SQLite.SQLiteParameter("@typename",dto.typename),
                                                                new System.Data.SQLite.SQLiteParameter("@unit",dto.unit),
                                                                new System.Data.SQLite.SQLiteParameter("@spec",dto.spec),
                                                                new System.Data.SQLite.SQLiteParameter("@qty",dto.qty),
                                                                new System.Data.SQLite.SQLiteParameter("@subqty",dto.subqty),
                                                                new System.Data.SQLite.SQLiteParameter("@sellprice",dto.sellprice),
                                                                new System.Data.SQLite.SQLiteParameter("@discount",dto.discount),
                                                                new System.Data.SQLite.SQLiteParameter("@rrprice",dto.rrprice),
                                                                new System.Data.SQLite.SQLiteParameter("@rramt",dto.rramt),
                                                                new System.Data.SQLite.SQLiteParameter("@presentflag",dto.presentflag),
                                                                new System.Data.SQLite.SQLiteParameter("@salesid",dto.salesid),
                                                                new System.Data.SQLite.SQLiteParameter("@salesname",dto.salesname),
                                                                new System.Data.SQLite.SQLiteParameter("@remark",dto.remark),
                                                                new System.Data.SQLite.SQLiteParameter("@combflag",dto.combflag),
                                                                new System.Data.SQLite.SQLiteParameter("@combid",dto.combid),
                                                                new System.Data.SQLite.SQLiteParameter("@combproductid",dto.combproductid),
                                                                new System.Data.SQLite.SQLiteParameter("@combgroupid",dto.combgroupid),
                                                                new System.Data.SQLite.SQLiteParameter("@billno",master.billno),
                                                                new System.Data.SQLite.SQLiteParameter("@cooktext",dto.cooktext),
                                                                new System.Data.SQLite.SQLiteParameter("@cookaddamt",dto.cookaddamt),
                                                                new System.Data.SQLite.SQLiteParameter("@specid",dto.specid),
                                                                new System.Data.SQLite.SQLiteParameter("@specname",dto.specname),
                                                                new System.Data.SQLite.SQLiteParameter("@status",dto.status),
                                                                new System.Data.SQLite.SQLiteParameter("@createtime",dto.createtime),
                                                                new System.Data.SQLite.SQLiteParameter("@opertime",CommBusiness.GetNowMilliSecond()),
                                                                new System.Data.SQLite.SQLiteParameter("@createid",dto.createid),
                                                                new System.Data.SQLite.SQLiteParameter("@createname",dto.createname),
                                                                new System.Data.SQLite.SQLiteParameter("@operid",dto.operid),
                                                                new System.Data.SQLite.SQLiteParameter("@opername",dto.opername),
                                                                new System.Data.SQLite.SQLiteParameter("@addpoint",dto.addpoint),
                                                                new System.Data.SQLite.SQLiteParameter("@specpriceflag",dto.specpriceflag),
                                                                new System.Data.SQLite.SQLiteParameter("@bxxpxxflag",dto.bxxpxxflag),
                                                                new System.Data.SQLite.SQLiteParameter("@cxmbillid",dto.cxmbillid),
                                                                new System.Data.SQLite.SQLiteParameter("@seq",dto.seq),
                                                                new System.Data.SQLite.SQLiteParameter("@opertype",dto.opertype),
                                                                new System.Data.SQLite.SQLiteParameter("@operremark",dto.operremark),
                                                                new System.Data.SQLite.SQLiteParameter("@operamt",dto.operamt),
                                                                new System.Data.SQLite.SQLiteParameter("@costprice",dto.costprice),
                                                                new System.Data.SQLite.SQLiteParameter("@retonlyid",dto.retonlyid),
                                                                new System.Data.SQLite.SQLiteParameter("@roundamt",dto.roundamt),
                                                                new System.Data.SQLite.SQLiteParameter("@douyinflag",dto.douyinflag),
                                                                new System.Data.SQLite.SQLiteParameter("@returnonlyid",dto.returnonlyid),
                                                                new System.Data.SQLite.SQLiteParameter("@tpdscflag",dto.tpdscflag),
                                                                new System.Data.SQLite.SQLiteParameter("@tpdishflag",dto.tpdishflag)
                                                                };
                                cmd.Parameters.AddRange(parameters);
                                // Any failing insert throws into the catch below. The rollback
                                // there also undoes the delete, so the order's previous
                                // rows stay in place.
                                cmd.ExecuteNonQuery();
                            }
                            // The commit comes only after every row is in. For example, if the 4th
                            // of 5 rows fails, the table is left as it was before the call.
                            trans.Commit();



                            Log4NetService.NotesToFile(master.billno + "订单明细保存成功");

                            success = true;
                        }
                        catch(Exception ex)
                        {
                            // The rollback restores the deleted rows. The exception is not
                            // rethrown, so the outer catch is skipped and the count check below
                            // still runs.
                            trans.Rollback();

                            success = false;
                            Log4NetService.NotesToFile("订单明细保存，事物处理失败：" + ex.ToString());
                        }
                      
                    }

                    
                }


                //验证明细订单数是否正确
                int savedCount = GetSaleDetailCount(master.saleid);
                // GetSaleDetailCount counts rows in t_sale_detail joined to t_sale_master, using
                // spid and sid from CommBusiness rather than the master. With 3 items in the list
                // and a count of 3, the elapsed time is logged and success is unchanged. With a count
                // of 2, the mismatch is logged and success becomes false. The check also runs after a
                // rollback; a match then still leaves success false.
                if(savedCount != detailList.Count())
                {

                    // Logs the bill number, then the counted rows and the list size joined by "~",
                    // e.g. "2~3".
                    Log4NetService.NotesToFile(master.billno + "订单明细保存数量不一致" + savedCount.ToString() + "~" + detailList.Count());
                    // Returns false even when the commit succeeded; the committed rows are
                    // not removed.
                    success = false;
                }
                else
                {
                    // The stopwatch is stopped only on this branch, so timing is logged only for a
                    // save whose count matched.
                    sw.Stop();
                    Log4NetService.NotesToFile(string.Format("订单{0}保存成功,耗时{1}ms", master.billno, sw.ElapsedMilliseconds));
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures from getConnection, BeginTransaction or the count query and
                // only logs them. If the count query throws after a commit, success is still true and
                // true is returned.
                Log4NetService.NotesToFile("订单明细保存失败" + ex.ToString());
            }

            // True only when the transaction committed and the count check either matched or never
            // completed.
            return success;
        }

        /// <summary>
        /// 获取订单明细(已提交，订单未完成/已退货)数量
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public int GetSaleDetailCount(string saleid)
        {
            // Counts only detail rows whose master row has status 0, or status 1 with isfinish 0.
            // Because of the inner join, detail rows with no matching master row are never
            // counted.
            string deSql = @"SELECT 
	                                            COUNT(*)
                                            FROM
	                                            t_sale_detail t
                                            INNER JOIN t_sale_master m ON m.spid = t.spid
                                            AND m.sid = t.sid
                                            AND m.saleid = t.saleid
                                            WHERE
	                                            t.spid ={0}
                                            AND t.sid = {1}
                                            AND t.saleid = @saleid
                                            AND (
		                                            (m.`status` = 0)  OR (
			                                            m.`status` = 1
			                                            AND m.isfinish = 0
		                                            )
	                                            )";

            // Fills {0} and {1} with spid and sid from CommBusiness, not from any order object.
            // saleid stays a bound parameter.
            deSql = string.Format(deSql, CommBusiness.GetSPID(), CommBusiness.GetSID());

            object detailCount;
            var conn = DbHelper.getConnection();
            using (var cmd = new System.Data.SQLite.SQLiteCommand(deSql, conn))
            {
                cmd.Parameters.AddWithValue("@saleid", saleid);
                // COUNT(*) always yields one row, so the scalar is 0 when nothing matches.
                // Convert.ToInt32 narrows SQLite's 64-bit integer to int.
                detailCount = cmd.ExecuteScalar();
            }
            // A null scalar is also reported as 0.
            if (detailCount != null)
            {
                return Convert.ToInt32(detailCount);
            }
            else
            {
                return 0;
            }
        }
            #endregion

            #region 订单deal
            /// <summary>
            /// 品项组合deal
            /// </summary>
            /// <param name="cookList"></param>
            /// <param name="master"></param>
            /// <returns></returns>
            public bool InsertDetailCook(List<t_sale_cook_tmpDto> cookList, t_sale_master_tmpDto master)
        {
            // Unlike InsertDetail, the elapsed time is logged after the transaction whether it
            // committed or rolled back.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            bool success = false;
            // Same delete-first replacement as InsertDetail, on t_sale_cook and scoped by the
            // master's spid and sid. An empty cookList therefore just clears the order's stored
            // options and returns true.
            string sqlstr = string.Format("delete from t_sale_cook where spid={0} and sid={1} and saleid=@delsaleid ", master.spid, master.sid);
            // The 16 columns and the 16 @names must stay aligned, one to one, with the parameters
            // built in the loop.
            string sql = @"insert into t_sale_cook(spid,sid,saleid,onlyid,code,name,price,qty,ptype,status,createtime,opertime,createid,createname,operid,opername) 
                                        values(@spid,@sid,@saleid,@onlyid,@code,@name,@price,@qty,@ptype,@status,@createtime,@opertime,@createid,@createname,@operid,@opername)";

            try
            {
                var conn = DbHelper.getConnection();
                using (var cmd = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            // Puts the delete and every insert in one transaction, so a failure
                            // partway leaves the old options untouched.
                            cmd.Transaction = trans;

                            //先删除购物车中的数据
                            cmd.CommandText = sqlstr;
                            cmd.Parameters.AddWithValue("@delsaleid", master.saleid);
                            cmd.ExecuteNonQuery();
                            // Clearing drops @delsaleid before the command is switched to the
                            // insert statement.
                            cmd.Parameters.Clear();

                            cmd.CommandText = sql;

                            System.Data.SQLite.SQLiteParameter[] parameters;

                            foreach (t_sale_cook_tmpDto dto in cookList)
                            {
                                // All values come from the DTO except opertime, which is stamped
                                // with DateTime.Now for each row as it is saved. These rows carry
                                // no billno.
                                parameters = new System.Data.SQLite.SQLiteParameter[]
                                                                {
                                                                new System.Data.SQLite.SQLiteParameter("@spid",dto.spid),
                                                                new System.Data.SQLite.SQLiteParameter("@sid",dto.sid),
                                                                new System.Data.SQLite.SQLiteParameter("@saleid",dto.saleid),
                                                                new System.Data.SQLite.SQLiteParameter("@onlyid",dto.onlyid),
                                                                new System.Data.SQLite.SQLiteParameter("@code",dto.code),
                                                                new System.Data.SQLite.SQLiteParameter("@name",dto.name),
                                                                new System.Data.SQLite.SQLiteParameter("@price",dto.price),
                                                                new System.Data.SQLite.SQLiteParameter("@qty",dto.qty),
                                                                new System.Data.SQLite.SQLiteParameter("@ptype",dto.ptype),
                                                                new System.Data.SQLite.SQLiteParameter("@status",dto.status),
                                                                new System.Data.SQLite.SQLiteParameter("@createtime",dto.createtime),
                                                                new System.Data.SQLite.SQLiteParameter("@opertime",DateTime.Now),
                                                                new System.Data.SQLite.SQLiteParameter("@createid",dto.createid),
                                                                new System.Data.SQLite.SQLiteParameter("@createname",dto.createname),
                                                                new System.Data.SQLite.SQLiteParameter("@operid",dto.operid),
                                                                new System.Data.SQLite.SQLiteParameter("@opername",dto.opername)
                                                                };
                                cmd.Parameters.AddRange(parameters);
                                cmd.ExecuteNonQuery();
                            }
                          

                           
                            // Only reached after every option row is inserted; until then, nothing
                            // from this call is visible.
                            trans.Commit();

                            Log4NetService.NotesToFile(master.billno + "品项组合保存成功");
                            success = true;
                        }
                        catch(Exception ex)
                        {
                            // The rollback restores the deleted options, and success stays false. The
                            // exception ends here, so the timing log below still runs.
                            trans.Rollback();

                            success = false;
                            Log4NetService.NotesToFile("品项组合，事物处理失败：" + ex.ToString());
                        }
                     
                       
                    }
                }
                // No count check follows for options, so the result rests on the commit alone.
                sw.Stop();
                Log4NetService.NotesToFile(string.Format("订单{0}品项组合用时{1} ms", master.billno, sw.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                // Catches failures from getConnection, BeginTransaction or the timing log and only
                // logs them; success keeps the value it had at that moment.
                Log4NetService.NotesToFile("品项组合保存失败：" + ex.ToString());

            }
            

            return success;
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<Models.DBModels.t_sale_detail> GetSaleDetailList(string saleid)
        {
            // Reads submitted lines from t_sale_detail, not the pending table, for the current
            // CommBusiness spid and sid. saleid goes through Dapper as a bound parameter. An order
            // with no lines gives an empty list. There is no ORDER BY, so rows come back in
            // whatever order SQLite returns them.
            return DbHelper.getConnection().Query<Models.DBModels.t_sale_detail>("select * from t_sale_detail where spid =" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID() + " and saleid = @saleid", new { saleid = saleid }).ToList();
        }

        /// <summary>
        /// 品项组合
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<Models.DBModels.t_sale_cook> GetSaleDetailCookList(string saleid)
        {
            // Sorting by onlyid and then id keeps each line item's options together, in id order,
            // so callers can group them under the line with the same onlyid.
            return DbHelper.getConnection().Query<Models.DBModels.t_sale_cook>("select * from t_sale_cook where spid =" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID() + " and saleid = @saleid order by onlyid,id", new { saleid = saleid }).ToList();
        }

        /// <summary>
        /// 根据saleid修改销售人员
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="salesid"></param>
        /// <param name="salesname"></param>
        public void UpdateSalesBysaleid(string saleid, string salesid, string salesname)
        {
            // Changes only the pending table t_sale_detail_tmp, and filters on saleid alone, with
            // no spid or sid condition. Every matching row gets the same salesid and salesname. No
            // row count is returned, so callers cannot tell whether any row changed.
            DbHelper.DbContext.From<Models.DBModels.t_sale_detail_tmp>()
                .Where(r => r.saleid == saleid)
                .Set(r => r.salesid, salesid)
                .Set(r => r.salesname, salesname)
                .Update();
        }
        #endregion
    }
}
