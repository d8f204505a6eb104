/*
 * Downloads one table page by page, starting at page 1, and keeps every row in memory. It then
 * writes the whole list in a single batch scoped by CommBusiness.SID and SPID, timing only that
 * write. Any exception, whether from the download or the write, becomes a failed result that
 * carries the exception message.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ComBusinessLayer.BaseBusiness
{
    public class DataSynBusiness: IDataSynBusiness
    {
        IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        /// <summary>
        /// 只同步指定表的数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public BusinessResult SynTableData<T>(string tablename)
        {
            bool isSuccess = true;
            string msg = "";
            try
            {
                // Starts at 0 because the counter is incremented before each request, so the first
                // request asks for page 1.
                int pageIndex = 0;
                bool haveData = true;
                List<T> listData = new List<T> { };
                while (haveData)
                {
                    pageIndex++;
                    List<T> onelistData = updateDataBusiness.CheckTableDown<T>(false, tablename, pageIndex);
                    if (onelistData == null)
                    {
                        haveData = false;
                    }
                    else
                    {
                        // Only a full page of 5000 rows triggers another request. For example,
                        // 12000 rows arrive as 5000, 5000 and 2000, and the loop stops after page
                        // 3.
                        haveData = onelistData.Count >= 5000;
                        listData.AddRange(onelistData);
                    }
                }
                // The timer starts after the download, so the logged seconds cover only the local
                // write.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                DbHelper.DbContext.From<T>().BatchUpdateList(listData, CommBusiness.SID, CommBusiness.SPID);
                stopwatch.Stop();
                Log4NetService.NotesToFile("" + tablename +"更新所用时间="+ stopwatch.Elapsed.TotalSeconds);
            }
            catch (Exception ex)
            {
                isSuccess = false;
                msg = ex.Message;
            }
            return new BusinessResult(isSuccess, msg);
        }
    }
}
