/*
 * Pulls one table from the cloud page by page, collects every row in memory, then writes them to
 * the local database in a single batch and logs how long that write took. Pages are requested from
 * 1 upward. Any exception during download or write becomes a failed BusinessResult carrying the
 * exception message.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 数据同步
    /// </summary>
	public class DataSynBusiness : ComBusinessLayer.IBaseBusiness.IDataSynBusiness
    {
        /// <summary>
        /// Created once per instance and reused for every page request.
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IUpdateDataBusiness updateDataBusiness = new ComBusinessLayer.WebApiBusiness.UpdateDataBusiness();

        /// <summary>
        /// 同步单个表格数据
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult SynTableData<T>(string tablename)
        {
            bool flg = true;
            string msg = "";
            try
            {
                var count = 0;
                bool hasMoreFlg = true;

                System.Collections.Generic.List<T> lstTable = new System.Collections.Generic.List<T>();

                do
                {
                    count++;

                    var result = updateDataBusiness.CheckTableDown<T>(false, tablename, count);
                    if (result == null)
                    {
                        hasMoreFlg = false;
                    }
                    else
                    {
                        // A full page of 5000 rows means another page may follow. For example,
                        // 12,300 rows arrive as pages of 5000, 5000 and 2300, and the third page
                        // stops the loop.
                        if (result.Count >= 5000)
                        {
                            hasMoreFlg = true;
                        }
                        else
                        {
                            hasMoreFlg = false;
                        }
                        lstTable.AddRange(result);
                    }
                }
                while (hasMoreFlg);

                // 开启计时器
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                // The timer covers only the local write, not the download.
                stopwatch.Start();

                // 更新本地数据库数据
                SeviceLayer.DbService.DbHelper.DbContext.From<T>().BatchUpdateList(lstTable, CommBusiness.SID, CommBusiness.SPID);

                // 暂停计时器
                stopwatch.Stop();

                // 记录每个表格的更新耗时
                SeviceLayer.Log4NetService.NotesToFile("更新配置表--" + tablename + "," + " 耗时-->" + stopwatch.Elapsed.TotalSeconds.ToString());
            }
            catch (System.Exception ex)
            {
                flg = false;
                msg = ex.Message;
            }

            // On success, flg is still true and msg is still empty.
            return new Models.DtoModels.BusinessResult(flg, msg);
        }
    }
}
