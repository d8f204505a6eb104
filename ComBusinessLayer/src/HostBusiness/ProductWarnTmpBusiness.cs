/*
 * Keeps the till's local t_product_warn table of stock warnings in SQLite and mirrors each change
 * to the central server. Listing reads active rows (status 100) for the current shop, optionally
 * narrowed by product and spec. Saving stamps the shop ids on each warning, splits the warnings
 * into inserts and updates, and runs each group as one batched parameterised statement; deleting
 * works the same way. When the global online flag is set, saving and deleting then start a
 * background task that sends the same list through the warning web API. Syncing pages rows in
 * through the update-data service and batch-updates them locally.
 */
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using static ComBusinessLayer.BaseBusiness.CommBusiness;
using static SeviceLayer.Log4NetService;

namespace ComBusinessLayer.HostBusiness
{
    
    /// <summary>
    /// Each instance creates its own API and update-data helpers in its field initialisers, and the
    /// background upload tasks capture this instance.
    /// </summary>
    public class ProductWarnTmpBusiness : IProductWarnTmpBusiness
    {

        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        
        IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();

        /// <summary>
        /// 获取主机预警信息列表
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        public BusinessResult GetMainMachProductWarnList(warnfindListDto warnfindListParam)
        {
            bool success = false;
            string errorMessage = "";
            ObservableCollection<t_sale_detail_tmpDto> list = new ObservableCollection<t_sale_detail_tmpDto>();

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

            watch.Start();

            NotesToFile("开始预警信息查询");

            // Runs before the try block, so an exception here reaches the caller instead of
            // becoming a failed BusinessResult.
            DbHelper.ExecuteSql("update t_product_warn set pagetotalamt=0 where status =100");

            int pageIndex = Convert.ToInt32(warnfindListParam.page);

            int pageSize = Convert.ToInt32(warnfindListParam.pagesize);

            try
            {
                
                // Only rows with status 100 for the current shop id are read; the id is formatted
                // straight into the SQL text.
                string sql = String.Format(@"select * from t_product_warn where status=100 and sid={0} ", GetSID());

                if (!string.IsNullOrWhiteSpace(warnfindListParam.productid))
                {
                    // Single quotes are doubled so a value such as A'B stays one SQL literal,
                    // 'A''B'.
                    sql += " and productid='" + warnfindListParam.productid.Replace("'", "''") + "'";
                }
                if (!string.IsNullOrWhiteSpace(warnfindListParam.specid))
                {
                    sql += " and specid='" + warnfindListParam.specid.Replace("'", "''") + "'";
                }
                List<t_sale_detail_tmpDto> exitslist = DbHelper.ExecuteList<t_sale_detail_tmpDto>(sql);

                // A null list from DbHelper is reported as failure with an empty message, while an
                // empty list counts as success.
                if (exitslist != null)
                {
                    foreach (t_sale_detail_tmpDto product in exitslist)
                    {
                        
                        list.Add(product);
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
                NotesToFile("获取主机预警信息发生异常:" + ex.Message);
                success = false;
                errorMessage = ex.Message;
            }

            watch.Stop();

            NotesToFile("完成预警信息查询");


            // The collection is returned even on failure, in which case it is empty.
            return new BusinessResult(success, errorMessage, list);

        }

        /// <summary>
        /// 更新或新增预警
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult ReplaceMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            bool success = false;
            string errorMessage = "";

            // A null or empty list returns failure with an empty message, without touching the
            // database or starting an upload.
            if (null == list || list.Count <= 0)
            {
                return new BusinessResult(success, errorMessage);
            }
            // Shop ids and the active status the list reads (100) are stamped before matching, so
            // the spid/sid comparison below always uses the current shop, and the background
            // upload sends the stamped values.
            foreach (t_productwarn_detail_tmpDto detail in list)
            {
                detail.spid = GetSPID();
                detail.sid = GetSID();
                detail.status = 100;
            }


            List<t_sale_detail_tmpDto> exitslist = DbHelper.ExecuteList<t_sale_detail_tmpDto>(String.Format(@"select * from t_product_warn where status=100 and sid={0}", GetSID()))?.ToList();



            string insertsql = @"INSERT INTO [t_product_warn] ([sid], [spid], [onlyid], [productid],[specid],[warnqty],[saleqty], [leftqty], [pagetotalamt], [status], [createtime],[updatetime],[opertime],[createid],[createname],[operid],[opername]) 
	                            VALUES (@sid, @spid,@onlyid,@productid,@specid,@warnqty,@saleqty,@leftqty,@pagetotalamt,@status,@createtime,@updatetime,@opertime,@createid,@createname,@operid,@opername)";

            // Rows are matched by productid and specid only; a row without spec reads as UNSPEC.
            string updatesql = @"update t_product_warn set warnqty=@warnqty,saleqty=@saleqty,leftqty=@leftqty,status=@status,updatetime=@updatetime
where productid=@productid and ifnull(nullif(specid,''),'UNSPEC')=@specid";

            List<t_productwarn_detail_tmpDto> addProductWarns = new List<t_productwarn_detail_tmpDto>();//新增

            List<t_productwarn_detail_tmpDto> updateProductWarns = new List<t_productwarn_detail_tmpDto>();//修改

            List<SQLiteParameter[]> inserts = new List<SQLiteParameter[]>();
            foreach (t_productwarn_detail_tmpDto detail in list)
            {
                //先判断是否存在数据
                if (exitslist.Where(c => (c.specid == detail.specid || string.IsNullOrEmpty(c.specid) && string.IsNullOrEmpty(detail.specid)) && c.productid == detail.productid && c.spid == detail.spid && c.sid == detail.sid).FirstOrDefault() != null)
                {
                    updateProductWarns.Add(detail);
                }
                else
                {
                    addProductWarns.Add(detail);
                }
            }
            if (addProductWarns != null && addProductWarns.Count() > 0)
            {
                foreach (t_productwarn_detail_tmpDto detail in addProductWarns)
                {
                    SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",detail.sid),
                    new SQLiteParameter("@spid",detail.spid),
                    new SQLiteParameter("@onlyid",detail.onlyid),
                    new SQLiteParameter("@productid",detail.productid),
                    new SQLiteParameter("@specid",detail.specid),
                    new SQLiteParameter("@warnqty",Convert.ToInt32(detail.warnqty)),
                    new SQLiteParameter("@saleqty",Convert.ToInt32(detail.saleqty)),
                    new SQLiteParameter("@leftqty",Convert.ToInt32(detail.leftqty)),
                    new SQLiteParameter("@pagetotalamt",Convert.ToInt32(detail.pagetotalamt)),
                    new SQLiteParameter("@status",detail.status),
                    new SQLiteParameter("@createtime",detail.createtime),
                    new SQLiteParameter("@updatetime",detail.updatetime),
                    new SQLiteParameter("@opertime",detail.opertime),
                    new SQLiteParameter("@createid",detail.createid),
                    new SQLiteParameter("@createname",detail.createname),
                    new SQLiteParameter("@operid",detail.operid),
                    new SQLiteParameter("@opername",detail.opername)
                    };
                    inserts.Add(parameters);
                }
                // One call with a list of parameter sets; the statement runs once for each set.
                DbHelper.ExecuteSql(insertsql, inserts);
            }

            // A fresh list is needed here so the insert parameter sets are not run again with the
            // update statement.
            inserts = new List<SQLiteParameter[]>();
            if (updateProductWarns != null && updateProductWarns.Count() > 0)
            {
                foreach (t_productwarn_detail_tmpDto detail in updateProductWarns)
                {
                    string specid = "";
                    // A null or empty spec is bound as the literal UNSPEC when the update looks
                    // for its row.
                    if (string.IsNullOrEmpty(detail.specid))
                    {
                        specid = "UNSPEC";
                    }
                    else
                    {
                        specid = detail.specid;
                    }
                    SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",detail.sid),
                    new SQLiteParameter("@spid",detail.spid),
                    new SQLiteParameter("@productid",detail.productid),
                    new SQLiteParameter("@specid",specid),
                    new SQLiteParameter("@warnqty",detail.warnqty),
                    new SQLiteParameter("@saleqty",detail.saleqty),
                    new SQLiteParameter("@leftqty",detail.leftqty),
                    new SQLiteParameter("@status",detail.status),
                    new SQLiteParameter("@updatetime",detail.updatetime)

                    };
                    inserts.Add(parameters);
                }
                DbHelper.ExecuteSql(updatesql, inserts);
            }


