/*
 * Writes a sale's product detail rows and cooking-option rows into the t_sale_detail_tmp and
 * t_sale_cook_tmp tables. It also reads detail rows, cook rows and a detail count back from
 * t_sale_detail and t_sale_cook. Each insert method first deletes the rows already stored under
 * the master's spid, sid and saleid, then inserts one row per list item, all inside one SQLite
 * transaction, so calling it again for the same sale replaces the earlier rows instead of adding
 * to them. InsertDetail then counts the stored rows and reports failure when that count differs
 * from the list size. The read and count methods scope their queries by the current spid and sid
 * from CommBusiness, while the inserts use the values carried on the master or the items; failures
 * are logged through Log4NetService and turned into a false result or, for the salesperson update,
 * swallowed.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.BaseModels;
using Models.DBModels;
using Models.DtoModels;
using Models.EnumType;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 销售单详情业务类
    /// </summary>
    public class SaleDetailBusiness : ISaleDetailBusiness
    {
        /// <summary>
        /// 计算会员积分
        /// </summary>
        /// <param name="master">销售单主表</param>
        /// <param name="detailList">销售单商品详情明细</param>
        /// <param name="salePaywayList">支付流水</param>
        public void CalcPoint(t_sale_master_tmpDto master, ref ObservableCollection<t_sale_detail_tmpDto> detailList, List<t_sale_paywayDto> salePaywayList)
        {
        }

        /// <summary>
        /// inert销售单详情记录
        /// </summary>
        /// <param name="detailList">销售单详情集合</param>
        /// <param name="master">订单类</param>
        /// <returns></returns>
        public bool InsertDetail(ObservableCollection<t_sale_detail_tmpDto> detailList, t_sale_master_tmpDto master)
        {

            // The stopwatch spans the whole method, from building the SQL through the count check.
            // Its elapsed time is logged only when the count check passes, so a failed run leaves
            // no timing line.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // flag is the return value: it becomes true only after the commit, and the count check
            // below can reset it to false. The delete statement after it embeds the master's keys
            // as literals: spid and sid unquoted, and saleid quoted with each single quote doubled
            // and null treated as empty. So a saleid of A'1 becomes 'A''1', and a null saleid
            // matches rows whose saleid is the empty string.
            bool flag = false;
            //删除销售单详情数据sql
            string delsql = string.Format(@"delete from t_sale_detail_tmp where 
                                                                 spid = {0} 
                                                             and sid = {1} 
                                                             and saleid = '{2}'" 
                                                             , master.spid, master.sid, (master.saleid ?? string.Empty).Replace("'", "''"));

            //插入数据信息sql
            string insertsql = @"insert into t_sale_detail_tmp
                                        (
                                            [spid],
                                            [sid],
                                            [saleid],
                                            [onlyid],
                                            [productid],
                                            [productcode],
                                            [productno],
                                            [productname],
                                            [typeid],
                                            [typename],
                                    
                                            [unit],
                                            [spec],
                                            [qty],
                                            [subqty],
                                            [sellprice],
                                            [discount],
                                            [rrprice],
                                            [rramt],
                                            [presentflag],
                                            [salesid],
                                            [salesname],
                                            [remark],

                                            [combflag],
                                            [combid],
                                            [combproductid],
                                            [combgroupid],
                                            [billno],
                                            [cooktext],
                                            [cookaddamt],
                                            [specid],
                                            [specname],
                                            [status],
                                            [createtime],
                                            [operdate],
                                            [createid],

                                            [createname],
                                            [operid],
                                            [opername],
                                            [addpoint],
                                            [specpriceflag],
                                            [bxxpxxflag],
                                            [cxmbillid],
                                            [seq],
                                            [opertype],
                                            [operremark],
                                            [operamt],
                                            [opertime],
                                            [costprice]
                                        )
                                        values
                                        (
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
                                            @operdate,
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
                                            @opertime,
                                            @costprice
                                        );";

            // The outer try catches failures outside the transaction, such as getting the
            // connection, starting the transaction or running the count query. These are only
            // logged, and flag keeps whatever value it had at that point, so an exception in the
            // count query after a successful commit still returns true.
            try
            {
                //数据库连接
                SQLiteConnection conn = DbHelper.getConnection();
                //commmand
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    //事务
                    using (SQLiteTransaction tan = conn.BeginTransaction())
                    {
                        // The inner try keeps the delete and all inserts in one unit: any
                        // exception rolls back the transaction, so the rows deleted for this sale
                        // come back and none of the new rows remain.
                        try
                        {
                            // Binds the command to the transaction begun above so that the later
                            // Commit or Rollback covers the delete and every insert run through
                            // this command.
                            cmd.Transaction = tan;
                            //先删除
                            cmd.CommandText = delsql;
                            // Deleting first clears rows left from an earlier save of the same
                            // sale. This lets the method be called repeatedly for one sale and
                            // keeps the later count comparable with the list size.
                            cmd.ExecuteNonQuery();

                            // The insert text is set once and reused for every item; only the
                            // parameter values differ from row to row.
                            cmd.CommandText = insertsql;

                            // Rows are inserted one per list entry, in list order. An empty list
                            // inserts nothing, so the call just clears the sale's stored detail
                            // rows and then passes the count check with zero.
                            foreach (var item in detailList)
                            {
                                // Most values come from the item itself, including spid, sid and
                                // saleid. billno, however, is taken from the master for every row,
                                // and operdate is set to CommBusiness.GetNowMilliSecond() at
                                // insert time instead of the item's own value. Because the delete
                                // and the count use the master's keys, items are expected to carry
                                // the same spid, sid and saleid as the master.
                                SQLiteParameter[] ps = new SQLiteParameter[]{
                                                     new SQLiteParameter("@spid",item.spid)                                            // item.spid: [spid],                                             
                                                    ,new SQLiteParameter("@sid",item.sid)                                              // item.sid: [sid],                                               
                                                    ,new SQLiteParameter("@saleid",item.saleid)                                        // item.saleid: [saleid],                                         
                                                    ,new SQLiteParameter("@onlyid",item.onlyid)                                        // item.onlyid: [onlyid],                                         
                                                    ,new SQLiteParameter("@productid",item.productid)                                  // item.productid: [productid],                                   
                                                    ,new SQLiteParameter("@productcode",item.productcode)                              // item.productcode: [productcode],                               
                                                    ,new SQLiteParameter("@productno",item.productno)                                  // item.productno: [productno],                                   
                                                    ,new SQLiteParameter("@productname",item.productname)                              // item.productname: [productname],                               
                                                    ,new SQLiteParameter("@typeid",item.typeid)                                        // item.typeid: [typeid],                                         
                                                    ,new SQLiteParameter("@typename",item.typename)                                    // item.typename: [typename],                                     
                                    
                                                    ,new SQLiteParameter("@unit",item.unit)                                            // item.unit: [unit],                                             
                                                    ,new SQLiteParameter("@spec",item.spec)                                            // item.spec: [spec],                                             
                                                    ,new SQLiteParameter("@qty",item.qty)                                              // item.qty: [qty],                                               
                                                    ,new SQLiteParameter("@subqty",item.subqty)                                        // item.subqty: [subqty],                                         
                                                    ,new SQLiteParameter("@sellprice",item.sellprice)                                  // item.sellprice: [sellprice],                                   
                                                    ,new SQLiteParameter("@discount",item.discount)                                    // item.discount: [discount],                                     
                                                    ,new SQLiteParameter("@rrprice",item.rrprice)                                      // item.rrprice: [rrprice],                                       
                                                    ,new SQLiteParameter("@rramt",item.rramt)                                          // item.rramt: [rramt],                                           
                                                    ,new SQLiteParameter("@presentflag",item.presentflag)                              // item.presentflag: [presentflag],                               
                                                    ,new SQLiteParameter("@salesid",item.salesid)                                      // item.salesid: [salesid],                                       
                                                    ,new SQLiteParameter("@salesname",item.salesname)                                  // item.salesname: [salesname],                                   
                                                    ,new SQLiteParameter("@remark",item.remark)                                        // item.remark: [remark],                                         
                                    
                                                    ,new SQLiteParameter("@combflag",item.combflag)                                    // item.combflag: [combflag],                                     
                                                    ,new SQLiteParameter("@combid",item.combid)                                        // item.combid: [combid],                                         
                                                    ,new SQLiteParameter("@combproductid",item.combproductid)                          // item.combproductid: [combproductid],                           
                                                    ,new SQLiteParameter("@combgroupid",item.combgroupid)                              // item.combgroupid: [combgroupid],                               
                                                    ,new SQLiteParameter("@billno",master.billno)                                      // item.billno: [billno],                                         
                                                    ,new SQLiteParameter("@cooktext",item.cooktext)                                    // item.cooktext: [cooktext],                                     
                                                    ,new SQLiteParameter("@cookaddamt",item.cookaddamt)                                // item.cookaddamt: [cookaddamt],                                 
                                                    ,new SQLiteParameter("@specid",item.specid)                                        // item.specid: [specid],                                         
                                                    ,new SQLiteParameter("@specname",item.specname)                                    // item.specname: [specname],                                     
                                                    ,new SQLiteParameter("@status",item.status)                                        // item.status: [status],                                         
                                                    ,new SQLiteParameter("@createtime",item.createtime)                                // item.createtime: [createtime],                                 
                                                    ,new SQLiteParameter("@operdate",CommBusiness.GetNowMilliSecond())                 // item.operdate: [operdate],                                     
                                                    ,new SQLiteParameter("@createid",item.createid)                                    // item.createid: [createid],                                     
                                    
                                                    ,new SQLiteParameter("@createname",item.createname)                                // item.createname: [createname],                                 
                                                    ,new SQLiteParameter("@operid",item.operid)                                        // item.operid: [operid],                                         
                                                    ,new SQLiteParameter("@opername",item.opername)                                    // item.opername: [opername],                                     
                                                    ,new SQLiteParameter("@addpoint",item.addpoint)                                    // item.addpoint: [addpoint],                                     
                                                    ,new SQLiteParameter("@specpriceflag",item.specpriceflag)                          // item.specpriceflag: [specpriceflag],                           
                                                    ,new SQLiteParameter("@bxxpxxflag",item.bxxpxxflag)                                // item.bxxpxxflag: [bxxpxxflag],                                 
                                                    ,new SQLiteParameter("@cxmbillid",item.cxmbillid)                                  // item.cxmbillid: [cxmbillid],                                   
                                                    ,new SQLiteParameter("@seq",item.seq)                                              // item.seq: [seq],                                               
                                                    ,new SQLiteParameter("@opertype",item.opertype)                                    // item.opertype: [opertype],                                     
                                                    ,new SQLiteParameter("@operremark",item.operremark)                                // item.operremark: [operremark],                                 
                                                    ,new SQLiteParameter("@operamt",item.operamt)                                      // item.operamt: [operamt],                                       
                                                    ,new SQLiteParameter("@opertime",item.opertime)                                    // item.opertime: [opertime],                                     
                                                    ,new SQLiteParameter("@costprice",item.costprice)                                  // item.costprice: [costprice]                                    
                                     };

                                // Attaches this item's values to the command so the @name
                                // placeholders in the insert text are bound when it executes.
                                cmd.Parameters.AddRange(ps);

                                // A failure on any single row throws into the catch below, which
                                // rolls back the whole batch, so no partial set of details is
                                // committed.
                                cmd.ExecuteNonQuery();
                            }

                            //提交事务
                            tan.Commit();

                            // The success entry is written after Commit, so it records only a
                            // committed save; the stored row count has not been checked yet at
                            // this point.
                            Log4NetService.NotesToFile(master.billno + @"提交成功");

                            // true here means only that the transaction committed; the count
                            // comparison below can still turn the result into false.
                            flag = true;

                        }
                        catch (Exception ex)
                        {
                            //出问题回滚
                            tan.Rollback();
                            // Rollback also undoes the delete, so the rows stored before this call
                            // remain. The exception is logged and not rethrown, so callers learn
                            // of it only through the false result.
                            flag = false;
                            // ex.ToString() puts the exception type, message and stack trace into
                            // the log entry.
                            SeviceLayer.Log4NetService.NotesToFile("销售数据【t_sale_detail】插入失败！" + ex.ToString());
                        }
                    }
                }

                // After the transaction, counts the rows now stored under the master's spid, sid
                // and saleid, passing them as named values rather than formatting them into the
                // SQL. A null saleid is sent as the empty string, the same value the delete used.
                // This count also runs after a rollback, and then it counts the rows left from
                // before.
                int count = Convert.ToInt32(DbHelper.ExecuteScalar(@"select count(1) from t_sale_detail_tmp where spid = @spid and sid = @sid and saleid = @saleid",
                                           new { master.spid, master.sid, saleid = master.saleid ?? string.Empty }));

                // A mismatch marks the call as failed even though the transaction committed. For
                // example, with 5 items of which 2 carry a saleid different from the master's, the
                // count is 3, flag becomes false, and all 5 committed rows stay in the table.
                // After a rollback flag is already false, so this comparison can only add a log
                // line or the timing line.
                if (count != detailList.Count())
                {
                    // This line logs the billno with the stored and expected counts, and it is the
                    // only record of why the call returned false at this step.
                    Log4NetService.NotesToFile(master.billno + @"插入几条：" + count.ToString() + @"；销售单应该插入几条：" + detailList.Count().ToString());
                    flag = false;
                }
                else
                {
                    // The stopwatch is stopped only on this branch. The timing logged next covers
                    // everything since the method started, including the delete, the inserts and
                    // the count query.
                    sw.Stop();

                    // The logged figure is sw.ElapsedMilliseconds, tagged with the master's
                    // billno.
                    Log4NetService.NotesToFile(string.Format("{0} 插入第二步6、销售详情数据t_sale_detail{1}毫秒", master.billno, sw.ElapsedMilliseconds));
                }
            }
            catch (Exception ex)
            {
                // Errors from outside the inner transaction land here. They are logged with the
                // same message as an insert failure, so the log alone does not tell the two cases
                // apart.
                SeviceLayer.Log4NetService.NotesToFile("销售数据【t_sale_detail】插入失败！" + ex.ToString());
            }

            // Returns true only when the transaction committed and the count query either matched
            // the list size or threw after the commit.
            return flag;


        }

        /// <summary>
        /// 获取销售详情数据的条数
        /// </summary>
        /// <param name="saleid"></param>
        public int GetSaleDetailCount(string saleid)
        {
            // Counts rows in the final t_sale_detail table, not the _tmp table that InsertDetail
            // writes, for the current spid and sid from CommBusiness. The saleid is quoted with
            // single quotes doubled and null treated as empty, the same way as in the delete
            // statements.
            object obj = DbHelper.ExecuteScalar(string.Format(@"select count(1) from t_sale_detail where spid = {0} and sid = {1} and saleid = '{2}'",
                                           CommBusiness.GetSPID(), CommBusiness.GetSID(), (saleid ?? string.Empty).Replace("'", "''")
                                           ));
            // Maps a null result from ExecuteScalar to 0 instead of passing it to Convert.
            if (obj != null)
                return Convert.ToInt32(obj);
            else
                return 0;
        }

        /// <summary>
        /// inert销售单详情记录做法
        /// </summary>
        /// <param name="cookList">销售单详情Cook集合</param>
        /// <param name="master">订单类</param>
        public bool InsertDetailCook(List<t_sale_cook_tmpDto> cookList, t_sale_master_tmpDto master)
        {
            // As in InsertDetail, the stopwatch times the whole method. Here, though, the timing
            // is logged whether the transaction commits or rolls back.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // flag becomes true only after Commit, and this method has no count check, so the
            // commit alone decides the result. The delete below uses the master's keys with the
            // same quoting as InsertDetail and clears the sale's earlier cooking rows.
            bool flag = false;
            //删除销售单详情数据sql
            string delsql = string.Format(@"delete from t_sale_cook_tmp where 
                                                                 spid = {0} 
                                                             and sid = {1} 
                                                             and saleid = '{2}'",
                                                              master.spid, master.sid, (master.saleid ?? string.Empty).Replace("'", "''"));

            //插入数据信息sql
            string insertsql = @"insert into t_sale_cook_tmp
                                        (
                                            [spid],
                                            [sid],
                                            [saleid],
                                            [onlyid],
                                            [code],
                                            [name],
                                            [price],
                                            [qty],
                                            [ptype],
                                            [status],
                                            [createtime],
                                            [operdate],
                                            [createid],
                                            [createname],
                                            [operid],
                                            [opername]
                                        )
                                    values
                                        (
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
                                            @operdate,
                                            @createid,
                                            @createname,
                                            @operid,
                                            @opername
                                        );";

            // Exceptions outside the transaction, such as getting the connection or starting the
            // transaction, are logged by the outer catch and do not propagate to the caller.
            try
            {
                //数据库连接
                SQLiteConnection conn = DbHelper.getConnection();
                //commmand
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    //事务
                    using (SQLiteTransaction tan = conn.BeginTransaction())
                    {
                        // The delete and the inserts share one transaction, so a failure on any
                        // cooking row rolls back the whole set and restores the rows that were
                        // there before.
                        try
                        {
                            // Enlists the command in the transaction so that Commit and Rollback
                            // below cover every statement it runs.
                            cmd.Transaction = tan;
                            //先删除
                            cmd.CommandText = delsql;
                            // Clearing first makes a repeated call for the same sale replace its
                            // cooking rows instead of duplicating them. With an empty cookList,
                            // the call only clears them.
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = insertsql;
                            // Inserts one row per cooking entry. spid, sid and saleid come from
                            // each entry rather than the master, so the delete above does not
                            // cover entries that carry other keys.
                            foreach (var item in cookList)
                            {
                                // Every value comes from the entry except operdate, which is set
                                // to DateTime.Now at insert time. InsertDetail instead stores
                                // CommBusiness.GetNowMilliSecond() in its operdate column.
                                SQLiteParameter[] ps = new SQLiteParameter[]{
                                                       new SQLiteParameter("@spid",item.spid)                        // item.spid: [spid],                         
                                                      ,new SQLiteParameter("@sid",item.sid)                          // item.sid: [sid],                           
                                                      ,new SQLiteParameter("@saleid",item.saleid)                    // item.saleid: [saleid],                     
                                                      ,new SQLiteParameter("@onlyid",item.onlyid)                    // item.onlyid: [onlyid],                     
                                                      ,new SQLiteParameter("@code",item.code)                        // item.code: [code],                         
                                                      ,new SQLiteParameter("@name",item.name)                        // item.name: [name],                         
                                                      ,new SQLiteParameter("@price",item.price)                      // item.price: [price],                       
                                                      ,new SQLiteParameter("@qty",item.qty)                          // item.qty: [qty],                           
                                                      ,new SQLiteParameter("@ptype",item.ptype)                      // item.ptype: [ptype],                       
                                                      ,new SQLiteParameter("@status",item.status)                    // item.status: [status],                     
                                                      ,new SQLiteParameter("@createtime",item.createtime)            // item.createtime: [createtime],             
                                                      ,new SQLiteParameter("@operdate",DateTime.Now)                 // item.operdate: [operdate],                 
                                                      ,new SQLiteParameter("@createid",item.createid)                // item.createid: [createid],                 
                                                      ,new SQLiteParameter("@createname",item.createname)            // item.createname: [createname],             
                                                      ,new SQLiteParameter("@operid",item.operid)                    // item.operid: [operid],                     
                                                      ,new SQLiteParameter("@opername",item.opername)                // item.opername: [opername]                  
                                    };

                                // Binds this entry's values to the @name placeholders before the
                                // command runs.
                                cmd.Parameters.AddRange(ps);

                                cmd.ExecuteNonQuery();
                            }
                            //提交事务
                            tan.Commit();
                            // This is logged after Commit with the same text as InsertDetail's
                            // success line, so the log does not show which of the two tables was
                            // saved.
                            Log4NetService.NotesToFile(master.billno + @"提交成功");

                            flag = true;

                        }
                        catch (Exception ex)
                        {
                            //出问题回滚
                            tan.Rollback();
                            // The failure is logged and not rethrown; the false result is the
                            // caller's only signal.
                            flag = false;
                            SeviceLayer.Log4NetService.NotesToFile("销售数据【t_sale_cook】插入失败！" + ex.ToString());
                        }
                    }
                }

                // Unlike InsertDetail, the stopwatch is stopped and the timing logged on both the
                // commit and rollback paths, because this step runs after the transaction block
                // either way.
                sw.Stop();

                // The logged figure is the time in milliseconds since the method started, tagged
                // with the master's billno.
                Log4NetService.NotesToFile(string.Format("{0} 插入第二步7、销售做法数据t_sale_cook{1}毫秒", master.billno, sw.ElapsedMilliseconds));
            }
            catch (Exception ex)
            {
                // Logs errors from outside the inner transaction without rethrowing them.
                SeviceLayer.Log4NetService.NotesToFile("销售数据【t_sale_cook】插入失败！" + ex.ToString());
            }


            // Returns true when the transaction committed; the stored rows are not checked
            // afterwards.
            return flag;


        }

        /// <summary>
        /// 根据订单Id查询销售商品详情
        /// </summary>
        /// <param name="saleid">订单Id</param>
        /// <returns>销售详情实体集合</returns>
        public List<t_sale_detail> GetSaleDetailList(string saleid)
        {

            // Reads from the final t_sale_detail table, not t_sale_detail_tmp, limited to the
            // current spid and sid from CommBusiness. The SQL is built by concatenation: saleid is
            // quoted, single quotes are doubled, and null is treated as empty.
            return DbHelper.ExecuteList<t_sale_detail>(
                                      @"select * from t_sale_detail where spid = " +
                                       CommBusiness.GetSPID().ToString() +
                                       @" and sid =" +
                                       CommBusiness.GetSID().ToString() +
                                       @" and saleid =  '" + (saleid ?? string.Empty).Replace("'", "''") + @"' ");
        }


        /// <summary>
        /// 根据订单Id查询销售商品详情
        /// </summary>
        /// <param name="saleid">订单Id</param>
        /// <returns>销售详情实体集合</returns>
        public List<t_sale_cook> GetSaleDetailCookList(string saleid)
        {

            // Uses the same query shape as GetSaleDetailList, against t_sale_cook. A null saleid
            // matches rows whose saleid is the empty string.
            return DbHelper.ExecuteList<t_sale_cook>(
                                      @"select * from t_sale_cook where spid = " +
                                       CommBusiness.GetSPID().ToString() +
                                       @" and sid =" +
                                       CommBusiness.GetSID().ToString() +
                                       @" and saleid =  '" + (saleid ?? string.Empty).Replace("'", "''") + @"' ");
        }


        /// <summary>
        /// 根据saleid 修改sales 数据
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="salesid"></param>
        /// <param name="salesname"></param>
        public void UpdateSalesBysaleid(string saleid, string salesid, string salesname)
        {
            // Errors are logged and swallowed, so the caller cannot tell whether any row changed.
            try
            {
                // Sets salesid and salesname on every t_sale_detail_tmp row with this saleid. The
                // filter is on saleid only, so rows with that saleid under any spid or sid are
                // changed too.
                DbHelper.DbContext.From<t_sale_detail_tmp>()
                    .Where(x => x.saleid == saleid)
                    .Set<string>(x => x.salesid, salesid)
                    .Set<string>(x => x.salesname, salesname)
                    .Update();
            }
            catch (Exception ex)
            {
                // The log entry carries the full exception text; the method returns nothing either
                // way.
                Log4NetService.NotesToFile("根据saleid 修改sales 数据:" + ex.ToString());
            }
        }
    }
}
