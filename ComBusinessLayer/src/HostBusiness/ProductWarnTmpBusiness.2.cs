/*
 * Reads, saves and deletes product sales-limit warnings in the local SQLite database and mirrors
 * saves and deletes to the server. Reads return rows of t_sale_detail_tmp for the current sid with
 * tranType 10, optionally narrowed by product and spec. Saving stamps each warning with the
 * terminal's sid and spid, sorts the rows into inserts and updates by matching them against the
 * stored warn rows, and writes both with parameterized batch SQL. Saves and deletes finish
 * locally first; only when the system parameters say the terminal is online is the list sent to
 * the server, on a background task whose errors are ignored. A full download pages t_product_warn
 * from the server and writes every row in one batch.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ComBusinessLayer.HostBusiness
{
    public class ProductWarnTmpBusiness : IProductWarnTmpBusiness
    {
        /// <summary>
        /// Server client that the background helpers use to push changed and deleted warnings.
        /// </summary>
        IApiProductWarnBusiness apiProductWarnBusiness = new ComBusinessLayer.WebApiBusiness.ApiProductWarnBusiness();
        /// <summary>
        /// Supplies the numbered pages of server table data that CheckTableDown reads.
        /// </summary>
        private IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();

        /// <summary>
        /// Always returns an ObservableCollection, which is empty when the query returns null or
        /// throws. Success is false in both cases, and only the exception case fills the message.
        /// </summary>
        public BusinessResult GetMainMachProductWarnList(warnfindListDto warnfindListParam)
        {
            Log4NetService.NotesToFile("获取预警商品列表数据！");
            bool success = false;
            string message = "";
            DbHelper.ExecuteSql("PRAGMA table_info(t_sale_detail_tmp);");
            ObservableCollection<t_sale_detail_tmpDto> data = new ObservableCollection<t_sale_detail_tmpDto>();
            // These conversions run outside the try block, so a value that Convert cannot parse is
            // thrown to the caller instead of coming back as a failed result.
            int pageIndex = Convert.ToInt32(warnfindListParam.page);
            int pageSzie = Convert.ToInt32(warnfindListParam.pagesize);
            try
            {
                // The sid comes from CommBusiness.GetSID() and is formatted straight into the
                // literal.
                string sql = string.Format(@"SELECT * FROM t_sale_detail_tmp WHERE sid = '{0}' and tranType = 10 ", CommBusiness.GetSID());
                if (!string.IsNullOrWhiteSpace(warnfindListParam.productid))
                {
                    // Each quote in the id is doubled so it stays inside the SQL literal. For
                    // example, a'b becomes 'a''b'.
                    sql = sql + " and productid = '" + warnfindListParam.productid.Replace("'", "''") + "'";
                }
                if (!string.IsNullOrWhiteSpace(warnfindListParam.specid))
                {
                    sql = sql + " and specid = '" + warnfindListParam.specid.Replace("'", "''") + "'";
                }
                List<t_sale_detail_tmpDto> list = DbHelper.ExecuteList<t_sale_detail_tmpDto>(sql);
                // A null list means the query gave nothing back. The result is then a failure with
                // an empty collection and an empty message.
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        data.Add(item);
                    }
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取预警商品列表数据出现异常：" + ex.Message);
                success = false;
                message = ex.Message;
            }
            return new BusinessResult(success, message, data);
        }
        /// <summary>
        /// A null or empty list returns a failure at once, without touching the database or the
        /// server.
        /// </summary>
        public BusinessResult ReplaceMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return new BusinessResult(false, "");
            }
            foreach (var item in list)
            {
                // Overwrites sid and spid on the caller's own objects. These stamped values are
                // what get matched, written and uploaded.
                item.spid = CommBusiness.GetSPID();
                item.sid = CommBusiness.GetSID();
            }
            // The stored warn rows for this sid are loaded once to sort the batch. If ExecuteList
            // returns null, saleDetails stays null and every item is inserted.
            List<t_productwarn_detail_tmpDto> saleDetails = DbHelper.ExecuteList<t_productwarn_detail_tmpDto>(string.Format(@"SELECT * FROM t_productwarn_detail_tmp WHERE sid = '{0}' ", CommBusiness.GetSID()))?.ToList();

            // OR REPLACE makes a row whose key already exists overwrite the old row instead of
            // failing.
            string insertSql = @"INSERT OR REPLACE INTO t_productwarn_detail_tmp(sid,spid,onlyid,productid,specid,warnqty,saleqty,leftqty,status,createtime,updatetime,opertime,createid,createname,operid,opername)
                                 VALUES(@sid,@spid,@onlyid,@productid,@specid,@warnqty,@saleqty,@leftqty,@status,@createtime,@updatetime,@opertime,@createid,@createname,@operid,@opername);";
            string updateSql = @"UPDATE t_productwarn_detail_tmp
                                 SET warnqty = @warnqty, saleqty = @saleqty, leftqty = @leftqty, status = @status, updatetime = @updatetime WHERE sid = @sid and spid = @spid and onlyid = @onlyid and productid = @productid and specid = @specid;";

            List<SQLiteParameter[]> lstInsertPara = new List<SQLiteParameter[]>();
            List<SQLiteParameter[]> lstUpdatePara = new List<SQLiteParameter[]>();
            List<t_productwarn_detail_tmpDto> insertList = new List<t_productwarn_detail_tmpDto>();
            List<t_productwarn_detail_tmpDto> updateList = new List<t_productwarn_detail_tmpDto>();
            foreach (t_productwarn_detail_tmpDto item in list)
            {
                // A row counts as existing only if specid, productid, onlyid, spid and sid all match. For
                // example, product 12 with spec "3" updates only when a stored warn row has those
                // same values.
                if (saleDetails?.FirstOrDefault(c => c.specid == item.specid && c.productid == item.productid && c.onlyid == item.onlyid && c.spid == item.spid && c.sid == item.sid) != null)
                {
                    updateList.Add(item);
                }
                else
                {
                    insertList.Add(item);
                }
            }
            if (insertList != null && insertList.Count() > 0)
            {
                foreach (var item in insertList)
                {
                    // The three quantities are converted to Int32 for inserts, so a non-numeric
                    // quantity throws here.
                    SQLiteParameter[] para = {
                    new SQLiteParameter("@sid", item.sid),
                    new SQLiteParameter("@spid", item.spid),
                    new SQLiteParameter("@onlyid", item.onlyid),
                    new SQLiteParameter("@productid", item.productid),
                    new SQLiteParameter("@specid",item.specid),
                    new SQLiteParameter("@warnqty", Convert.ToInt32(item.warnqty)),
                    new SQLiteParameter("@saleqty", Convert.ToInt32(item.saleqty)),
                    new SQLiteParameter("@leftqty",Convert.ToInt32(item.leftqty)),
                    new SQLiteParameter("@status", item.status),
                    new SQLiteParameter("@createtime",item.createtime),
                    new SQLiteParameter("@updatetime", item.updatetime),
                    new SQLiteParameter("@opertime", item.opertime),
                    new SQLiteParameter("@createid",item.createid),
                    new SQLiteParameter("@createname", item.createname),
                    new SQLiteParameter("@operid", item.operid),
                    new SQLiteParameter("@opername", item.opername) };
                    lstInsertPara.Add(para);
                }
                //插入子明细

                DbHelper.ExecuteSql(insertSql, lstInsertPara);
            }
            lstUpdatePara = new List<SQLiteParameter[]>();
            if (updateList != null && updateList.Count() > 0)
            {
                foreach (var item in updateList)
                {
                    string specid = "";
                    // A null or empty specid is stored as "0" on the update path. The insert path
                    // keeps specid as given.
                    if (String.IsNullOrEmpty(item.specid))
                    {
                        specid = "0";
                    }
                    else
                    {
                        specid = item.specid;
                    }
                    // Update quantities are passed as they are, without the Int32 conversion used
                    // for inserts.
                    SQLiteParameter[] para = {
                        new SQLiteParameter("@sid", item.sid),
                    new SQLiteParameter("@spid", item.spid),
                    new SQLiteParameter("@onlyid", item.onlyid),
                    new SQLiteParameter("@productid", item.productid),
                    new SQLiteParameter("@specid",specid),
                    new SQLiteParameter("@warnqty", item.warnqty),
                    new SQLiteParameter("@saleqty", item.saleqty),
                    new SQLiteParameter("@leftqty",item.leftqty),
                    new SQLiteParameter("@status", item.status),
                    new SQLiteParameter("@updatetime", item.updatetime)
                    };
                    lstUpdatePara.Add(para);
                }
                DbHelper.ExecuteSql(updateSql, lstUpdatePara);
            }

            bool success = true;
            // The local writes are already done, so success is true whatever the server later
            // answers.
            if (CommBusiness.systemParam.IsOnline == true)
            {
                // Fire-and-forget: the method returns before the upload finishes, and any
                // exception from it is swallowed.
                Task.Run(() =>
                {
                    try
                    {
                        updateProductWarnInfo(list, false);
                    }
                    catch
                    {
                    }
                });
            }
            return new BusinessResult(success, "");
        }
        /// <summary>
        /// Checks the online flag again because it runs later on a worker thread. It returns a
        /// failure carrying either the server's message or an offline notice. The only caller shown
        /// ignores the result.
        /// </summary>
        private BusinessResult updateProductWarnInfo(List<t_productwarn_detail_tmpDto> list, bool showLoading = false)
        {
            bool success = false;
            string message = "";
            if (CommBusiness.systemParam.IsOnline == true)
            {
                BusinessResult businessResult = apiProductWarnBusiness.updateWarnPro(list, false);
                if (businessResult.Success == false)
                {
                    success = false;
                    message = businessResult.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                message = "目前处离线状态无法提交";
            }
            return new BusinessResult(success, message);
        }


        /// <summary>
        /// Always reports success. An exception during download or writing reaches the caller
        /// instead.
        /// </summary>
        public BusinessResult SynProductWarnData()
        {
            bool success = true;
            string message = "";

            CheckTableDown<t_product_warn>("t_product_warn", true);

            return new BusinessResult(success, message);
        }

        /// <summary>
        /// Requests pages numbered from 1 until a page is null or holds fewer than 5000 rows. For
        /// example, 12000 rows arrive as pages of 5000, 5000 and 2000, which takes three requests.
        /// Exactly 10000 rows takes a third request that must come back short or null.
        /// </summary>
        private void CheckTableDown<T>(string tableName, bool showLoading = false)
        {
            int serialNumber = 0;
            bool tableDownFlag = true;

            List<T> itemDetilsAll = new List<T>();
            do
            {
                serialNumber++;
                List<T> detailPages = updateDataBusiness.CheckTableDown<T>(false, tableName, serialNumber);
                // A null page ends the loop and adds nothing.
                if (detailPages == null)
                {
                    tableDownFlag = false;
                }
                else
                {
                    if (detailPages.Count < 5000)
                        tableDownFlag = false;
                    else
                        tableDownFlag = true;

                    itemDetilsAll.AddRange(detailPages);
                }
            } while (tableDownFlag);

            var sw = new Stopwatch();

            sw.Start();

            // Every page is written in one batch only after the download loop ends. If a page
            // request throws, nothing is written locally.
            DbHelper.DbContext.From<T>().BatchUpdateList(itemDetilsAll, CommBusiness.SID, CommBusiness.SPID);

            sw.Stop();

            // The logged time covers only the batch write, not the download.
            Log4NetService.NotesToFile("Fastest<T>().BulkCopy : " + sw.Elapsed.TotalSeconds.ToString());
        }
        /// <summary>
        /// Unlike updateProductWarnInfo, it gives an empty message when offline.
        /// </summary>
        private BusinessResult delWarnProInfo(List<t_productwarn_detail_tmpDto> list,bool showLoading = false)
        {
            bool success = false;
            string message = "";
            if (CommBusiness.systemParam.IsOnline == true)
            {
                BusinessResult businessResult = apiProductWarnBusiness.delWarnPro(list, false);
                if (businessResult.Success == false)
                {
                    success = false;
                    message = businessResult.Message;
                    return new BusinessResult(success, message);
                }
                else
                {
                    success = true;
                }
            }
            return new BusinessResult(success, message);
        }

        /// <summary>
        /// A null or empty list returns a failure before any database or server work.
        /// </summary>
        public BusinessResult DeleteMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return new BusinessResult(false, "");
            }
            // Creates the table if it is missing, so the DELETE below does not fail on a fresh
            // database.
            DbHelper.ExecuteSql(@"CREATE TABLE IF NOT EXISTS t_productwarn_detail_tmp(onlyid INT, productid INT,specid INT,warnqty INT,saleqty INT,leftqty INT,status INT,updatetime TimeStamp,createtime TimeStamp,opertime TimeStamp,createid INT,createname VARCHAR(200),operid INT ,opername varchar(200),sid INT, spid INT, PRIMARY KEY(sid,spid, onlyid, productid, specid) ON CONFLICT REPLACE);")
;

            // Matches only productid and specid, so matching rows go for every sid, spid and
            // onlyid.
            string removeSql = @"DELETE FROM t_productwarn_detail_tmp where productid=@productid and specid = @specid";
            List<SQLiteParameter[]> removeP = new List<SQLiteParameter[]>();
            removeP = new List<SQLiteParameter[]>();
            if (list != null)
            {
                foreach (var item in list)
                {
                    // A blank or whitespace specid becomes "0", just as on the update path.
                    string specid = string.IsNullOrWhiteSpace(item.specid) ? @"0" : item.specid;
                    SQLiteParameter[] para = {
                        new SQLiteParameter("@productid", item.productid),
                        new SQLiteParameter("@specid",specid)
                    };
                    removeP.Add(para);
                }
                DbHelper.ExecuteSql(removeSql, removeP);
            }
            bool success = true;
            string message = "";
            // The local delete has already happened. The server call runs in the background and
            // its errors are ignored.
            if (CommBusiness.systemParam.IsOnline == true)
            {
                Task.Run(() =>
                {
                    try
                    {
                        delWarnProInfo(list, false);
                    }
                    catch
                    {
                    }
                });
            }

            return new BusinessResult(success, message);
        }
    }
}
