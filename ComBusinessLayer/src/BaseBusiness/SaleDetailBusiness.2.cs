/*
 * Replaces, reads and updates the item rows and cooking add-on rows of one sale in the local
 * SQLite database. InsertDetail and InsertDetailCook each delete the sale's existing rows and
 * insert the new list inside one transaction on the connection from DbHelper. On any error they
 * roll back, log the error and return false. InsertDetail then compares the row count from
 * GetSaleDetailCount with the list size and returns false when they differ. The deletes filter by
 * the spid and sid on the master record, while the readers and the count use CommBusiness.GetSPID
 * and GetSID; string values spliced into SQL text pass through SqlText first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Dapper;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    public class SaleDetailBusiness : ISaleDetailBusiness
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// it's becomes it''s; null stays null, and string.Format or concatenation then puts an
        /// empty string between the quotes.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public void CalcPoint(t_sale_master_tmpDto master, ref ObservableCollection<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList)
        {
            int mstatus = master.status;
        }
        /// <summary>
        /// Returns true only when the transaction committed and the later count matched
        /// detailList's size. Errors inside it are caught and logged, so the caller gets false
        /// rather than an exception.
        /// </summary>
        public bool InsertDetail(ObservableCollection<t_sale_detail_tmpDto> detailList, t_sale_master_tmpDto master)
        {
            //计时开始
            Stopwatch stopWatch = new Stopwatch();
            // The timing covers getting the connection, the delete, every insert and the count
            // query; the elapsed milliseconds are logged only when the count matches.
            stopWatch.Start();

            bool ret = false;
            // Built as literal SQL text rather than with parameters, so saleid is escaped with
            // SqlText and quoted, while spid and sid go in unquoted as they print.
            string sqlClear = string.Format("delete from t_sale_detail where spid={0} and sid={1} and saleid='{2}' ", master.spid, master.sid, SqlText(master.saleid));

            // Every @ name in the values list needs a parameter of the same name in the per-item
            // array below; the parameter name decides the match, so @addPoint is filled from the
            // item's addpoint property.
            string sql = @"INSERT INTO t_sale_detail
            (
	            spid,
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
	            createtime2,
	            createid,
	            createname,
	            operid,
	            opername,
	            addPoint,
	            specpriceflag,
                bxxpxxflag,
                cxmbillid,
                seq,
                opertype,
                operremark,
                operamt,
                opertime,
                costprice,
                retonlyid,
                roundamt,
                douyinflag,
                returnonlyid

            )values(
            @spid,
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
	        @createtime2,
	        @createid,
	        @createname,
	        @operid,
	        @opername,
	        @addPoint,
	        @specpriceflag,
            @bxxpxxflag,
            @cxmbillid,
            @seq,
            @opertype,
            @operremark,
            @operamt,
            @opertime,
            @costprice,
            @retonlyid,
            @roundamt,
            @douyinflag,
            @returnonlyid
            )";
            try
            {
                // Only the command and the transaction are scoped by using blocks here; the
                // connection from DbHelper is not disposed in this method.
                var conn = DbHelper.getConnection();
                using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    using (System.Data.SQLite.SQLiteTransaction sqliteTransaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // The command joins the transaction before the delete, so the delete
                            // and all the inserts commit or roll back as one unit; a failed insert
                            // also brings the deleted rows back.
                            command.Transaction = sqliteTransaction;
                            command.CommandText = sqlClear;
                            // Deleting first makes a repeated save of the same sale replace its
                            // rows instead of adding a second copy of each one.
                            command.ExecuteNonQuery();

                            // One command object serves every item; the insert text is set once,
                            // before the loop.
                            command.CommandText = sql;

                            // With an empty detailList the delete still runs and commits, so the
                            // sale is left with no detail rows.
                            foreach (t_sale_detail_tmpDto sale_Detail in detailList)
                            {
                                // billno is taken from master rather than the item, so every row
                                // carries the master's bill number, and createtime2 is taken from
                                // CommBusiness.GetNowMilliSecond at insert time instead of from
                                // the item.
                                System.Data.SQLite.SQLiteParameter[] tmpP = new System.Data.SQLite.SQLiteParameter[]{
                                    new System.Data.SQLite.SQLiteParameter("@spid", sale_Detail.spid),
                                    new System.Data.SQLite.SQLiteParameter("@sid", sale_Detail.sid),
                                    new System.Data.SQLite.SQLiteParameter("@saleid",sale_Detail.saleid),
                                    new System.Data.SQLite.SQLiteParameter("@onlyid", sale_Detail.onlyid),
                                    new System.Data.SQLite.SQLiteParameter("@productid",sale_Detail.productid),
                                    new System.Data.SQLite.SQLiteParameter("@productcode",sale_Detail.productcode),
                                    new System.Data.SQLite.SQLiteParameter("@productno", sale_Detail.productno),
                                    new System.Data.SQLite.SQLiteParameter("@productname", sale_Detail.productname),
                                    new System.Data.SQLite.SQLiteParameter("@typeid", sale_Detail.typeid),
                                    new System.Data.SQLite.SQLiteParameter("@typename", sale_Detail.typename),
                                    new System.Data.SQLite.SQLiteParameter("@unit", sale_Detail.unit),
                                    new System.Data.SQLite.SQLiteParameter("@spec", sale_Detail.spec),
                                    new System.Data.SQLite.SQLiteParameter("@qty", sale_Detail.qty),
                                    new System.Data.SQLite.SQLiteParameter("@subqty", sale_Detail.subqty),
                                    new System.Data.SQLite.SQLiteParameter("@sellprice", sale_Detail.sellprice),
                                    new System.Data.SQLite.SQLiteParameter("@discount", sale_Detail.discount),
                                    new System.Data.SQLite.SQLiteParameter("@rrprice", sale_Detail.rrprice),
                                    new System.Data.SQLite.SQLiteParameter("@rramt", sale_Detail.rramt),
                                    new System.Data.SQLite.SQLiteParameter("@presentflag", sale_Detail.presentflag),
                                    new System.Data.SQLite.SQLiteParameter("@salesid", sale_Detail.salesid),
                                    new System.Data.SQLite.SQLiteParameter("@salesname", sale_Detail.salesname),
                                    new System.Data.SQLite.SQLiteParameter("@remark", sale_Detail.remark),
                                    new System.Data.SQLite.SQLiteParameter("@combflag", sale_Detail.combflag),
                                    new System.Data.SQLite.SQLiteParameter("@combid", sale_Detail.combid),
                                    new System.Data.SQLite.SQLiteParameter("@combproductid",sale_Detail.combproductid),
                                    new System.Data.SQLite.SQLiteParameter("@combgroupid",sale_Detail.combgroupid),
                                    
                                    new System.Data.SQLite.SQLiteParameter("@billno", master.billno),
                                    new System.Data.SQLite.SQLiteParameter("@cooktext", sale_Detail.cooktext),
                                    new System.Data.SQLite.SQLiteParameter("@cookaddamt", sale_Detail.cookaddamt),
                                    
                                    new System.Data.SQLite.SQLiteParameter("@specid",sale_Detail.specid),
                                    new System.Data.SQLite.SQLiteParameter("@specname",sale_Detail.specname),
                                    new System.Data.SQLite.SQLiteParameter("@status",sale_Detail.status),
                                    new System.Data.SQLite.SQLiteParameter("@createtime", sale_Detail.createtime),
                                    new System.Data.SQLite.SQLiteParameter("@createtime2",CommBusiness.GetNowMilliSecond()),
                                    new System.Data.SQLite.SQLiteParameter("@createid", sale_Detail.createid),
                                    new System.Data.SQLite.SQLiteParameter("@createname",sale_Detail.createname),
                                    new System.Data.SQLite.SQLiteParameter("@operid", sale_Detail.operid),
                                    new System.Data.SQLite.SQLiteParameter("@opername", sale_Detail.opername),
                                    new System.Data.SQLite.SQLiteParameter("@addPoint", sale_Detail.addpoint),
                                    new System.Data.SQLite.SQLiteParameter("@specpriceflag", sale_Detail.specpriceflag),
                                    
                                    new System.Data.SQLite.SQLiteParameter("@bxxpxxflag", sale_Detail.bxxpxxflag),
                                    new System.Data.SQLite.SQLiteParameter("@cxmbillid", sale_Detail.cxmbillid),
                                    new System.Data.SQLite.SQLiteParameter("@seq", sale_Detail.seq),
                                    new System.Data.SQLite.SQLiteParameter("@opertype", sale_Detail.opertype),
                                    new System.Data.SQLite.SQLiteParameter("@operremark", sale_Detail.operremark),
                                    new System.Data.SQLite.SQLiteParameter("@operamt", sale_Detail.operamt),
                                    new System.Data.SQLite.SQLiteParameter("@opertime", sale_Detail.opertime),
                                    new System.Data.SQLite.SQLiteParameter("@costprice", sale_Detail.costprice),
                                    new System.Data.SQLite.SQLiteParameter("@retonlyid", sale_Detail.retonlyid),
                                    new System.Data.SQLite.SQLiteParameter("@roundamt", sale_Detail.roundamt),
                                    new System.Data.SQLite.SQLiteParameter("@douyinflag", sale_Detail.douyinflag),
                                    new System.Data.SQLite.SQLiteParameter("@returnonlyid", sale_Detail.returnonlyid)
                            };
                                command.Parameters.AddRange(tmpP);
                                command.ExecuteNonQuery();
                            }

                            // Reached only after every insert has run; an insert that throws jumps
                            // to the rollback and nothing from this save is kept.
                            sqliteTransaction.Commit();

                            Log4NetService.NotesToFile(master.billno + " 插入成功");
                            ret = true;
                        }
                        catch (Exception err)
                        {
                            // The exception is not rethrown, so control continues to the count
                            // check below even after a rollback.
                            sqliteTransaction.Rollback();
                            ret = false;
                            Log4NetService.NotesToFile("InsertDetailTmp " + err.ToString());
                        }
                    }
                }

                // The check runs after a commit and after a rollback alike. It counts through
                // GetSaleDetailCount, which uses CommBusiness's spid and sid, not master's. For
                // example, three items saved but two rows counted logs the mismatch with 2 and
                // returns false, even though the commit succeeded.
                int num = GetSaleDetailCount(master.saleid);
                if (num != detailList.Count())
                {
                    Log4NetService.NotesToFile(master.billno + " 插入数量校验 " + num.ToString() + " 不一致");
                    ret = false;
                }
                else
                {
                    // The stopwatch stops only on this branch, so a mismatch writes no timing
                    // line.
                    stopWatch.Stop();
                    Log4NetService.NotesToFile(string.Format("{0} 插入{1}耗时 2", master.billno, stopWatch.ElapsedMilliseconds));
                }
            }
            catch (Exception err)
            {
                // Catches failures outside the inner try, such as getting the connection,
                // beginning the transaction or the count query. ret keeps the value it had at that
                // point, so a commit followed by a failing count query still returns true.
                Log4NetService.NotesToFile("InsertDetailTmp " + err.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Counts the rows of t_sale_detail that carry this saleid under the current spid and
        /// sid from CommBusiness. It returns 0 when the scalar comes back null.
        /// </summary>
        public int GetSaleDetailCount(string saleid)
        {
            var maxNum = DbHelper.ExecuteScalar(string.Format("select count(1) from t_sale_detail where spid={0} and sid={1} and saleid='{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(saleid)));
            if (maxNum != null)
            {
                // Convert.ToInt32 accepts whichever boxed integer type the scalar arrives as, and
                // fails only if the count exceeds the int range.
                return Convert.ToInt32(maxNum);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Follows the same delete-then-insert transaction as InsertDetail for t_sale_cook. It has
        /// no count check, so true means only that the transaction committed.
        /// </summary>
        public bool InsertDetailCook(List<t_sale_cook_tmpDto> cookList, t_sale_master_tmpDto master)
        {
            //计时开始
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            bool ret = false;
            // Escaped and quoted the same way as the detail delete; the spid and sid come from
            // master, not from CommBusiness.
            string sqlClear = string.Format(@"delete from t_sale_cook where spid={0} and sid={1} and saleid='{2}'", master.spid, master.sid, SqlText(master.saleid));
            // The sixteen @ names here must match the sixteen parameters built for each add-on
            // below.
            string sql = @"INSERT INTO t_sale_cook
            (
	            spid,
	            sid,
	            saleid,
	            onlyid,
	            code,
	            name,
	            price,
	            qty,
	            ptype,
	            status,
	            createtime,
	            createtime2,
	            createid,
	            createname,
	            operid,
	            opername
            ) VALUES (
	            @spid,
	            @sid,
	            @saleid,
	            @onlyid,
	            @code,
	            @name,
	            @price,
	            @qty,
	            @ptype,
	            @status,
	            @createtime,
	            @createtime2,
	            @createid,
	            @createname,
	            @operid,
	            @opername
            );";
            try
            {
                var conn = DbHelper.getConnection();
                using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    using (System.Data.SQLite.SQLiteTransaction sqliteTransaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Enlisting the command before the delete keeps the removal of old
                            // add-ons and the new inserts in one commit or rollback.
                            command.Transaction = sqliteTransaction;
                            command.CommandText = sqlClear;
                            command.ExecuteNonQuery();

                            command.CommandText = sql;

                            // An empty cookList still commits the delete, which leaves the sale
                            // without add-ons.
                            foreach (t_sale_cook_tmpDto sale_Cook in cookList)
                            {
                                // createtime2 is DateTime.Now at insert time, a date value, unlike
                                // the detail save, which stores the result of GetNowMilliSecond in
                                // that column.
                                System.Data.SQLite.SQLiteParameter[] tmpP = new System.Data.SQLite.SQLiteParameter[]{
                                    new System.Data.SQLite.SQLiteParameter("@spid", sale_Cook.spid),
                                    new System.Data.SQLite.SQLiteParameter("@sid", sale_Cook.sid),
                                    new System.Data.SQLite.SQLiteParameter("@saleid",sale_Cook.saleid),
                                    new System.Data.SQLite.SQLiteParameter("@onlyid", sale_Cook.onlyid),
                                    new System.Data.SQLite.SQLiteParameter("@code",sale_Cook.code),
                                    new System.Data.SQLite.SQLiteParameter("@name",sale_Cook.name),
                                    new System.Data.SQLite.SQLiteParameter("@price", sale_Cook.price),
                                    new System.Data.SQLite.SQLiteParameter("@qty", sale_Cook.qty),
                                    new System.Data.SQLite.SQLiteParameter("@ptype", sale_Cook.ptype),
                                    new System.Data.SQLite.SQLiteParameter("@status", sale_Cook.status),
                                    new System.Data.SQLite.SQLiteParameter("@createtime", sale_Cook.createtime),
                                    new System.Data.SQLite.SQLiteParameter("@createtime2", DateTime.Now),
                                    new System.Data.SQLite.SQLiteParameter("@createid", sale_Cook.createid),
                                    new System.Data.SQLite.SQLiteParameter("@createname",sale_Cook.createname),
                                    new System.Data.SQLite.SQLiteParameter("@operid", sale_Cook.operid),
                                    new System.Data.SQLite.SQLiteParameter("@opername", sale_Cook.opername)
                            };

                                command.Parameters.AddRange(tmpP);
                                command.ExecuteNonQuery();
                            }

                            // Commit happens only after every add-on is inserted; the success line
                            // in the log follows it.
                            sqliteTransaction.Commit();
                            Log4NetService.NotesToFile(master.billno + " 插入成功");
                            ret = true;
                        }
                        catch (Exception err)
                        {
                            // Rolling back restores the add-ons removed by the delete; the error
                            // is logged and not rethrown.
                            sqliteTransaction.Rollback();
                            ret = false;
                            Log4NetService.NotesToFile("InsertDetailCookTmp " + err.ToString());
                        }
                    }
                }

                // Unlike InsertDetail, the timing line is written after a commit or a rollback,
                // because it sits outside the inner try.
                stopWatch.Stop();
                Log4NetService.NotesToFile(string.Format("{0} 插入{1}耗时 1", master.billno, stopWatch.ElapsedMilliseconds));
            }
            catch (Exception err)
            {
                // Catches failures in getting the connection or beginning the transaction; ret is
                // still false here unless the commit had already set it.
                Log4NetService.NotesToFile("InsertDetailCookTmp " + err.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Reads the detail rows of one sale back from t_sale_detail, the table InsertDetail
        /// writes. The spid and sid come from CommBusiness and are appended with ToString, and
        /// saleid is escaped with SqlText and quoted.
        /// </summary>
        public List<t_sale_detail> GetSaleDetailList(string saleid)
        {
            return DbHelper.ExecuteList<t_sale_detail>("select * from t_sale_detail where spid=" + CommBusiness.GetSPID().ToString() + " and sid=" + CommBusiness.GetSID().ToString() + " and saleid='" + SqlText(saleid) + "' ");
        }
        /// <summary>
        /// Reads the add-on rows that InsertDetailCook wrote, using the same spid, sid and escaped
        /// saleid filter as the detail reader.
        /// </summary>
        public List<t_sale_cook> GetSaleDetailCookList(string saleid)
        {
            return DbHelper.ExecuteList<t_sale_cook>("select * from t_sale_cook where spid=" + CommBusiness.GetSPID().ToString() + " and sid=" + CommBusiness.GetSID().ToString() + " and saleid='" + SqlText(saleid) + "' ");
        }

        /// <summary>
        /// Sets salesid and salesname on every t_sale_detail_tmp row whose saleid matches, whatever
        /// its spid or sid. The update runs on its own, outside any transaction in this class.
        /// </summary>
        public void UpdateSalesBysaleid(string saleid, string salesid, string salesname)
        {
            DbHelper.DbContext
                .From<t_sale_detail_tmp>()
                .Where(w => w.saleid == saleid)
                .Set<string>(s => s.salesid, salesid)
                .Set<string>(s => s.salesname, salesname)
                .Update();
        }
    }
}
