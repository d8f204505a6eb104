/*
 * Keeps the local SQLite product warning rows for the current store in step with user edits and
 * with the server. Reads query the database directly, filtered by the store id from CommBusiness.
 * Replace and delete change local rows first. When the system is online they then push the same
 * list to the web API on a background task, and that task's result and errors are discarded.
 * Deletes are soft: rows are flagged status 1 and only physically removed at the start of the next
 * delete call. A separate sync pulls t_product_warn rows page by page from the update service and
 * writes them in one batch.
 */
using Com.Common;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;
using SeviceLayer.DbService;
using SeviceLayer.Log4NetService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ComBusinessLayer.HostBusiness
{
    public class ProductWarnTmpBusiness : IProductWarnTmpBusiness
    {
        /// <summary>
        /// Both collaborators are created with each instance and kept for its lifetime. The API one
        /// serves the background uploads and deletes, and the update one serves the paged downloads
        /// in CheckTableDownInfo.
        /// </summary>
        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();

        /// <summary>
        /// Returns status-0 rows of t_sale_detail_tmp for the current sid, optionally narrowed by
        /// product and spec, as an ObservableCollection inside the BusinessResult.
        /// </summary>
        public BusinessResult GetMainMachProductWarnList(warnfindListDto warnfindListParam)
        {
            Log4NetService.NotesToFile("开始查询;");
            bool success = false;
            string mesg = "";
            ObservableCollection<t_sale_detail_tmpDto> _Data = new ObservableCollection<t_sale_detail_tmpDto>();
            // These conversions run before the try block, so a page or pagesize value that
            // Convert.ToInt32 cannot parse throws straight to the caller instead of becoming a
            // failed result.
            int _pageindex = Convert.ToInt32(warnfindListParam.page);
            int _pagesize = Convert.ToInt32(warnfindListParam.pagesize);
            string sql_sp = "";
            try
            {
                sql_sp = $"select * from `t_sale_detail_tmp` where status = 0  and sid = '{CommBusiness.GetSID()}' ";
                if (!string.IsNullOrWhiteSpace(warnfindListParam.productid))
                {
                    // Single quotes are doubled so the value stays inside the SQL literal. For
                    // example, a'b becomes a''b, which SQLite reads back as a'b.
                    sql_sp = sql_sp + " and productid = '" + warnfindListParam.productid.Replace("'", "''") + "' ";
                }
                if (!string.IsNullOrWhiteSpace(warnfindListParam.specid))
                {
                    sql_sp = sql_sp + " and specid = '" + warnfindListParam.specid.Replace("'", "''") + "' ";
                }
                List<t_sale_detail_tmpDto> list = DbHelper.ExecuteList<t_sale_detail_tmpDto>(sql_sp);
                // A null list gives a failed result with an empty message and an empty collection.
                // An empty list still counts as success.
                if (list != null)
                {
                    foreach (t_sale_detail_tmpDto item in list)
                    {
                        _Data.Add(item);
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
                // On an exception the message is returned with whatever rows were already copied,
                // which is none, because the copy loop runs after the query.
                Log4NetService.NotesToFile("查询明细出错:" + ex.Message);
                success = false;
                mesg = ex.Message;
            }
            BusinessResult result = new BusinessResult(success, mesg, _Data);
            return result;
        }
        /// <summary>
        /// Upserts warning rows for the current store. Each item is inserted, or updated if a
        /// status-0 row with the same product, spec, spid and sid already exists. The list is then
        /// uploaded in the background when online.
        /// </summary>
        public BusinessResult ReplaceMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            // Null or empty input returns failure without touching the database or the server.
            if (list == null || list.Count <= 0)
            {
                return new BusinessResult(false, "");
            }
            bool success = false;
            string mesg = "";
            foreach (var item in list)
            {
                // The ids are stamped before matching because the match below compares spid and
                // sid. This overwrites any values the caller supplied.
                item.spid = CommBusiness.GetSPID();
                item.sid = CommBusiness.GetSID();
            }
            // Existing rows are loaded once. A null result becomes an empty list, so every item
            // then goes to the insert branch.
            var saledatalist = DbHelper.ExecuteList<t_productwarn_detail_tmpDto>($"select * from `t_productwarn_detail_tmp` where status = 0  and sid = '{CommBusiness.GetSID()}' ")?.ToList() ?? new List<t_productwarn_detail_tmpDto>();
            string addsql = "INSERT INTO `t_productwarn_detail_tmp` (`sid`,`spid`,`onlyid`,`productid`,`specid`,`warnqty`,`saleqty`,`leftqty`,`status`,`createtime`,`updatetime`,`opertime`,`createid`,`createname`,`operid`,`opername`) VALUES (@sid,@spid,@onlyid,@productid,@specid,@warnqty,@saleqty,@leftqty,@status,@createtime,@updatetime,@opertime,@createid,@createname,@operid,@opername)";
            string updatasql = "UPDATE `t_productwarn_detail_tmp` set `warnqty` = @warnqty,`saleqty` = @saleqty , `leftqty` = @leftqty  , `updatetime` = @updatetime where `sid` = @sid and `productid` = @productid and `specid` = @specid ";
            List<t_productwarn_detail_tmpDto> updatelist = new List<t_productwarn_detail_tmpDto>();
            List<t_productwarn_detail_tmpDto> addlist = new List<t_productwarn_detail_tmpDto>();
            List<SQLiteParameter[]> updparams = new List<SQLiteParameter[]>();
            foreach (var item in list)
            {
                // Example: with a stored row (P1, S1) and input items (P1, S1) and (P2, S1), the
                // first is updated and the second is inserted. Matching is exact, so an empty
                // specid only matches a stored empty specid.
                if (saledatalist.Where(c => c.specid == item.specid && c.productid == item.productid && c.spid == item.spid && c.sid == item.sid).FirstOrDefault() != null)
                {
                    updatelist.Add(item);
                }
                else
                {
                    addlist.Add(item);
                }
            }

            #region insert
            if (addlist != null && addlist.Count() > 0)
            {
                foreach (var item in addlist)
                {
                    // Inserts take every column from the item itself, with the three quantities
                    // converted to Int32 and specid passed unchanged.
                    SQLiteParameter[] sQLiteParameters = new SQLiteParameter[] {
                         new SQLiteParameter("@sid",item.sid),
new SQLiteParameter("@spid",item.spid),
new SQLiteParameter("@onlyid",item.onlyid),
new SQLiteParameter("@productid",item.productid),
new SQLiteParameter("@specid",item.specid),
new SQLiteParameter("@warnqty",Convert.ToInt32(item.warnqty)),
new SQLiteParameter("@saleqty",Convert.ToInt32(item.saleqty)),
new SQLiteParameter("@leftqty",Convert.ToInt32(item.leftqty)),
new SQLiteParameter("@status",item.status),
new SQLiteParameter("@createtime",item.createtime),
new SQLiteParameter("@updatetime",item.updatetime),
new SQLiteParameter("@opertime",item.opertime),
new SQLiteParameter("@createid",item.createid),
new SQLiteParameter("@createname",item.createname),
new SQLiteParameter("@operid",item.operid),
new SQLiteParameter("@opername",item.opername)
                      };
                    updparams.Add(sQLiteParameters);
                }
                // All insert parameter sets are handed to ExecuteSql in a single call with the
                // same statement.
                DbHelper.ExecuteSql(addsql, updparams);
            }
            #endregion

            #region update
            // A fresh list is needed here; reusing the old one would resend the insert parameter
            // sets with the update statement.
            updparams = new List<SQLiteParameter[]>();
            if (updatelist != null && updatelist.Count() > 0)
            {
                foreach (var item in updatelist)
                {
                    string _specid = "";
                    // An empty specid is swapped for the default zero spec id before it reaches
                    // the WHERE clause of the update.
                    if (string.IsNullOrEmpty(item.specid))
                    {
                        _specid = CommBusiness.Def_SpecItemZeroId;
                    }
                    else
                    {
                        _specid = item.specid;
                    }
                    SQLiteParameter[] sQLiteParameters = new SQLiteParameter[] {
                        new SQLiteParameter("@sid",item.sid),
                        new SQLiteParameter("@spid",item.spid),
                        new SQLiteParameter("@productid",item.productid),
                        new SQLiteParameter("@specid",_specid),
                        new SQLiteParameter("@warnqty", item.warnqty),
                        new SQLiteParameter("@saleqty", item.saleqty),
                        new SQLiteParameter("@leftqty",item.leftqty),
                        new SQLiteParameter("@status",item.status),
                        new SQLiteParameter("@updatetime",item.updatetime)
                      };
                    updparams.Add(sQLiteParameters);
                }
                DbHelper.ExecuteSql(updatasql, updparams);
            }
            #endregion
            // Success is set once both writes have returned. An exception thrown by either write
            // leaves the method before this point and reaches the caller.
            success = true;
            if (CommBusiness.systemParam.IsOnline)
            {
                //异步上传预警商品数据
                Task.Run(() =>
                {
                    try
                    {
                        // The upload runs on a thread-pool task, and any exception it raises is
                        // caught and dropped. The caller's result therefore never reflects the
                        // server outcome.
                        PushProductWarnList(list);
                    }
                    catch
                    {
                    }
                });
            }
            BusinessResult result = new BusinessResult(success, mesg);
            return result;
        }
        /// <summary>
        /// 上传预警商品
        /// </summary>
        /// <param name="idsQuery"></param>
        /// <param name="isDelete"></param>
        /// <returns></returns>
        private BusinessResult PushProductWarnList(List<t_productwarn_detail_tmpDto> idsQuery, bool isDelete = false)
        {
            bool success = false;
            string mesg = "";
            // The online flag is read again here. When offline, the method returns failure with
            // the standalone-mode message.
            if (CommBusiness.systemParam.IsOnline == true)
            {
                // A server failure is passed back with the API's message. Success needs only the
                // API result to succeed.
                BusinessResult result2 = apiProductWarnBusiness.updateWarnPro(idsQuery, false);
                if (result2.Success == false)
                {
                    success = false;
                    mesg = result2.Message;
                    result2 = new BusinessResult(success, mesg);
                    return result2;
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                mesg = "当前为单机模式";
            }
            return new BusinessResult(success, mesg);
        }

        /// <summary>
        /// 同步 预警商品
        /// </summary>
        /// <returns></returns>
        public BusinessResult SynProductWarnData()
        {
            // The result is always success. Any exception from the download or batch write
            // propagates to the caller.
            bool success = true;
            string mesg = "";
            CheckTableDownInfo<t_product_warn>("ts", true);
            return new BusinessResult(success, mesg);
        }

        /// <summary>
        /// Downloads all pages of T through CheckTableDown, starting at page 1. It then writes the
        /// collected rows in one BatchUpdateList call for the current SID and SPID and logs the
        /// elapsed seconds.
        /// </summary>
        private void CheckTableDownInfo<T>(string ts, bool upload = false) where T : BaseModel
        {
            int pageIndex = 0;
            bool hasNextPage = true;
            List<T> all = new List<T>();
            do
            {
                pageIndex++;
                List<T> list = updateDataBusiness.CheckTableDown<T>(false, ts, pageIndex);
                if (list != null)
                {
                    // A full page of 5000 or more rows means another page is requested. Example:
                    // pages of 5000, 5000 and 1200 take three calls and collect 11200 rows. If the
                    // last page holds exactly 5000, one more call follows and stops on an empty or
                    // null page.
                    hasNextPage = list.Count >= 5000;
                    all.AddRange(list);
                }
                else
                {
                    hasNextPage = false;
                }

            } while (hasNextPage);
            Stopwatch sw2 = new Stopwatch();
            sw2.Start();
            // The write happens only after every page is in memory, so an exception during paging
            // leaves the table untouched.
            DbHelper.DbContext.From<T>().BatchUpdateList(all, CommBusiness.SID, CommBusiness.SPID);
            sw2.Stop();
            Log4NetService.NotesToFile(" 耗时秒：" + sw2.Elapsed.TotalSeconds.ToString());
        }
        /// <summary>
        /// Sends the list to the API delete endpoint. When offline it returns failure with an empty
        /// message. On API failure it carries the server message.
        /// </summary>
        private BusinessResult deleteProductWarnList(List<t_productwarn_detail_tmpDto> idsQuery, bool isDelete = false)
        {
            bool success = false;
            string mesg = "";

            if (CommBusiness.systemParam.IsOnline == true)
            {
                BusinessResult result2 = apiProductWarnBusiness.delWarnPro(idsQuery, false);

                if (result2.Success == false)
                {
                    success = false;
                    mesg = result2.Message;
                    result2 = new BusinessResult(success, mesg);
                    return result2;
                }
                else
                {
                    success = true;
                }
            }
            return new BusinessResult(success, mesg);
        }

        /// <summary>
        /// Soft-deletes the given warning rows for the current store and, when online, removes them
        /// on the server in the background.
        /// </summary>
        public BusinessResult DeleteMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            if (list == null || list.Count <= 0)
            {
                return new BusinessResult(false, "");
            }
            bool success = false;
            string mesg = "";
            // Rows flagged status 1 by the previous delete call are purged first. Rows flagged
            // below therefore stay in the table until the next call to this method.
            DbHelper.ExecuteSql("delete from `t_productwarn_detail_tmp` where status = 1 and sid = @sid ", new SQLiteParameter[] { new SQLiteParameter("@sid", CommBusiness.GetSID()) });
            //update status
            string updsql = "UPDATE `t_productwarn_detail_tmp` set `status` = '1'  where `sid` = @sid and `productid` = @productid and `specid` = @specid ";
            List<SQLiteParameter[]> updparams = new List<SQLiteParameter[]>();
            updparams = new List<SQLiteParameter[]>();
            if (list != null)
            {
                foreach (var item in list)
                {
                    // A null, empty or whitespace specid maps to the default zero spec id, so the
                    // WHERE clause targets rows stored with that id.
                    string _specid = string.IsNullOrWhiteSpace(item.specid) ? CommBusiness.Def_SpecItemZeroId : item.specid;
                    SQLiteParameter[] sQLiteParameters = new SQLiteParameter[] {
                        new SQLiteParameter("@sid",CommBusiness.GetSID()),
                        new SQLiteParameter("@productid",item.productid),
                        new SQLiteParameter("@specid",_specid),
                      };
                    updparams.Add(sQLiteParameters);
                }
                // Every flag update goes through one ExecuteSql call with a parameter set per
                // item. Items with no matching row change nothing.
                DbHelper.ExecuteSql(updsql, updparams);
            }
            success = true;
            //上传服务器
            if (CommBusiness.systemParam.IsOnline)
            {
                // As with replace, the server delete runs on a background task whose exceptions
                // are swallowed. The returned result covers only the local update.
                Task.Run(() =>
                {
                    try
                    {
                        deleteProductWarnList(list);
                    }
                    catch
                    {
                    }
                });
            }
            BusinessResult result = new BusinessResult(success, mesg);
            return result;
        }
    }
}
