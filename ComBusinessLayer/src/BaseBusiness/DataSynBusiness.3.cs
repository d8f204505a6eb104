/*
 * Downloads one table's rows page by page through the update-data service, gathers them in memory,
 * then writes them in one batch call to the local database, scoped by CommBusiness.SID and SPID,
 * and logs how long the write took. Any exception is caught and returned as a failed
 * BusinessResult carrying its message.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.WebApiModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using static Models.DbModels.Constant;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 数据同步类
    /// </summary>
    public class DataSynBusiness : IDataSynBusiness
    {
        /// <summary>
        /// 更新数据管理类
        /// </summary>
        IUpdateDataBusiness _UpdateDataBusiness = new UpdateDataBusiness();

        /// <summary>
        /// 同步数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public BusinessResult SynTableData<T>(string tablename)
        {
            bool bflag = true;
            string sErr = "";

            try
            {
                int page = 0;
                bool flag = true;
                var customerAsign = new List<T>();

                do
                {
                    // Page is raised before each request, so the first request asks for page 1.
                    page += 1;//page从1开始
                    var BasicMsg = _UpdateDataBusiness.CheckTableDown<T>(false, tablename, page);

                    if (BasicMsg == null)
                    {
                        // A null page ends paging, but rows already gathered are still written.
                        flag = false;
                    }
                    else
                    {
                        // A full page of 5000 rows means more may follow. For 12000 rows, pages 1
                        // and 2 return 5000 each and page 3 returns 2000, which stops the loop.
                        flag = BasicMsg.Count >= 5000 ? true : false;
                        customerAsign.AddRange(BasicMsg);
                    }
                }
                while (flag);

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start(); //  开始监视代码运行时间 
                // Rows are written only after all pages are fetched, so a failed fetch writes
                // nothing.
                DbHelper.DbContext.From<T>().BatchUpdateList(customerAsign, CommBusiness.SID, CommBusiness.SPID);
                stopwatch.Stop(); //  停止监视 
                Log4NetService.NotesToFile("BatchUpdateList流式更新:按1000条每批次更新成功,更新表:" + tablename + ",时间:" + stopwatch.Elapsed.TotalSeconds.ToString());
            }
            catch (Exception ex)
            {
                bflag = false;
                sErr = ex.Message;
            }

            return new BusinessResult(bflag, sErr);
        }
    }
}