            // Success is reported once both batches return; a database exception in either batch
            // is not caught here and reaches the caller.
            success = true;
            //主机强制提交
            if (systemParam.IsOnline)
            {
                // Fire-and-forget: the result is returned before the upload finishes, and any
                // failed result or exception from the upload is discarded.
                Task.Run(() =>
                {
                    try
                    {
                        SubmitMainMachProductWarnList(list, false);
                    }
                    catch { }
                });
            }
            return new BusinessResult(success, errorMessage);
        }
        /// <summary>
        /// 强制提交预警信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult SubmitMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list, bool showLoading = false)
        {
            // Succeeds only when online and the API call succeeds. It checks the online flag again
            // because the flag may have changed after the task was scheduled. When offline, it
            // returns an explanatory message.
            bool success = false;
            string errorMessage = "";
            if (systemParam.IsOnline)
            {
                var resapi = apiProductWarnBusiness.updateWarnPro(list, false);
                if (!resapi.Success)
                {
                    success = false;
                    errorMessage = resapi.Message;
                    return new BusinessResult(success, errorMessage);
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                errorMessage = "主机不在线，请连接主机再操作。";
            }

            return new BusinessResult(success, errorMessage);
        }
        /// <summary>
        /// 同步预警信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult SynProductWarnData()
        {

            bool success = true;
            string errorMessage = "";

            // Rows whose opertype is -1 are left out of the sync.
            SyncLocalUpdateTable<t_product_warn>(@"select * from t_product_warn where opertype!=-1 ", true);



            return new BusinessResult(success, errorMessage);
        }
        /// <summary>
        /// 同步表信息[直接更新]
        /// </summary>
        /// <typeparam name="T">同步数据的类型</typeparam>
        /// <param name="sql">查询语句</param>
        /// <param name="showLoading">是否显示进度:如果是直接开线程上传最好为false，如果上传后要立即下载，建议为true</param>
        void SyncLocalUpdateTable<T>(string sql, bool showLoading = false) where T : BaseModel
        {
            // Pages are requested starting at 1. A page of 5000 or more rows means another may
            // follow. For example, 12000 rows arrive as 5000, 5000 and 2000, which takes three
            // calls; 10000 rows take a third call, which ends the loop with a short or null page.
            int pageIndex = 0;
            bool hasMore = true;
            List<T> lists = new List<T>();

            do
            {
                pageIndex++;
                var localList = updateDataBusiness.CheckTableDown<T>(false, sql, pageIndex);
                // In a do-while, continue jumps to the condition, and since hasMore is now false
                // the loop ends.
                if (localList == null) { hasMore = false; continue; }
                hasMore = (localList.Count >= 5000);

                lists.AddRange(localList);

            }
            while (hasMore);

            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();

            // All pages are gathered first and written in one batch with the shop ids; an empty
            // list is still passed through.
            DbHelper.DbContext.From<T>().BatchUpdateList(lists, SID, SPID);


            watch.Stop();

            // The logged time covers only the batch update, not the paging.
            NotesToFile("SQL-SYN:" + watch.Elapsed.TotalSeconds.ToString());
        }
        /// <summary>
        /// 主机删除预警信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        BusinessResult SubmitMainMachDelProWarn(List<t_productwarn_detail_tmpDto> list, bool showLoading = false)
        {
            // Unlike the update submit, going offline returns failure with an empty message.
            bool success = false;
            string errorMessage = "";
            //同步删除预警

            if (systemParam.IsOnline)
            {
                var resapi = apiProductWarnBusiness.delWarnPro(list, false);
                if (!resapi.Success)
                {
                    success = false;
                    errorMessage = resapi.Message;
                    return new BusinessResult(success, errorMessage);
                }
                else
                {
                    success = true;
                }
            }


            return new BusinessResult(success, errorMessage);
        }

        /// <summary>
        /// 删除预警信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public BusinessResult DeleteMainMachProductWarnList(List<t_productwarn_detail_tmpDto> list)
        {
            bool success = false;
            string errorMessage = "";

            // A null or empty list returns failure and deletes nothing.
            if (null == list || list.Count <= 0)
            {

                return new BusinessResult(success, errorMessage);
            }


            string deletesql = @"delete from t_product_warn where productid=@productid and ifnull(nullif(specid,''),'UNSPEC')=@specid";

            List<SQLiteParameter[]> inserts = new List<SQLiteParameter[]>();
            inserts = new List<SQLiteParameter[]>();
            if (list != null)
            {
                foreach (t_productwarn_detail_tmpDto detail in list)
                {
                    // A blank spec is bound as UNSPEC, the same key the update path uses.
                    string specid = string.IsNullOrWhiteSpace(detail.specid)? "UNSPEC":detail.specid;
                    SQLiteParameter[] parameters = {

                    new SQLiteParameter("@productid",detail.productid),
                    new SQLiteParameter("@specid",specid)

                    };
                    inserts.Add(parameters);
                }
                DbHelper.ExecuteSql(deletesql, inserts);
            }



            success = true;

            //主机强制提交
            if (systemParam.IsOnline)
            {
                // Background delete upload; its result and any exception are discarded, and the
                // caller gets the local result at once.
                Task.Run(() =>
                {
                    try
                    {
                        SubmitMainMachDelProWarn(list, false);
                    }
                    catch { }

                });
            }

            return new BusinessResult(success, errorMessage);
        }
    }
}
